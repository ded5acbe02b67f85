// Sms.Common.Lock: the feature list of the hardware lock (no first-commit file holds it). Sms.DAL.LockOperation
// .GetFeaturesFromLock fills FeatureAccessList from the lock; a feature the lock did not grant is refused.
using System.Collections.Generic;
using System.Linq;

namespace Sms.Common.Lock
{
    public class Feature
    {
        public int Code { get; set; }
        public bool HaveAccess { get; set; }
    }

    public static class Features
    {
        public static List<Feature> FeatureAccessList = new List<Feature>();

        public static bool HideFeature { get; set; }

        public static bool CheckAccess(enumFeatures feature)
        {
            return FeatureAccessList.Any(f => f.Code == (int)feature && f.HaveAccess);
        }
    }
}
