namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// Change the brightness settings, useful to preserve battery when the light is very low
    /// but the application requires the screen to be awake.
    /// </summary>
    public interface IBrightnessService
    {
        /// <summary>
        /// factor is a float, and this contract sets no range for it.
        /// </summary>
        void SetBrightness(float factor);
    }
}
