/*
 * Defines the contract for an NFC reader device: finding it on a list of COM ports, initializing
 * it from a port name or from a stream plus an address, listening for cards, exchanging raw
 * command bytes, and releasing it. Reader search, initialization, release, and starting or
 * stopping listening each have a paired success and failure event. Card arrival and card loss have
 * their own events, and every event passes the device as the sender.
 */
using Cyvatec.Communication.Abstraction.Core;
using System;
using System.IO;

namespace Cyvatec.Communication.NFC.Reader.Core
{
    public interface INFCDevice : ICardProvider
    {
        bool IsInitialized { get; }
        bool IsListening { get; }
        bool IsCardConnected { get; }
        void CheckReaderPresence(string[] comPorts);
        void Initialize(string comPort);
        void Initialize(Stream stream, String address);
        void StartListening();
        void StopListening();
        byte[] SendRawCommand(byte[] command);
        void Release();

        event ReaderFoundEventHandler ReaderFound;
        event ReaderNotFoundEventHandler ReaderNotFound;
        event InitializeSuccessEventHandler InitializeSucceeded;
        event InitializeFailedEventHandler InitializeFailed;
        event ReleaseSuccessEventHandler ReleaseSuccess;
        event ReleaseFailedEventHandler ReleaseFailed;
        event CardDetectedEventHandler CardDetected;
        event CardLostEventHandler CardLost;
        event StartListeningSuccessEventHandler StartListeningSuccess;
        event StartListeningFailedEventHandler StartListeningFailed;
        event StopListeningSuccessEventHandler StopListeningSuccess;
        event StopListeningFailedEventHandler StopListeningFailed;
    }
}
