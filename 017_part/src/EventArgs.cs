/*
 * Event argument types that carry a phone line, a phone line plus a pressed key, or a device. Each
 * can render itself briefly or as JSON. Because the held field is declared as an interface, the
 * JSON forms pass its runtime type to the serializer as a known type. Serializer failures are
 * logged and replaced by an error message.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
using Calbevan.Loger;
using Calbevan.Feature.CallerID.Define.Interfaces;

namespace Calbevan.Feature.CallerID.Define
{
    [Serializable]
    public class EventArgPhone : EventArgs
    {
        public IPhoneLine Line;
        public EventArgPhone(IPhoneLine pl)
        {
            Line = pl;
        }
        /// <summary>
        /// Delegates to the line, so Line must not be null when this is called.
        /// </summary>
        public virtual string ToStringMinimal()
        {
            return Line.ToStringMinimal();
        }
        public override string ToString()
        {
            try
            {
                // With a null Line the serializer gets no extra known types.
                var serialzer = new DataContractJsonSerializer(this.GetType(), Line == null ? new Type[0] : new Type[] { Line.GetType() });
                var ms = new MemoryStream();

                serialzer.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (System.Exception e)
            {
                string s = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new System.Exception(s, e));
                return s;
            }
        }

    }
    [Serializable]
    public class EventArgPhoneKeyPress : EventArgPhone
    {
        public string Key;

        public EventArgPhoneKeyPress(IPhoneLine pl, string ch)
            : base(pl)
        {
            Key = ch;
            Line = pl;
        }

        /// <summary>
        /// Appends Key after the line's own text, giving for example "3,Ringing,5".
        /// </summary>
        public override string ToStringMinimal()
        {
            return Line.ToStringMinimal() + "," + Key;
        }
        public override string ToString()
        {
            try
            {
                var serialzer = new DataContractJsonSerializer(this.GetType(), Line == null ? new Type[0] : new Type[] { Line.GetType() });
                var ms = new MemoryStream();

                serialzer.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (System.Exception e)
            {
                string s = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new System.Exception(s, e));
                return s;
            }
        }
    }

    /// <summary>
    /// Unlike the phone variants, this type has no Serializable attribute. Its ToStringMinimal
    /// needs a non-null Device.
    /// </summary>
    public class EventArgDevice : EventArgs
    {
        public ICallerIDDevice Device;
        public EventArgDevice(ICallerIDDevice device)
        {
            Device = device;
        }
        public virtual string ToStringMinimal()
        {
            return Device.ToStringMinimal();
        }

        public override string ToString()
        {
            try
            {
                // The Device's runtime type is added as a known type, for the same reason as in
                // EventArgPhone.
                var serialzer = new DataContractJsonSerializer(this.GetType(), Device == null ? new Type[0] : new Type[] { Device.GetType() });
                var ms = new MemoryStream();

                serialzer.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (System.Exception e)
            {
                string s = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new System.Exception(s, e));
                return s;
            }
        }
    }
}
