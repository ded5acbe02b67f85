/*
 * Event-argument types carried by the caller-ID events: a phone-line argument, a key-press variant
 * of it that adds the pressed key, and a device argument. Their ToString and ToStringMinimal pass
 * through to the wrapped line or device, so the text output follows that object's own format.
 */
using System;

namespace SrvIdCaller
{
    ///<summary>
    ///کلاس رویداد های کارت استاندارد
    ///</summary>
    public class EventArgPhoneKeyPress : EventArgPhone
    {
        public string Key;
        public EventArgPhoneKeyPress(IPhoneLine pl, string ch) : base(pl) { this.Key = ch;  this.Line = pl; }

        public override string ToStringMinimal()
        {
            return Line.ToStringMinimal() + "," + Key;
        }
        public override string ToString()
        {
            return Line.ToString() + "," + Key;
        }
    }

    public class EventArgPhone : EventArgs
    {
        
        public IPhoneLine Line;

        public EventArgPhone(IPhoneLine pl) { Line = pl; }

        public virtual string ToStringMinimal()
        {
            return Line.ToStringMinimal();
        }
        public override string ToString()
        {
            return Line.ToString();
        }

    }

    public class EventArgDevice : EventArgs
    {
        public ICallerIDDevice Device;
        public EventArgDevice(ICallerIDDevice device) { Device = device; }
        public virtual string ToStringMinimal()
        {
            return Device.ToStringMinimal();
        }
        public override string ToString()
        {
            return Device.ToString();
        }
    }
}
