/*
 * Wraps an action command so it can be held as the single pending action and run once a card
 * appears. Execute passes the device and tag to that command, and the action name and text also
 * come from it.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.AppManager;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Helpers;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Reader.Model;
using System;

namespace Cyvatec.Communication.NFC.Lib
{
	public class PendingAction : IPendingAction
	{
		private IActionCommand Pending { get; set; }

		public Abstraction.Core.Action ActionName
		{
			get { return Pending.CardAction; }
		}

		public PendingAction(IActionCommand method)
		{
			Pending = method;
		}

		public void Execute(INFCDevice device, ITag tag)
		{
			Pending.Execute(device, tag);
		}

		public override string ToString()
		{
			return Pending.ToString();
		}

	}
}
