/*
 * Shows alerts and confirmations on one page, serving both the app's dialog interface and MVVM
 * Light's. Initialize must receive the page before any Show call, because each Show method calls
 * DisplayAlert on that page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    public class DialogService : IDialogService, GalaSoft.MvvmLight.Views.IDialogService
    {
        Page _dialogPage;

        public void Initialize(Page dialogPage)
        {
            _dialogPage = dialogPage;
        }

        public async Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            // The callback runs only after the user dismisses the alert.
            afterHideCallback?.Invoke();
         }

        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // Only the exception's Message is shown, not its type or stack trace.
            await _dialogPage.DisplayAlert(title, error.Message, buttonText);
            afterHideCallback?.Invoke();
        }

        public async Task ShowMessage(string message, string title)
        {
            await _dialogPage.DisplayAlert(title, message, "OK");
        }

        public async Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            await _dialogPage.DisplayAlert(title, message, buttonText);
            afterHideCallback?.Invoke();
        }

        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            // True when the confirm button was pressed; the same value goes to the callback and
            // back to the caller.
            var result = await _dialogPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            afterHideCallback?.Invoke(result);
            return result;
        }

        public async Task ShowMessageBox(string message, string title)
        {
            await _dialogPage.DisplayAlert(title, message, "OK");
        }
    }
}
