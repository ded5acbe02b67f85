/*
 * Tracks the state of one telephone line: received number and date, ring count, hook and
 * connection state, duration and a save flag. Receiving a number marks the line HookOn and a ring
 * count marks it Ringing. The hook and connect methods set their states directly. ToString renders
 * the line as JSON, and ToStringMinimal renders a short pair of public line number and state.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using Calbevan.Loger;
using System.Runtime.Serialization.Json;

using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Feature.Base.CallerID;

namespace Calbevan.Feature.CallerID.Define
{
    [Serializable]
    public class ClsPhoneLine : IPhoneLine
    {
        private int telPublicLineNumber;
        private int telLocalLineNumber;
        private string telPhone = "";
        private string telDate = "";
        private int telRing;
        private enLineState telState = enLineState.NotInit;
        private enSaveState telSave;

        /// <summary>
        /// Only SetDuration changes this value; Reset leaves it as it is.
        /// </summary>
        public int telDuration { get; private set; }
        public int TelPublicLineNumber
        {
            get { return telPublicLineNumber; }
            set
            {
                telPublicLineNumber = value;
            }
        }
        public int TelLocalLineNumber
        {
            get { return telLocalLineNumber; }
            set { telLocalLineNumber = value; }
        }
        public string TelFullPhone
        {
            get { return telPhone; }
            set
            {
                telPhone = value;
                TelState = enLineState.HookOn;
            }
        }
        /// <summary>
        /// Returns the two characters just before the last eight. For "02112345678" (11 characters)
        /// it starts at index 1 and returns "21". A number shorter than 10 characters gives an
        /// empty string.
        /// </summary>
        public string TelCityCode
        {
            get
            {
                if (TelFullPhone.Length < 10)
                    return "";
                return TelFullPhone.Substring(TelFullPhone.Length - 10, 2);
            }
        }
        /// <summary>
        /// Returns the last eight characters, for example "12345678" from "02112345678". A number
        /// shorter than eight characters is returned whole.
        /// </summary>
        public string TelPhone
        {
            get
            {
                if (TelFullPhone.Length < 8)
                    return TelFullPhone;
                return TelFullPhone.Substring(TelFullPhone.Length - 8, 8);
            }
        }

        public string TelDate
        {
            get { return telDate; }
            set { telDate = value; }
        }
        /// <summary>
        /// A value not greater than the current count is treated as a new call: going from 3 rings
        /// to 1 clears the number and date left from the previous call. So a number set before the
        /// first ring is lost when the old count was at least as high. The fields are cleared
        /// directly, so the TelFullPhone setter's HookOn change does not run before the state
        /// becomes Ringing.
        /// </summary>
        public int TelRing
        {
            get { return telRing; }
            set
            {
                if (value <= telRing)
                {
                    telPhone = "";
                    telDate = "";
                }
                TelState = enLineState.Ringing;
                telRing = value;
            }
        }
        public enLineState TelState
        {
            get { return telState; }
            set
            {
                if (telState != value)
                {
                    telState = value;
                }
            }
        }

        public enSaveState TelSave
        {
            get { return telSave; }
            set
            {
                telSave = value;
            }
        }
        public ClsPhoneLine(int inLineNumber, int inLineIndex, string inPhone, string inDate, int inRing, enLineState inLineState)
        {
            telPublicLineNumber = inLineNumber;
            telLocalLineNumber = inLineIndex;
            telPhone = inPhone;
            telDate = inDate;
            telRing = inRing;
            telState = inLineState;
        }
        /// <summary>
        /// The number and date start empty, the ring count starts at 0 and the state starts at
        /// NotInit, all from the field initializers.
        /// </summary>
        public ClsPhoneLine(int inLineNumber, int inArrayIndex)
        {
            this.TelPublicLineNumber = inLineNumber;
            telLocalLineNumber = inArrayIndex;
        }
        /// <summary>
        /// Gives the public line number and the state, for example "3,Ringing".
        /// </summary>
        public string ToStringMinimal()
        {
            return telPublicLineNumber.ToString() + "," + telState.ToString();
        }
        public override string ToString()
        {
            try
            {
                var serialzer = new DataContractJsonSerializer(GetType());
                var ms = new MemoryStream();

                serialzer.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (System.Exception e)
            {
                string s = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new System.Exception(s, e));
                return s;
            }
        }
        /// <summary>
        /// Line numbers, duration and save state are kept; only the call data and the state return
        /// to their initial values.
        /// </summary>
        public void Reset()
        {
            telPhone = "";
            telDate = "";
            telRing = 0;
            telState = enLineState.NotInit;
        }

        public void PhoneRecive(string phone)
        {
            TelFullPhone = phone;
        }
        public void SetDate(string date)
        {
            TelDate = date;
        }

        public void SetRings(int rings)
        {
            TelRing = rings;
        }
        public void SetDuration(int Duration)
        {
            telDuration = Duration;
        }
        public void HookOff()
        {
            TelState = enLineState.HookOff;
        }
        public void HookOn()
        {
            TelState = enLineState.HookOn;
        }
        public void Disconnect()
        {
            TelState = enLineState.Disconnected;
        }
        public void Connect()
        {
            TelState = enLineState.Connected;
        }

    }
}
