namespace Calbevan.Feature.Base.ActivX
{
	//sample delegcate define
	public delegate void OnTest(string Argument);
}
