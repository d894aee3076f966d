using Xamarin.Forms;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    /// <summary>
    /// This interface is used to provide a service to spawn a dialog with messages.
    /// </summary>
    interface IDialogService : GalaSoft.MvvmLight.Views.IDialogService
    {
        /// <summary>
        /// Adds a page to host dialogs; call Initialize before showing any.
        /// </summary>
        void Initialize(Page dialogPage);
    }
}
