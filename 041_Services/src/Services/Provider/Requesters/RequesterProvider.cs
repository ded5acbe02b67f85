/*
 * Lazily created singleton that holds a list of RequesterProviderItem; the list is created empty,
 * and nothing here adds to it or reads it.
 */
using Calbevan.Feature.Router.TraySide;
using Calbevan.Tray.Common;
using Calbevan.Tray.Service.Provider.TrayHost;
using Calbevan.Tray.Service.WCF;
using System.Collections.Generic;
using static System.IO.Path;

namespace Calbevan.Tray.Service.Provider.Requesters
{
    public class RequesterProvider
    {
        private static RequesterProvider localInstance;
        private List<RequesterProviderItem> Requesters;
        /// <summary>
        /// Unlike the other providers, this one hands out its instance through a method rather than
        /// a property.
        /// </summary>
        public static RequesterProvider GetInstance()
        {
            if (localInstance == null)
            {
                localInstance = new RequesterProvider();
            }

            return localInstance;
        }

        private RequesterProvider()
        {
            Requesters = new List<RequesterProviderItem>();
        }
    }
}
