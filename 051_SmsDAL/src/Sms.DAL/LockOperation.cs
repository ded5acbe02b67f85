using Calbevan.Loger;
using Newtonsoft.Json;
using Sms.Common.Lock;
using System;

namespace Sms.DAL
{
    public class LockOperation
    {
        readonly static string lockPassword = "<lock-password>";

        /// <summary>
        /// Lock information as a dynamic Json object
        /// </summary>
        private static dynamic _jsonLock = null;

        /// <summary>
        /// Lock information as a dynamic Json object.
        /// If it has not been read yet, it is read from the lock first.
        /// </summary>
        public static dynamic JsonLock
        {
            get
            {
                // If the read throws before JsonLock is set, it stays null and every later get
                // retries the read.
                if (_jsonLock == null)
                    ReadAndCheckLock();

                return _jsonLock;
            }
            set { _jsonLock = value; }
        }

        /// <summary>
        /// Read application info, connect to the lock and load its data into JsonLock
        /// </summary>
        /// <returns>empty string on success, otherwise the error message</returns>
        public static string ReadAndCheckLock(bool silent = false)
        {
            string res = "";

            try
            {
                var appInfoN = DataAccess.GetApplicationInfo();

                string appInfo = (string)appInfoN;
                // The first character is the app code and the next three are the major version, so
                // "2012" gives code 2, version 12. Text shorter than four characters throws, and
                // the catch returns that message.
                ushort AppCode = Convert.ToUInt16(appInfo.Substring(0, 1));
                uint Major_Version = (uint)Convert.ToUInt16(appInfo.Substring(1, 3));
                IBasicMethods basicM = new BasicMethods();
                string output = (string)basicM.ConnectLock(2, AppCode, Major_Version, silent);
                JsonLock = JsonConvert.DeserializeObject((string)output);

                dynamic lockFeatures = JsonLock.LockFeatures;
                // Entry 127 alone decides whether the whole lock is valid. Separators are stripped
                // before comparing.
                dynamic appFeature = lockFeatures[127];
                string appFeatureValue = appFeature.Value.ToString();
                int isValid = 0;
                if (appFeatureValue.Replace("<lock-separator>", "") == "<lock-valid-value>")
                    isValid = 1;

                // An invalid lock is still kept in JsonLock; only the returned message reports it.
                if (isValid == 0)
                {
                    res = "<invalid-lock-message>";
                    Log.Instance.WriteNew(LogMesssageType.Error, "ReadAndCheckLock I Error : " + res);
                }
            }
            catch (Exception ex)
            {
                res = ex.Message;
                Log.Instance.WriteNew(LogMesssageType.Error, "ReadAndCheckLock I Error : " + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// convert lock number to feature access list dynamicly
        /// </summary>
        /// <param name="lockFeature">enum lock code</param>
        /// <param name="flg">access feature</param>
        private static void WriteLockFeaturesInfo(enumFeatures lockFeature, string flg)
        {
            try
            {
                int a = (int)lockFeature;
                // Enum value 0 never gets an entry.
                if (a == 0)
                    return;

                bool featureFlag = false;
                if (flg.Replace("<lock-separator>", "") == "<lock-valid-value>")
                    featureFlag = true;

                Features.FeatureAccessList.Add(new Feature { Code = (int)lockFeature, HaveAccess = featureFlag });

                if ((int)lockFeature == 436)
                    Features.HideFeature = featureFlag;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, "WriteLockFeaturesInfo faild : " + ex.Message);
            }
        }

        /// <summary>
        /// Read Lock Information And Write them in the feature access list
        /// </summary>
        public static void GetFeaturesFromLock()
        {
            try
            {
                Array AllLockFeatures = Enum.GetValues(typeof(enumFeatures));
                dynamic objLockFeat = JsonLock.LockFeatures;
                dynamic lockFeat = null;
                string feat = "";
                string valueFeat = "";
                // The catch sits outside the loop, so one failing index stops the rest, but
                // features already added stay in the list. Each call appends to FeatureAccessList
                // and nothing here clears it.
                foreach (int item in AllLockFeatures)
                {
                    // Each enum's numeric value is used as an index into LockFeatures.
                    lockFeat = objLockFeat[item];
                    feat = lockFeat.Key.ToString();
                    valueFeat = lockFeat.Value.ToString();

                    WriteLockFeaturesInfo((enumFeatures)item, valueFeat);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, "GetFeaturesFromLock : " + ex.Message);
            }
        }

    }
}
