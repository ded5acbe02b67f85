using Calbevan.Feature.Base.ActivX;

namespace Calbevan.Feature.Base.ActivX
{
	//delegate that you can attach for OnExceptions
	public delegate void OnException(string exception);
}
