namespace Calbevan.Feature.Base.ActivX
{
	//delegate that you can attach for OnEvents
	public delegate void OnEvent(string EventName, params object[] Arguments);
}
