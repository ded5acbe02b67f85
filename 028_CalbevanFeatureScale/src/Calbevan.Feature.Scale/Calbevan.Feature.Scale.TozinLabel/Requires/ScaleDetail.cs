/*
 * Adapts the scale library's CyveVel.ScaleDetail record to IScaleDetail. The record is kept in
 * RawData as an object. Every property except Mac reads from it on each access by casting it back,
 * so those values follow whatever RawData holds later. Mac is copied once, normalized through
 * IPs.GetUniqueFormatForMacAddress, into its own field.
 */
using static Calbevan.Common.NetworkTools;
using Calbevan.Feature.Base;
using Calbevan.Loger;
using CyveVel;
using System;
using System.Net;

namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    public class ScaleDetail : IScaleDetail
    {
        #region Constructors & Destructors (1)

        /// <summary>
        /// Leaves RawData null, so the string properties return null and ID and Port return -1.
        /// </summary>
        public ScaleDetail() { }

        public ScaleDetail(CyveVel.ScaleDetail result)
        {
            this.RawData = result;
            try
            {
                // RawData is already set at this point. A failure while reading or normalizing the
                // MAC is logged and leaves Mac null, while the other properties still work.
                Mac = result.Mac;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        #endregion Constructors & Destructors

        #region Properties (11)

        public string Version
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.Version;
            }
        }

        public string Name
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.Name;
            }
        }
        public string StoreName
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.StoreName;
            }
        }
        public string Status
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.Status;
            }
        }

        public string Mac
        {
            get
            {
                return _mac;
            }
            set
            {
                _mac = IPs.GetUniqueFormatForMacAddress(value);
            }
        }

        public int ID
        {
            get
            {
                if (RawData == null)
                {
                    return -1;
                }

                return ((CyveVel.ScaleDetail)RawData).ID;
            }

            set
            {
            }
        }
        public string StoreCode
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.StoreCode;
            }
        }
        public string Group
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.Group;
            }
        }

        public int Port
        {
            get
            {
                if (RawData == null)
                {
                    return -1;
                }

                return ((CyveVel.ScaleDetail)RawData).Port;
            }
        }
        public string Model
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.Model;
            }
        }
        public IPAddress IP
        {
            get
            {
                return ((CyveVel.ScaleDetail)RawData)?.IP;
            }
        }

        private string _mac;
        /// <summary>
        /// Must hold a CyveVel.ScaleDetail or null; any other object makes the property getters
        /// throw InvalidCastException.
        /// </summary>
        public object RawData { get; set; }


        #endregion Properties
    }
}
