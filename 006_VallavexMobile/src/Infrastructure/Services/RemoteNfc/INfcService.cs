/*
 * Contract for an NFC service that raises events when a tag is found or lost and when its state
 * changes.
 */
using System;

namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public interface INfcService
    {
        event EventHandler<ServiceStates> StateChanged;
        event EventHandler<TagFoundEventArgs> TagFound;
        event EventHandler TagLost;

        bool IsActivated { get; set; }

        bool IsAvailable { get; }

        bool IsEnabled { get; }

        void Enable();
    }
}
