/*
 * Wraps a scale invoice record (_ScaleFactors) behind the ScaleFactorBase contract. Date, Time,
 * Number and SumTotal read and write straight through to the wrapped record, while ScaleName,
 * Cashier, Tax, Off, SumAll and Items live only on this object. The constructor copies the
 * record's items into FactorItem wrappers once, so ProductCount follows the record's own list
 * while Items stays as it was at construction. ToString renders the data members as JSON and logs
 * and returns a message instead when that fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    [System.Runtime.Serialization.DataContract]
    public class ScaleFactor : Calbevan.Feature.Base.ScaleFactorBase
    {
        /// <summary>
        /// The wrapped record, set once by the constructor and read by every pass-through property.
        /// </summary>
        private Dalbebex._ScaleFactors factor;

        

        [System.Runtime.Serialization.DataMember]
        public override string MemoryNumber
        {
            // Reads the same field as Number, so both members always report the same value.
            get { return factor.factorNumber.ToString(); }
        }

        [System.Runtime.Serialization.DataMember]
        public override string Date
        {
            get { return factor.factorDate; }
            set { factor.factorDate=value; }
        }

        [System.Runtime.Serialization.DataMember]
        public override string Time
        {
            get { return factor.factorTime; }
            set { factor.factorTime=value; }
        }

        [System.Runtime.Serialization.DataMember]
        public override string ScaleName
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember]
        public override string Cashier
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember]
        public override string Number
        {
            get
            {
                return factor.factorNumber.ToString();
            }
            set
            {
                // Convert.ToInt32 turns a null string into 0 and throws FormatException for
                // non-numeric text such as "12a".
                factor.factorNumber=Convert.ToInt32(value);
            }
        }

        [System.Runtime.Serialization.DataMember]
        public override string SumTotal
        {
            get
            {
                return factor.factorTotalPrice.ToString();
            }
            set
            {
              // Parsed with the invariant culture, so "12.5" means twelve and a half whatever the
              // machine's locale.
              factor.factorTotalPrice = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        [System.Runtime.Serialization.DataMember]
        public override string ProductCount
        {
            get
            {
                // Counts the wrapped record's list, not the Items property built from it.
                return factor.Items.Count.ToString();
            }
        }

        [System.Runtime.Serialization.DataMember]
        public override string Tax
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember]
        public override string Off
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember]
        public override string SumAll
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember]
        public override List<Base.FactorItemBase> Items
        {
            get;
            set;
        }

        /// <summary>
        /// Both factor and factor.Items must be non-null, because SetItems reads the list's Count
        /// at once.
        /// </summary>
        public ScaleFactor (Dalbebex._ScaleFactors factor)
        {
            this.factor = factor;
            SetItems(factor.Items);
        }

        private void SetItems(List<Dalbebex._FactorItem> items_in)
        {
            // Builds a new list each call, so items already in Items are replaced, not added to.
            Items = new List<Calbevan.Feature.Base.FactorItemBase>();

            for (int i = 0; i < items_in.Count; i++)
            {
                Items.Add(new FactorItem(items_in[i]));
            }

        }
        public override string ToString()
        {
            try
            {
                // Serialises by runtime type, so every DataMember property above, Items included,
                // is written.
                var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());

                var ms = new System.IO.MemoryStream();
                serializer.WriteObject(ms, this);

                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                // On failure the caller gets this message text in place of JSON, and the inner
                // exception goes to the log.
                string msg = "Can not serialise object " + this.GetType().Name + "!";
                Calbevan.Loger.Log.Instance.WriteNew(new Exception(msg, ex));
                return msg;
            }
        }
    }
}
