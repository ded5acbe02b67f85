/*
 * Carries one product's memory number, price, name, type, code and barcode as a data contract.
 * ToString writes the object as JSON, or logs the failure and returns a short message naming the
 * type.
 */
namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using global::Calbevan.Feature.Base;
    using global::Calbevan.Loger;

    [DataContract]
    public class ScaleProduct : ScaleProductBase, IScaleProduct
    {
        [DataMember]
        public override string MemoryNumber { get; set; }

        [DataMember]
        public override string Price { get; set; }

        [DataMember]
        public override string Name { get; set; }

        [DataMember]
        public override EnProductType Type { get; set; }

        [DataMember]
        public override string Code { get; set; }

        [DataMember]
        public override string BarCode { get; set; }

        /// <summary>
        /// Internal, so code outside this assembly creates instances only through the public
        /// constructor that takes an IScaleProduct.
        /// </summary>
        internal ScaleProduct()
        {
        }

        public ScaleProduct(IScaleProduct item)
            : this()
        {

        }

        /// <summary>
        /// Every data member here has a setter, so no read-only setting is passed, unlike
        /// ScaleFactor.ToString. Serialising GetType() means a derived class is written with its
        /// own contract.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(this.GetType());
                MemoryStream stream1 = new MemoryStream();
                ser.WriteObject(stream1, this);
                return Encoding.UTF8.GetString(stream1.ToArray());
            }
            catch (Exception ex)
            {
                string mes = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(mes, ex));
                return mes;
            }
        }

    }
}
