// Sms.Common.CommonEvents (no first-commit file holds it): what the main page of Sms.Design listens to.
using System;

namespace Sms.Common
{
    public static class CommonEvents
    {
        /// <summary>Raised when Settings.Default.RefreshMainPage is set to what changed (the tray's message to Sms.Design).</summary>
        public static event Action<enumRefreshMainPageType> OnMainPageRefreshNeed;

        internal static void MainPageRefreshNeed(byte refresh)
        {
            Action<enumRefreshMainPageType> handler = OnMainPageRefreshNeed;
            if (handler != null && refresh > 0)
                handler((enumRefreshMainPageType)refresh);
        }
    }
}
