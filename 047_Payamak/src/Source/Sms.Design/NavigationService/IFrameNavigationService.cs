/*
 * Extends the navigation contract with a read-only navigation parameter.
 */
namespace Sms.Design.NavigationService
{
    public interface IFrameNavigationService : INavigationService
    {
        object Parameter { get; }
    }
}
