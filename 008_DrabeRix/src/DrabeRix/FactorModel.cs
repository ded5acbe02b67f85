/*
 * Holds one factor's header fields as strings together with its FactorItemModel items; ToString
 * renders the whole object, items included, as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace DrabeRix
{
    [Serializable]
    public class FactorModel
    {
        public string MemoryNumber { get; set; }
        public string Time { get; set; }
        public string Date { get; set; }
        public string ScaleName { get; set; }
        public string Cashier { get; set; }
        public string Number { get; set; }
        public string SumTotal { get; set; }
        public string ProductCount { get; set; }
        public string Tax { get; set; }
        public string Off { get; set; }
        public string SumAll { get; set; }
        public List<FactorItemModel> Items { get; set; }

        /// <summary>
        /// Same rendering as FactorItemModel.ToString, and nested items are written inside this
        /// object. Because the type is [Serializable] without data-contract attributes, the
        /// serializer writes fields, so values appear under compiler-generated backing-field names.
        /// A null Items list is written as JSON null.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer dcjs = new DataContractJsonSerializer(this.GetType());
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                dcjs.WriteObject(memoryStream, this);
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                string result = "Can not serialise object " + this.GetType().Name + "!";
                Calbevan.Loger.Log.Instance.WriteNew(new Exception(result, ex));
                return result;
            }
        }
    }
}
