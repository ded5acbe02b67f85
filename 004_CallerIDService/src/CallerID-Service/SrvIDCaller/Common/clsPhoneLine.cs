/*
 * Holds the current state of one phone line as caller-ID events arrive: public and local line
 * numbers, received number and date, ring count, state, duration and save mode. The property
 * setters have side effects that the event methods rely on. Setting the number marks the line
 * HookOn, and setting rings marks it Ringing and may clear the last number. The constructors and
 * Reset write the backing fields directly, so these side effects do not fire there.
 */
using System;

namespace SrvIdCaller
{
    /// <summary>
    /// نحوه ذخیره سازی هر خط تلفن روی کرونولوژی
    /// </summary>
    [Serializable()]
    public class ClsPhoneLine : IPhoneLine
    {
        #region Internal Phrameters
        private int telPublicLineNumber=0;
        public int TelPublicLineNumber
        {
            get { return telPublicLineNumber; }
            set { telPublicLineNumber = value; }
        }

        private int telLocalLineNumber = 0;
        public int TelLocalLineNumber
        {
            get { return telLocalLineNumber; }
            set { telLocalLineNumber = value; }
        }

        private string telPhone = "";
        public string TelFullPhone
        {
            get { return telPhone; }
            set { 
                telPhone = value;
                // Receiving a number moves the line to HookOn, whatever state it was in before.
                this.TelState = enLineState.HookOn;
            }
        }

        public string TelCityCode
        {
            get {
                // Takes the two characters starting ten from the end, e.g. "0123456789" gives
                // "01". Numbers shorter than ten characters have no city code.
                if (this.TelFullPhone.Length < 10)
                    return "";
                else
                    return this.TelFullPhone.Substring(this.TelFullPhone.Length - 10, 2);
            }
        }

        public string TelPhone
        {
            get {
                // Keeps only the last eight characters, so "0123456789" gives "23456789". Shorter
                // numbers are returned whole.
                if (this.TelFullPhone.Length < 8)
                    return this.TelFullPhone;
                else
                    return this.TelFullPhone.Substring(this.TelFullPhone.Length - 8, 8);            
            }
        }

        private string telDate = "";
        public string TelDate
        {
            get { return telDate; }
            set { telDate = value; }
        }

        private int telRing = 0;
        public int TelRing
        {
            get { return telRing; }
            set {
                // A ring count that does not rise, e.g. 1 after 3 or 0 after 0, is taken as a new
                // call, so the stored number and date are cleared. The fields are cleared
                // directly, which avoids the HookOn that the TelFullPhone setter would apply.
                if (value <= this.telRing)
                {
                    telPhone = "";
                    telDate = "";
                }

                this.TelState = enLineState.Ringing;
                this.telRing = value;
            }
        }

        private enLineState telState = enLineState.DevNotExist;
        public enLineState TelState
        {
            get { return this.telState; }
            set
            {
                if (this.telState != value)
                {
                    this.telState = value;
                }
            }
        }

        public int telDuration { get; private set; }

        private enSaveState telSave=enSaveState.None;
        public enSaveState TelSave
        {
            get { return this.telSave; }
            set { this.telSave = value; }
        }
        #endregion


        #region Construction Class
        /// <summary>
        /// Writes the backing fields so the state is kept exactly as passed, rather than being
        /// overwritten by the HookOn or Ringing that the property setters would apply.
        /// </summary>
        public ClsPhoneLine(int inLineNumber, int inLineIndex, string inPhone, string inDate, int inRing, enLineState inLineState) { 
                this.telPublicLineNumber = inLineNumber;
                this.telLocalLineNumber = inLineIndex;
                this.telPhone = inPhone;
                this.telDate = inDate;
                this.telRing = inRing;
                this.telState = inLineState;
        }

        /// <summary>
        /// Number, date and ring count keep their empty defaults, and the state stays DevNotExist.
        /// </summary>
        public ClsPhoneLine(int inLineNumber, int inArrayIndex)
        {
            this.TelPublicLineNumber = inLineNumber;
            this.telLocalLineNumber = inArrayIndex;
        }
        #endregion

        #region Public Functions
        public string ToStringMinimal()
        { 
            return this.telPublicLineNumber.ToString() + "," + this.telState.ToString();
        }

        public override string ToString()
        {
            // Ring count and number are appended only when set, e.g.
            // "Line[2],State=Ringing,Rings=3".
            return "Line[" + this.telPublicLineNumber.ToString() + "],State=" + this.telState.ToString() + (telRing==0?"":",Rings="+telRing) + (telPhone == "" ? "" : ",Phone=" + telPhone);
        }

        /// <summary>
        /// Duration and save mode are left unchanged.
        /// </summary>
        public void Reset() {
            this.telPhone = "";
            this.telDate = "";
            this.telRing = 0;
            this.telState = enLineState.NotInit;
        }

        public void PhoneRecive(string phone)
        {
            this.TelFullPhone = phone;
        }

        public void SetDate(string date)
        {
            this.TelDate = date;
        }

        public void SetRings(int rings)
        {
            this.TelRing = rings;
        }

        public void SetDuration(int Duration)
        {
            this.telDuration = Duration;
        }

        public void HookOff()
        {
            this.TelState = enLineState.HookOff;
        }

        public void HookOn()
        {
            this.TelState = enLineState.HookOn;
        }

        public void Disconnect()
        {
            this.TelState = enLineState.Disconnected;
        }

        public void Connect()
        {
            this.TelState = enLineState.Connected;
        }
        #endregion

    }
}
