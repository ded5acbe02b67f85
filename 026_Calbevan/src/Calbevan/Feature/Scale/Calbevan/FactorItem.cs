/*
 * Presents one invoice row from the scale library, an object array, as a FactorItemBase whose
 * string properties read and write fixed slots of that array. The flag text in slot 5 decides
 * whether WeightOrCount uses slot 7 or slot 10, and ToString renders the DataMember properties as
 * JSON.
 */
using Calbevan.Feature.Base;
using Calbevan.Loger;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    [Serializable]
    [DataContract]
    public class FactorItem : FactorItemBase
    {
        /// <summary>
        /// The constructor keeps the caller's array, not a copy, so writes through the setters are
        /// visible to whoever else holds it.
        /// </summary>
        object[] item;
        public FactorItem(object[] result)
        {
            item = result;
            // Slashes in slot 7 become dots, e.g. "1/250" becomes "1.250".
            item[7] = item[7].ToString().Replace("/", ".");
        }
        bool IsWeight
        {
            get
            {
                // True only when slot 5 equals the fixed text here, compared by current-culture
                // rules ignoring case.
                return item[5].ToString().Equals("خیر", StringComparison.CurrentCultureIgnoreCase);
            }
        }
        [DataMember]
        override public string MemoryNumber
        {
            get
            {
                return item[3].ToString();
            }
            set
            {
                // The setters store converted values, so a non-numeric memory number makes
                // Convert.ToInt32 throw.
                item[3] = Convert.ToInt32(value);
            }
        }
        [DataMember]
        override public string WeightOrCount
        {
            get
            {
                if (IsWeight)
                    return item[7].ToString();
                return item[10].ToString();
            }
            set
            {
                if (IsWeight)
                    item[7] = value;
                else
                    item[10] = value;
            }
        }
        [DataMember]
        override public string UnitPrice
        {
            get { return item[6].ToString(); }
            // Prices are parsed by invariant rules, so "12.5" must use a dot; the getter formats
            // the stored decimal with the current culture.
            set { item[6] = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
        }
        [DataMember]
        public override string Price
        {
            get
            {
                return item[8].ToString();
            }
            set
            {
                item[8] = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
        }
        [DataMember]
        override public string ProductCode
        {
            get;
            set;
        }

        public override string ToString()
        {
            // If serialization throws, the error is logged and a hand-built summary of the same
            // properties is returned instead.
            try
            {
                var ser = new DataContractJsonSerializer(this.GetType());
                MemoryStream ms = new MemoryStream();
                ser.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                string message = string.Format("{{Can not serialise object! Name = {0},MemoryNumber = {1},IsWeight = {2},UnitPrice ={3},Price ={4},ProductCode={5},WeightOrCount={6}}}",
                    this.GetType().Name, MemoryNumber, IsWeight, UnitPrice, Price, ProductCode, WeightOrCount);
                Log.Instance.WriteNew(new Exception(message, ex));
                return message;
            }
        }
    }
}
