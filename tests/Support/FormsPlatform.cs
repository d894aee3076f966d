// Test helper: plays the Xamarin.Forms renderer on net10.0 for the phone app's tests. It sets
// Device.PlatformServices (main-thread work runs at once), gives Application its system resources,
// marks pages as shown, and answers action sheets as the user would (ChooseInActionSheet).
// Tests that build the App or its pages join the "Forms" collection, which runs alone.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Vallavex.Tests.Support
{
    [CollectionDefinition("Forms", DisableParallelization = true)]
    public class FormsCollection
    {
    }

    public static class FormsPlatform
    {
        private static readonly object Renderer = new object();

        static FormsPlatform()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Renderer, Page.ActionSheetSignalName,
                (page, sheet) => sheet.SetResult(ChooseInActionSheet(sheet)));
        }

        /// <summary>The user's pick in the next action sheet: a button's text, its Cancel text or null.</summary>
        public static Func<ActionSheetArguments, string> ChooseInActionSheet { get; set; } = sheet => sheet.Cancel;

        public static void Init()
        {
        }

        /// <summary>What a renderer does when it puts the page on screen.</summary>
        public static void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }
    }
}
