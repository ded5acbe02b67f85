/*
 * Wraps a device PluItems record and exposes its fields as ScaleProductBase properties, converting
 * between strings and the record's integers. The product type maps Weight to Kg and Number to
 * Count in both directions. ScaleProductUtils converts whole lists: device records become wrapping
 * ScaleProducts, and each IScaleProduct becomes a new device record filled from its properties.
 */
using Calbevan.Feature.Base;
using Calbevan.Loger;
using CyveVel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.Serialization;

namespace Calbevan.Feature.Scale.TozinLabel.Requires
{
    [DataContract]
    public class ScaleProduct : ScaleProductBase, IScaleProduct
    {
        private PluItems productDevice;
        /// <summary>
        /// Any type other than Weight or Number maps to the enum's default value.
        /// </summary>
        private PluUnitType GetDeviceProductType(EnProductType type)
        {
            switch (type)
            {
                case EnProductType.Weight:
                    return PluUnitType.Kg;
                case EnProductType.Number:
                    return PluUnitType.Count;
                default:
                    return default(PluUnitType);
            }
        }
        /// <summary>
        /// Any unit other than Kg reads back as Number.
        /// </summary>
        private EnProductType GetProductType(PluUnitType type)
        {
            switch (type)
            {
                case PluUnitType.Kg:
                    return EnProductType.Weight;
                case PluUnitType.Count:
                    return EnProductType.Number;
                default:
                    return EnProductType.Number;
            }
        }

        internal PluItems GetScaleProduct()
        {
            return this.productDevice;
        }

        [DataMember]
        public override string MemoryNumber { get => this.productDevice.PluNo.ToString(); set => this.productDevice.PluNo = Convert.ToInt32(value); }
        /// <summary>
        /// Convert.ToInt32 accepts only whole numbers, so setting "12.5" throws FormatException.
        /// </summary>
        [DataMember]
        public override string Price { get => this.productDevice.UnitPrice.ToString(); set => this.productDevice.UnitPrice = Convert.ToInt32(value); }
        [DataMember]
        public override string Name { get => this.productDevice.PluName; set => this.productDevice.PluName = value; }
        [DataMember]
        public override EnProductType Type { get => GetProductType(this.productDevice.PluUnit); set => this.productDevice.PluUnit = GetDeviceProductType(value); }

        [DataMember]
        public override string Code { get => this.productDevice.ItemCode; set => this.productDevice.ItemCode = value; }

        [DataMember]
        public override string BarCode { get => this.productDevice.IndexBarcode; set => this.productDevice.IndexBarcode = value; }

        internal ScaleProduct(PluItems product)
        {
            this.productDevice = product;
            GC.KeepAlive(this.productDevice);
        }

        internal ScaleProduct()
        {
            this.productDevice = new PluItems();
        }

        /// <summary>
        /// Builds a new device record from the interface's values and also copies Shortcut and
        /// ScaleID. A non-numeric MemoryNumber or Price throws here.
        /// </summary>
        public ScaleProduct(IScaleProduct item)
        {
            this.productDevice = new PluItems()
            {
                PluNo = Convert.ToInt32(item.MemoryNumber),
                IndexBarcode = item.BarCode,
                ItemCode = item.Code,
                PluName = item.Name,
                UnitPrice = Convert.ToInt32(item.Price),
                PluUnit = GetDeviceProductType(item.Type)
            };
            this.Shortcut = item.Shortcut;
            this.ScaleID = item.ScaleID;
        }


        public override string ToString()
        {
            try
            {
                var json = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());
                MemoryStream ms = new MemoryStream();
                json.WriteObject(ms, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                var rs = $"Can not serialise object {this.GetType().Name}!";
                Log.Instance.WriteNew(new Exception(rs, ex));
                return rs;
            }
        }
    }

    public static class ScaleProductUtils
    {
        /// <summary>
        /// Wraps each device record in a ScaleProduct, keeping the order.
        /// </summary>
        public static List<ScaleProduct> GetProducts(List<PluItems> items)
        {
            var products = new List<ScaleProduct>();
            foreach (var item in items)
            {
                products.Add(new ScaleProduct(item));
            }
            return products;
        }

        /// <summary>
        /// Unwraps each new ScaleProduct into its device record, in the same order;
        /// SendProductListToScale uses this to build the PLU list it sends.
        /// </summary>
        internal static List<PluItems> GetProducts(List<IScaleProduct> scaleProducts)
        {
            var products = new List<PluItems>();
            foreach (IScaleProduct item in scaleProducts)
            {
                products.Add(new ScaleProduct(item).GetScaleProduct());
            }
            return products;
        }
    }
}
