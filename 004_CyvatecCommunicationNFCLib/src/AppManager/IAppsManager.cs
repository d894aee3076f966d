namespace Cyvatec.Communication.NFC.Lib.AppManager
{
    /// <summary>
    /// Manager of the card applications; sender of the ActionQueued event.
    /// </summary>
    public interface IAppsManager
    {
    }
}
