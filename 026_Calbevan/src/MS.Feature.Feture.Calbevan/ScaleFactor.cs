/*
 * Gathers rows of object arrays that share one factor number into a single object. ProcessRow
 * checks a row with IsMyFiled, copies its header columns into the scalar properties and appends a
 * FactorItem built from the same row. The first accepted row fixes Number, and later rows with
 * another number are refused. The Date and Time setters normalise their text on every assignment,
 * and the totals are recomputed from Items on each read. ToString writes the whole object as JSON,
 * or falls back to a logged plain-text summary.
 */
namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using global::Calbevan.Feature.Base;
    using global::Calbevan.Feature.Exceptions;
    using global::Calbevan.Loger;

    /// <summary>
    /// Only members marked DataMember go into the JSON. The backing fields _date and _time are not
    /// marked, so Date and Time are written through their getters and read back through their
    /// normalising setters.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ScaleFactor : ScaleFactorBase, IScaleFactor
    {
        [DataMember]
        public override string MemoryNumber { get; set; }

        /// <summary>
        /// Null until Date is first assigned; after that it holds only the yy/MM/dd form produced
        /// by ConvertDateToNormalFormat.
        /// </summary>
        private string _date;

        [DataMember]
        public override string Date
        {
            set
            {
                _date = ConvertDateToNormalFormat(value);
            }
            get
            {
                return _date;
            }
        }
        /// <summary>
        /// Parses with DateTime.Parse in the current culture and converts to the Persian calendar.
        /// Returns yy/MM/dd by dropping the first two characters of the year and zero-padding month
        /// and day. An unparsable string throws FormatException.
        /// </summary>
        private static string GetPersianDate_v8(string date)
        {
            DateTime dtDate = DateTime.Parse(date);
            var perDate = new System.Globalization.PersianCalendar();
            var pYear = perDate.GetYear(dtDate).ToString().Substring(2);

            int tempMonth = perDate.GetMonth(dtDate);
            var pMonth = tempMonth < 10 ? "0" + tempMonth.ToString() : tempMonth.ToString();

            int tempDay = perDate.GetDayOfMonth(dtDate);
            var pDay = tempDay < 10 ? "0" + tempDay.ToString() : tempDay.ToString();


            return pYear + "/" + pMonth + "/" + pDay;

        }

        /// <summary>
        /// Splits on '/' or '-' and rebuilds the value as year/month/day with '/' separators. A
        /// null value throws NullReferenceException, and fewer than three parts throw
        /// IndexOutOfRangeException. For 1234-5- the parts are 1234, 5 and an empty part, which
        /// gives 34/05/00.
        /// </summary>
        internal string ConvertDateToNormalFormat(string value)
        {
            var strArary = value.Split(new char[] { '/', '-' });

            if (strArary[0].Length > 2)
            {
                strArary[0] = strArary[0].Substring(strArary[0].Length - 2);
            }

            // Only empty and one-character parts change. Longer parts pass through unchanged, and
            // parts after the third are dropped.
            for (int i = 0; i <= 2; i++)
            {
                switch (strArary[i].Length)
                {
                    case 0:
                        strArary[i] = "00";
                        break;
                    case 1:
                        strArary[i] = "0" + strArary[i];
                        break;
                }
            }

            string year = strArary[0];
            string month = strArary[1];
            string day = strArary[2];

            return year + "/" + month + "/" + day;
        }



        /// <summary>
        /// Returns HH:mm of the parsed value. Hour and minute are the same in the Persian calendar
        /// as in the Gregorian one, so the only change to the raw numbers is zero-padding.
        /// </summary>
        private static string GetTime(string date)
        {
            DateTime dtDate = DateTime.Parse(date);
            var perDate = new System.Globalization.PersianCalendar();

            int tempHour = perDate.GetHour(dtDate);
            int tempMInute = perDate.GetMinute(dtDate);

            var pHour = tempHour < 10 ? "0" + tempHour.ToString() : tempHour.ToString();
            var pMinute = tempMInute < 10 ? "0" + tempMInute.ToString() : tempMInute.ToString();


            return pHour + ":" + pMinute;
        }
        private string _time;
        [DataMember]
        public override string Time
        {
            set
            {
                _time = ConvertTimeToNormalFormat(value);
            }
            get
            {
                return _time;
            }
        }

        /// <summary>
        /// Accepts h:m:s text and returns it as zero-padded HH:mm:ss, so 7:5:3 becomes 07:05:03.
        /// Null or empty input, fewer than three parts, a non-numeric part, or an out-of-range
        /// hour, minute or second all end in ExceptionArgumentDidntRight. When parsing failed, the
        /// original error is kept as the inner exception.
        /// </summary>
        internal string ConvertTimeToNormalFormat(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ExceptionArgumentDidntRight("for time in factor value didnt right value is null'");

            DateTime dtTime = DateTime.Now;

            try
            {
                var strArary = value.Split(new char[] { ':' });

                int hour = Convert.ToInt32(strArary[0]);
                int minute = Convert.ToInt32(strArary[1]);
                int seconds = Convert.ToInt32(strArary[2]);

                // Building a DateTime enforces hour 0–23 and minute and second 0–59. The date part
                // never reaches the caller, because the output format keeps only the time.
                dtTime = new DateTime(1365, 10, 14, hour, minute, seconds);
            }
            catch (Exception ex)
            {
                throw new ExceptionArgumentDidntRight("for time in factor value didnt right value='" + value + "'", ex);
            }

            return dtTime.ToString("HH:mm:ss");
        }

        [DataMember]
        public override string ScaleName { get; set; }

        [DataMember]
        public override string Cashier { get; set; }

        [DataMember]
        public override string Number { get; set; }

        /// <summary>
        /// Recomputed on every read from each item's Price parsed with the invariant culture, so
        /// prices must use '.' as the decimal separator; no items gives "0". The sum is formatted
        /// with the current culture, so a fractional result may use a different separator than the
        /// prices did.
        /// </summary>
        [DataMember]
        public override string SumTotal
        {
            get
            {
                decimal sum = 0;
                foreach (FactorItemBase item in this.Items)
                {
                    sum += Convert.ToDecimal(item.Price, CultureInfo.InvariantCulture);
                }
                return sum.ToString();
            }
        }

        [DataMember]
        public override string ProductCount
        {
            get { return Items.Count.ToString(); }
        }

        [DataMember]
        public override string Tax
        {
            get { return "0"; }
        }

        [DataMember]
        public override string Off
        {
            get { return "0"; }
        }

        /// <summary>
        /// Tax and Off are fixed at "0", which is why SumAll can return SumTotal unchanged.
        /// </summary>
        [DataMember]
        public override string SumAll
        {
            get { return SumTotal; }
        }

        /// <summary>
        /// Starts as an empty list, so SumTotal and ProductCount return 0 before any row is
        /// processed. ProcessRow appends to whichever list is assigned here.
        /// </summary>
        [DataMember]
        public override System.Collections.Generic.List<FactorItemBase> Items { get; set; } = new System.Collections.Generic.List<FactorItemBase>();
        public ScaleFactor()
            : base()
        {
        }
        /// <summary>
        /// Serialises the runtime type to UTF-8 JSON; SerializeReadOnlyTypes lets the getter-only
        /// members such as SumTotal and Tax be written. If serialisation throws, the error is
        /// logged together with a summary of the main fields and items. That summary is then
        /// returned in place of JSON.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(this.GetType(), new DataContractJsonSerializerSettings { SerializeReadOnlyTypes = true });
                MemoryStream stream1 = new MemoryStream();
                ser.WriteObject(stream1, this);
                return Encoding.UTF8.GetString(stream1.ToArray());
            }
            catch (Exception ex)
            {
                string mes = "Can not serialise object ScaleFactor!Number=" + this.Number + ", MemoryNumber=" + this.MemoryNumber + ",Date=" + this.Date + ",Time=" + this.Time + ",SumTotal=" + this.SumTotal + ",[Items=" + string.Join(",", this.Items) + "]";
                Log.Instance.WriteNew(new Exception(mes, ex));
                return mes;
            }
        }
        /// <summary>
        /// Returns false without touching any state when the row carries another factor number.
        /// Otherwise the header fields are overwritten from this row, so the last accepted row
        /// wins, and an item from the same row is appended. The check must come first because
        /// SetValuesFromArray sets Number, which IsMyFiled compares against.
        /// </summary>
        internal bool ProcessRow(object[] header)
        {
            Log.Instance.WriteNew(LogMesssageType.VerbosLevel8, "ProcessRow", string.Join(",", header));

            if (!IsMyFiled(header))
                return false;

            // A bad date or time in the row throws here, after the row was accepted but before its
            // item is added.
            this.SetValuesFromArray(header);

            Items.Add(new FactorItem(header));

            return true;
        }

        /// <summary>
        /// Reads fixed column positions from FactorArrayIndexName, so the row needs at least ten
        /// elements up to ScaleID. A null cell throws NullReferenceException. Date and Time go
        /// through their normalising setters.
        /// </summary>
        private void SetValuesFromArray(object[] header)
        {
            Date = header[(int)FactorArrayIndexName.Date].ToString();
            Number = header[(int)FactorArrayIndexName.Factornumber].ToString();
            // MemoryNumber is not taken from the Memory column; it copies the factor number.
            MemoryNumber = Number;
            ScaleName = header[(int)FactorArrayIndexName.ScaleID].ToString();
            Time = header[(int)FactorArrayIndexName.Time].ToString();
        }

        /// <summary>
        /// Accepts any row while Number is still null or empty. After that, only rows whose
        /// factor-number column equals Number are accepted, ignoring case under the current
        /// culture. With Number 12, a row carrying 12 is accepted and one carrying 13 is refused.
        /// </summary>
        internal bool IsMyFiled(object[] header)
        {
            string ttext = header[(int)FactorArrayIndexName.Factornumber].ToString();

            if (!string.IsNullOrEmpty(Number) && !ttext.Equals(this.Number, StringComparison.CurrentCultureIgnoreCase))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Column positions in the row arrays handed to ProcessRow. This class reads only Date, Time,
    /// Factornumber and ScaleID.
    /// </summary>
    public enum FactorArrayIndexName
    {
        Date = 0,
        Time = 1,
        IP = 2,
        Memory = 3,
        Factornumber = 4,
        VazniOrTedadi = 5,
        UnitPrice = 6,
        Weight = 7,
        price = 8,
        ScaleID = 9,
        Count = 10,
        itemNumber = 11,
        serialNumber = 12
    }
}
