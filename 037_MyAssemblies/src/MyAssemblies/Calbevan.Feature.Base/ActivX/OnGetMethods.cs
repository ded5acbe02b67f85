namespace Calbevan.Feature.Base.ActivX
{
	//delegate OnGetMethods
	public delegate void OnGetMethods(MethodInfoCollection Methods);
}
