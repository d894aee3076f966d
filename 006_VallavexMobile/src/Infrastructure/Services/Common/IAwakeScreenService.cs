namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// We might need to keep the screen up if we are displaying things for a while.
    /// </summary>
    public interface IAwakeScreenService
    {
        /// <summary>
        /// Returns a bool result; pair each successful call with ReleaseScreen.
        /// </summary>
        bool KeepScreenAwake();
        void ReleaseScreen();
    }
}
