/*
 * Exposes one invoice line from the scale library's InvoiceDetails as the string-valued factor
 * item the base class expects. Each property reads and writes the wrapped object's fields on
 * demand. ToString renders the item as JSON through its DataMember properties.
 */
using CyveVel;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    [DataContract]
    public  class FactorItem : Base.FactorItemBase
    {
        private InvoiceDetails item;

        public FactorItem(InvoiceDetails invoiceDetails)
        {
            item = invoiceDetails;
        }

        /// <summary>
        /// Integer setters use Convert.ToInt32 with the current culture. A non-numeric string such
        /// as "12a" throws FormatException, and a value beyond int range throws OverflowException.
        /// </summary>
        [DataMember]
        public override string MemoryNumber { get => item.PLU.ToString(); set => item.PLU = Convert.ToInt32(value); }

        [DataMember]
        public override string WeightOrCount { get => item.Amount.ToString(); set => item.Amount = Convert.ToInt32(value); }

        /// <summary>
        /// Prices are parsed and formatted with the invariant culture, so "12.50" means twelve and
        /// a half whatever the machine's locale.
        /// </summary>
        [DataMember]
        public override string UnitPrice { get => item.UnitPrice.ToString(CultureInfo.InvariantCulture); set => item.UnitPrice = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }

        [DataMember]
        public override string Price { get => item.TotalPrice.ToString(CultureInfo.InvariantCulture); set => item.TotalPrice = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }

        [DataMember]
        public override string ProductCode { get => item.SubID.ToString(); set => item.SubID = Convert.ToInt32(value); }
        public override string ToString()
        {
            try
            {
                // Only the DataMember properties are written. A serialization failure is logged,
                // and its message is returned in place of JSON.
                System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                serializer.WriteObject(stream, this);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception ex)
            {
                var message = "Can not serialise object " + this.GetType().Name + "!";
                Calbevan.Loger.Log.Instance.WriteNew(new Exception(message, ex));
                return message;
            }
        }
    }
}
