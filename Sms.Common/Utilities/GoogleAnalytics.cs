// Sms.Common.Utilities.GoogleAnalytics (no first-commit file holds it): the analytics client Sms.Design creates at start
// and reports screens and errors to.
using Calbevan.Analytics.Classes;

namespace Sms.Common.Utilities
{
    public static class GoogleAnalytics
    {
        public static GoogleAnalyticCore gaCore;
    }
}
