namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// This service is meant to provide some informations about the running application, such as its version.
    /// </summary>
    public interface IAppVersionProvider
    {
        /// <summary>
        /// A plain string, so no version parsing or ordering is implied.
        /// </summary>
        string AppVersion { get; }
    }
}
