/*
 * Collects Facebook SDK names: string keys for app event parameters, the platform and HTTP method
 * enums, and callback and result types. FacebookDelegate is a generic callback whose result must
 * implement IResult, so any result interface here, such as IAccessTokenRefreshResult, can be
 * delivered through it.
 */
namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string ContentType = "fb_content_type";
        public const string Currency = "fb_currency";
        public const string Description = "fb_description";
        public const string Level = "fb_level";
        public const string MaxRatingValue = "fb_max_rating_value";
        public const string NumItems = "fb_num_items";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string RegistrationMethod = "fb_registration_method";
        public const string SearchString = "fb_search_string";
        public const string Success = "fb_success";
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum FacebookUnityPlatform
    {
        Unknown = 0,
        Android,
        IOS,
        WebGL,
        WebPlayer
    }

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET = 0,
        POST,
        DELETE
    }

    /// <summary>
    /// Result of an access token refresh, carrying an AccessToken in addition to what IResult
    /// exposes.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
