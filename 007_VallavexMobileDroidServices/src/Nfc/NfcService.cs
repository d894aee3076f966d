using Android.Content;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.OS;
using Android.Util;
using Vallavex.Mobile.Infrastructure.Services.RemoteNfc;
using System;
using System.Linq;

[assembly: Xamarin.Forms.Dependency(typeof(Vallavex.Mobile.Droid.Services.Nfc.NfcService))]
namespace Vallavex.Mobile.Droid.Services.Nfc
{
  /// <summary>
  /// Polling is not done here: IsActivated only raises PollingStarting or PollingStopping, and a
  /// subscriber must act on them.
  /// </summary>
  public class NfcService : INfcService
  {
    private bool isActivated;
    private NfcAdapter nfcAdapter;

    public NfcService()
    {
      var manager = (NfcManager)Android.App.Application.Context.GetSystemService(Context.NfcService);
      // DefaultAdapter is null on devices without NFC, which IsAvailable and IsEnabled check for.
      nfcAdapter = manager.DefaultAdapter;
    }

    public event EventHandler<ServiceStates> StateChanged;
    public event EventHandler<TagFoundEventArgs> TagFound;
    public event EventHandler TagLost;
    internal event EventHandler PollingStarting;
    internal event EventHandler PollingStopping;
    internal event EventHandler SettingsNeeded;

    public const string TAG = "VallavexNfcService";

    public bool IsActivated 
    { 
      get => isActivated;
      // Raises the polling event on every assignment, even when the value does not change.
      set
      {
        isActivated = value;

        if (value)
          StartPolling();
        else
          StopPolling();
      }
    }

    public bool IsAvailable => nfcAdapter != null;

    public bool IsEnabled => nfcAdapter != null && nfcAdapter.IsEnabled;

    public void Enable()
    {
      SettingsNeeded?.Invoke(this, System.EventArgs.Empty);
    }

    internal void StartPolling()
    {
      PollingStarting?.Invoke(this, System.EventArgs.Empty);
    }

    internal void StopPolling()
    {
      PollingStopping?.Invoke(this, System.EventArgs.Empty);
    }

    internal void OnEnablingChanged()
    {
      if (IsEnabled)
        StateChanged?.Invoke(this, ServiceStates.ENABLED);
      else
        StateChanged?.Invoke(this, ServiceStates.DISABLED);
    }

    internal void OnNewIntent(Intent intent)
    {
      Tag tag = intent.GetParcelableExtra(NfcAdapter.ExtraTag) as Tag;
      byte[] id = tag.GetId();
      String[] techs = tag.GetTechList();

      var tech = NfcTechs.Unknown;

      // Tech names are Java class names. Ultralight is tested first, so a tag listing both
      // Ultralight and IsoDep is treated as Ultralight.
      if (techs.Contains(Java.Lang.Class.FromType(typeof(MifareUltralight)).Name))
      {
        try
        {
          MifareUltralight mifareUltralight = MifareUltralight.Get(tag);
          mifareUltralight.Connect();

          // The thread keeps the connected tech and reports when the tag goes, which is how
          // TagLost is raised while CONNECTED.
          var thread = new MfUltraTagThread(mifareUltralight) { Name = "NfcService.TagThread" };
          thread.TagLost += TagThread_TagLost;
          thread.Start();

          tech = NfcTechs.MifareUltralight;
        }
        catch (Java.IO.IOException) // The tag didn't have any time to respond
        {
          // The tag left the field before answering, so it is reported as lost and the state goes
          // back to ENABLED.
          LoseTag();

          return;
        }
        catch (Java.Lang.Exception ex)
        {
          // Other errors are only logged: no event is raised and the state stays as it was.
          Log.Error(TAG, ex.Message);

          return;
        }
      }
      else if (techs.Contains(Java.Lang.Class.FromType(typeof(IsoDep)).Name))
      {
        try
        {
          IsoDep isoDep = IsoDep.Get(tag);
          isoDep.Connect();

          var thread = new DesfireTagThread(isoDep) { Name = "NfcService.TagThread" };
          thread.TagLost += TagThread_TagLost;
          thread.Start();

          tech = NfcTechs.DESFire;
        }
        catch (Java.IO.IOException) // The tag didn't have any time to respond
        {
          LoseTag();

          return;
        }
        catch (Java.Lang.Exception ex)
        {
          Log.Error(TAG, ex.Message);

          return;
        }
      }

      // A tag with neither tech still reaches here, reported with NfcTechs.Unknown and its id.
      TagFound?.Invoke(this, new TagFoundEventArgs(tech, id));
      StateChanged?.Invoke(this, ServiceStates.CONNECTED);
    }

    private void LoseTag()
    {
      // Raised before TagLost, so TagLost handlers already see ENABLED.
      StateChanged?.Invoke(this, ServiceStates.ENABLED);

      TagLost?.Invoke(this, System.EventArgs.Empty);
    }

    private void TagThread_TagLost(ITagThread thread)
    {
      LoseTag();
    }
  }
}
