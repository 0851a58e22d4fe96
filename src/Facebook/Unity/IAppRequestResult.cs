/*
 * Result interface for an app request, exposing a request ID and a sequence of strings named To.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace Facebook.Unity
{
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }
}
