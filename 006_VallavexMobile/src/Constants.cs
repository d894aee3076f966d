namespace Vallavex.Mobile
{
    /// <summary>
    /// The web API's address and paths. Champion and Active take the edition, the id and 0.
    /// </summary>
    public static class Constants
    {
        public const string ApiUrl = "http://127.0.0.1:5080";
        public const string ApiUrlWithParam = ApiUrl + "/{0}";

        public const string Login = "login/";
        public const string Signup = "signup/";
        public const string User = "user/";
        public const string Cards = "cards/";
        public const string Champion = "cards/champion/{0}/{1}/{2}/";
        public const string Active = "cards/active/{0}/{1}/{2}/";
    }
}
