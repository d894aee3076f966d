/*
 * Contract for a remote link service that sends and receives messages, reports state changes
 * through events, and can be enabled or activated.
 */
using System;

namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc
{
    public interface IConnectivityService
    {
        event EventHandler<BaseMessage> MessageReceived;
        event EventHandler<ServiceStates> StateChanged;

        bool IsActivated { get; set; }

        bool IsAvailable { get; }

        bool IsEnabled { get; }

        ServiceStates State { get; }

        void Enable();
        void Send(BaseMessage message);
    }
}
