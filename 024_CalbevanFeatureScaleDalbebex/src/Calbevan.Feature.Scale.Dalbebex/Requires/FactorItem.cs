/*
 * Wraps one _FactorItem line of a scale factor as a FactorItemBase. Its properties read and write
 * the wrapped values as invariant-culture text, and ToString turns those properties into JSON. The
 * wrapped item is a struct held by value, so setters change only this object's copy. MemoryNumber
 * is the one property that does not come from the item.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Calbevan.Feature.Base;
using Calbevan.Loger;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    [Serializable()]
    [DataContract]
    public class FactorItem :FactorItemBase
    {
        private readonly string section = "FactorItem";
        Dalbebex._FactorItem item;

        public FactorItem(Dalbebex._FactorItem item)
        {
            this.item = item;
            // Logs the raw item fields first and then the same values read back through the
            // properties, so the debug file shows the weight before and after the unit conversion.
            Log.Instance.WriteNew(LogMesssageType.DeBugLogFile,
                          new object[] { $"Code = {item.goodCode},goodPrice = {item.goodPrice},goodWeightOrCount = {item.goodWeightOrCount},goodWeightOrCountType = {item.goodWeightOrCountType},",
                                        $"Code = {MemoryNumber},goodPrice = {Price},goodWeightOrCount = {WeightOrCount}," });
        }

        [DataMember]
        public override string MemoryNumber { get; set; }

        [DataMember]
        public override string WeightOrCount
        {
            // For type 0 the stored value is in thousandths, so 1250 reads as "1.25" and setting
            // "1.25" stores 1250; any other type passes the value through unchanged. The setter
            // uses the type as it stands at that moment.
            get { return ((double)(item.goodWeightOrCount / (item.goodWeightOrCountType == 0 ? 1000.00 : 1.00))).ToString(CultureInfo.InvariantCulture); }
            set { item.goodWeightOrCount = Convert.ToDouble(value, CultureInfo.InvariantCulture.NumberFormat) * (item.goodWeightOrCountType == 0 ? 1000.00 : 1.00); }
        }

        [DataMember]
        public override string UnitPrice
        {
            get { return item.goodUnitPrice.ToString(CultureInfo.InvariantCulture); }
            set { item.goodUnitPrice = Convert.ToDouble(value, CultureInfo.InvariantCulture.NumberFormat); }
        }

        [DataMember]
        public override string Price
        {
            get { return item.goodPrice.ToString(CultureInfo.InvariantCulture); }
            set { item.goodPrice = Convert.ToDouble(value, CultureInfo.InvariantCulture.NumberFormat); }
        }

        [DataMember]
        public override string ProductCode
        {
            get { return item.goodCode.ToString(); }
            // Convert.ToInt32 here uses the current culture and throws FormatException on text
            // that is not an integer, such as "12.5".
            set { item.goodCode = Convert.ToInt32(value); }
        }

        public override string ToString()
        {
            try
            {
                // Because the class is a [DataContract], only the [DataMember] properties are
                // written, so the wrapped item and the section field stay out of the JSON. On
                // failure the error is logged and that message text is returned instead of JSON.
                DataContractJsonSerializer js = new DataContractJsonSerializer(this.GetType());
                MemoryStream msObj = new MemoryStream();
                js.WriteObject(msObj, this);
                return Encoding.UTF8.GetString(msObj.ToArray());
            }
            catch (Exception exp)
            {
                string errMsg = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(errMsg, exp));
                return errMsg;
            }
        }

    }
}
