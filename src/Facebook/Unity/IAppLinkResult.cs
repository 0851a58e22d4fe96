/*
 * Result interface for an app link, exposing its URLs, a ref value and extra key-value data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }
}
