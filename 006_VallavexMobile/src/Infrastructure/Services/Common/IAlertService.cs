namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// Provides an abstraction layer for alerts
    /// </summary>
    public interface IAlertService
    {
        /// <summary>
        /// Defined in the shared layer, so each platform supplies its own implementation.
        /// </summary>
        void LongAlert(string text);

        void ShortAlert(string text);
    }
}
