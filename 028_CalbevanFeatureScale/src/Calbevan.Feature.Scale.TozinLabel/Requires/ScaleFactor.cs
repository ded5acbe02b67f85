/*
 * Adapts a device InvoiceHeader to the ScaleFactorBase shape and keeps the header as the backing
 * store, so most properties read and write its fields directly. The header stores date and time in
 * one string separated by a space. The getters parse that string and show the date in the Persian
 * calendar. Totals are summed from the detail lines, tax and discount are fixed at "0", and
 * ToString writes the object as JSON through its data contract.
 */
using Calbevan.Loger;
using CyveVel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Globalization;
using Calbevan.Feature.Base;

namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    [DataContract]
    public class ScaleFactor : ScaleFactorBase, IScaleFactor
    {
        private InvoiceHeader factor;
        /// <summary>
        /// The year keeps its last two digits, and month and day are padded with zeros. For
        /// example, Persian year 1402, month 5, day 3 becomes "02/05/03". DateTime.Parse throws on
        /// null or unparseable input.
        /// </summary>
        private static string GetPersianDate_v8(string date)
        {
            DateTime SQLiteDateTime = DateTime.Parse(date);
            PersianCalendar persianCalendar = new PersianCalendar();
            string Year = persianCalendar.GetYear(SQLiteDateTime).ToString().Substring(2);
            int Month = persianCalendar.GetMonth(SQLiteDateTime);
            string month = Month < 10 ? "0" + Month.ToString() : Month.ToString();
            int Day = persianCalendar.GetDayOfMonth(SQLiteDateTime);
            string day = Day < 10 ? "0" + Day.ToString() : Day.ToString();
            return Year + "/" + month + "/" + day;
        }
        // time in hh:mm
        private static string GetTime(string date)
        {

            // Pads hour and minute with zeros, so 9:05 gives "09:05".
            DateTime SQLiteDateTime = DateTime.Parse(date);
            PersianCalendar persianCalendar = new PersianCalendar();
            int hourInt = persianCalendar.GetHour(SQLiteDateTime);
            int minuteInt = persianCalendar.GetMinute(SQLiteDateTime);
            string hour = hourInt < 10 ? "0" + hourInt.ToString() : hourInt.ToString();
            string minute = minuteInt < 10 ? "0" + minuteInt.ToString() : minuteInt.ToString();
            return hour + ":" + minute;
        }
        [DataMember]
        public override string MemoryNumber { get => factor.FID.ToString(); set => factor.FID = Convert.ToInt32(value); }
        [DataMember]
        public override string Date { get => GetPersianDate_v8(factor.DateTime); set => factor.DateTime = value + " " + Time; }
        [DataMember]
        public override string Time { get => GetTime(factor.DateTime); set => factor.DateTime = (factor.DateTime ?? string.Empty).Split(' ')[0] + " " + value; }
        [DataMember]
        public override string ScaleName { get; set; }
        [DataMember]
        public override string Cashier { get => factor.Salesman.ToString(); set => factor.Salesman = Convert.ToInt32(value); }

        [DataMember]
        public override string Number { get => factor.SID.ToString(); set => factor.SID = Convert.ToInt32(value); }
        /// <summary>
        /// Sums TotalPrice over the detail lines; with no lines the result is "0".
        /// </summary>
        [DataMember]
        public override string SumTotal
        {
            get
            {
                decimal tot;
                tot = 0;
                foreach (InvoiceDetails item in factor.Details)
                {
                    tot += item.TotalPrice;
                }
                return tot.ToString();
            }
        }
        [DataMember]
        public override string ProductCount { get => factor.Details.Count.ToString(); }
        [DataMember]
        public override string Tax { get => "0"; }
        [DataMember]
        public override string Off { get => "0"; }
        [DataMember]
        public override string SumAll { get => SumTotal; }
        [DataMember]
        public override List<FactorItemBase> Items { get; set; }

        /// <summary>
        /// Replaces Items with one FactorItem per detail line, in the same order.
        /// </summary>
        public void SetDeviceItems(List<InvoiceDetails> items_in)
        {
            Items = new List<FactorItemBase>();
            for (int i = 0; i < items_in.Count; i++)
            {
                Items.Add(new FactorItem(items_in[i]));
            }
        }

        /// <summary>
        /// Starts with an empty header; Items stays null until it is set.
        /// </summary>
        public ScaleFactor()
        {
            factor = new InvoiceHeader();
        }
        public ScaleFactor(InvoiceHeader header)
        {
            factor = header;
            SetDeviceItems(factor.Details);
        }

        public override string ToString()
        {
            try
            {
                // SerializeReadOnlyTypes lets the serializer write get-only data members such as
                // SumTotal and Tax.
                var json = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType(), new System.Runtime.Serialization.Json.DataContractJsonSerializerSettings { SerializeReadOnlyTypes = true });
                MemoryStream ms = new MemoryStream();
                json.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                // On failure, returns the message instead of throwing, so callers always get a
                // string.
                var rs = $"Can not serialise object {this.GetType().Name}!";
                Log.Instance.WriteNew(new Exception(rs, ex));
                return rs;
            }
        }

    }
}
