/*
 * Event data holding a feature name that the constructor sets; only this assembly can change it.
 */
using System;

namespace Calbevan.Tray.Service.Provider.TrayHost
{
    internal class EventArgFeatureRequest : EventArgs
    {
        public string FeatureName { get; internal set; }

        public EventArgFeatureRequest(string featureName)
        {
            FeatureName = featureName;
        }
    }
}
