/*
 * Contract for page navigation keyed by Views, with an optional parameter, back navigation and a
 * cancelable Navigating event.
 */
using System.Windows.Navigation;

namespace Sms.Design.NavigationService
{
    public interface INavigationService
    {
        event NavigatingCancelEventHandler Navigating;

        void NavigateTo(Views pageKey, object parameter);
        void NavigateTo(Views pageKey);

        void GoBack();
    }
}
