// Stand-in for Payamak's Google Analytics client (Calbevan.Analytics, not in the source); the analytics server can't be had.
// Members as Sms.Design (047) calls them: a screen view or an exception of a screen is a hit, written to the log instead of
// being sent.
using System;
using Calbevan.Loger;

namespace Calbevan.Analytics.Classes
{
    public class GoogleAnalyticCore
    {
        public string TrackingId { get; private set; }
        public string Version { get; private set; }

        public GoogleAnalyticCore(string trackingId, string version)
        {
            TrackingId = trackingId;
            Version = version;
        }

        public void hitScreen(string screenName)
        {
            Log.Instance.WriteNew(LogMesssageType.Info, "Analytics", TrackingId, Version, "screen", screenName);
        }

        public GoogleAnalyticScreen GetScreen(string screenName)
        {
            return new GoogleAnalyticScreen(this, screenName);
        }
    }

    public class GoogleAnalyticScreen
    {
        private readonly GoogleAnalyticCore core;
        public string Name { get; private set; }

        internal GoogleAnalyticScreen(GoogleAnalyticCore core, string name)
        {
            this.core = core;
            Name = name;
        }

        public void HitException(Exception exception, int fatal)
        {
            Log.Instance.WriteNew(LogMesssageType.Info, "Analytics", core.TrackingId, core.Version, "exception", Name, fatal, exception.Message);
        }
    }
}
