/*
 * Exposes one sale record of a scale invoice through the string properties of FactorItemBase and
 * can print itself as JSON. Every getter reads from, and every setter writes straight into, the
 * wrapped SaleRecordDetails, converting between text and numbers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using AclasLabelScaleSadr;
using Calbevan.Loger;

namespace Calbevan.Feature.Scale.TozinAClass.Requires
{
    [DataContract]
    public class FactorItem : Base.FactorItemBase
    {
        /// <summary>
        /// The record passed to the constructor is kept by reference, so setters change the
        /// caller's record too.
        /// </summary>
        AclasLabelScaleSadr.SaleRecordDetails item;

        public FactorItem(AclasLabelScaleSadr.SaleRecordDetails invoiceDetails)
        {
            this.item = invoiceDetails;
        }

        [DataMember]
        public override string MemoryNumber
        {
            get { return item.PLU.ToString(); }
            // Convert.ToInt32 turns null into 0 and throws FormatException on text such as "1.5".
            set { item.PLU = Convert.ToInt32(value); }
        }

        [DataMember]
        public override string WeightOrCount
        {
            get { return item.Amount.ToString(); }
            set { item.Amount = Convert.ToInt32(value); }
        }

        [DataMember]
        public override string UnitPrice
        {
            // Invariant culture keeps the decimal point as '.', so "12.5" round-trips whatever the
            // machine's culture.
            get { return item.UnitPrice.ToString(CultureInfo.InvariantCulture); }
            set { item.UnitPrice = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
        }

        [DataMember]
        public override string Price
        {
            get { return item.TotalPrice.ToString(CultureInfo.InvariantCulture); }
            set { item.TotalPrice = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
        }

        [DataMember]
        public override string ProductCode
        {
            get { return item.SubID.ToString(); }
            set { item.SubID = Convert.ToInt32(value); }
        }

        public override string ToString()
        {
            try
            {
                // Serializes the [DataMember] properties using the runtime type. On failure it
                // logs the error and returns the message text instead of throwing.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(GetType());
                MemoryStream stream = new MemoryStream();
                ser.WriteObject(stream, this);

                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception e)
            {
                string errorMsg = "Can not serialise object " + GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(errorMsg, e));

                return errorMsg;
            }
        }
    }
}
