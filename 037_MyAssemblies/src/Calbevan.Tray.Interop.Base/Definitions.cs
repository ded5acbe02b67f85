namespace Calbevan.Tray.Interop.Base
{
	/// <summary>
	/// Aliases share values, so ToString may return either name for one value.
	/// </summary>
	public enum CommunicationType
	{
		TCP,
		wsHTTP,
		// the names 038, 039 and 040 use
		NetTcp = TCP,
		WsHttp = wsHTTP,
		HTTP = wsHTTP
	}
}
