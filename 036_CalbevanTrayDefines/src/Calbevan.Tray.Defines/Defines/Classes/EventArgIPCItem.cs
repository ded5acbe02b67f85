/*
 * Event arguments that hand one IIPCPipeLineItem to handlers through the settable Item property.
 */
using Calbevan.Communication.IPC;
using System;

namespace Calbevan.Tray.Defines
{
    public class EventArgIPCItem : EventArgs, IEventArgIPCItem
    {
		#region Properties

		public IIPCPipeLineItem Item { get; set; }
		#endregion
	}
}
