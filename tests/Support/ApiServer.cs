// Test helper: starts the VallavexApi stand-in (the game's web API) in this process on 127.0.0.1:5080,
// once per test run, whichever test class asks first.
using System;
using System.IO;

namespace Vallavex.Tests.Support
{
    public static class ApiServer
    {
        private static readonly Lazy<IDisposable> Server = new Lazy<IDisposable>(() =>
        {
            try
            {
                return VallavexApi.Program.Start(new string[0]);
            }
            catch (IOException)
            {
                // The port is taken: another test run on this machine already serves the stand-in.
                return null;
            }
        });

        public static void Start()
        {
            _ = Server.Value;
        }
    }
}
