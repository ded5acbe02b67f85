namespace Calbevan.Tray.Interop.Base
{
	public enum CommunicationType
	{
		TCP,
		wsHTTP
	}
}
