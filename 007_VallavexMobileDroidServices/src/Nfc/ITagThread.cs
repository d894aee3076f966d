/*
 * Declares a TagLost event whose handlers receive the thread that raised it.
 */
namespace Vallavex.Mobile.Droid.Services.Nfc
{
    internal delegate void TagLostEventHandler(ITagThread thread);

    internal interface ITagThread
    {
        event TagLostEventHandler TagLost;
    }
}
