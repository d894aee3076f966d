// Test helper: starts the VallavexApi stand-in (the game's web API) in this process on 127.0.0.1:5080,
// once per test run, whichever test class asks first.
using System;

namespace Vallavex.Tests.Support
{
    public static class ApiServer
    {
        private static readonly Lazy<IDisposable> Server =
            new Lazy<IDisposable>(() => VallavexApi.Program.Start(new string[0]));

        public static void Start()
        {
            _ = Server.Value;
        }
    }
}
