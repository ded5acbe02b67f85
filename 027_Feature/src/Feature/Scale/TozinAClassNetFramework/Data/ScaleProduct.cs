/*
 * Wraps a scale device's product record so it can be read and written through the product
 * interface as strings and an enum, with every property going straight to the wrapped record's
 * fields. Text values become integers on the way in. The unit type maps onto the weighable or
 * non-weighable enum. The helper class converts whole lists in both directions: device records
 * become wrappers, and interface products are copied into new records stamped with a target scale
 * number just before they are handed back.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
using Calbevan.Loger;
using Calbevan.Feature.Base;
using System.Collections.Generic;
using AclasLabelScaleSadr;


namespace Calbevan.Feature.Scale.TozinAClass.Requires
{


    [DataContract]
    public class ScaleProduct : ScaleProductBase, IScaleProduct
    {
        private PluItems productDevice;

        /// <summary>
        /// Only the weighable type maps to the kilo unit; every other enum value becomes a plain
        /// unit.
        /// </summary>
        private PluUnitType GetDeviceProductType(EnProductType type)
        {
            switch (type)
            { 
                case EnProductType.Weighable:
                    return PluUnitType.UT_PersianRail_Kilo;
                default:
                    return PluUnitType.UT_Unit;
            }
        }

        /// <summary>
        /// Only the kilo unit counts as weighable, so any other device unit reads back as
        /// non-weighable and is written as a plain unit if set again.
        /// </summary>
        private EnProductType GetProductType(PluUnitType type)
        {
            switch (type)
            {
                case PluUnitType.UT_PersianRail_Kilo:
                    return EnProductType.Weighable;
                default:
                    return EnProductType.NonWeighable;
            }
        }

        /// <summary>
        /// Sets the scale number on the wrapped record before returning it, overwriting the 1 the
        /// copy constructor put there.
        /// </summary>
        internal PluItems GetScaleProduct(int ScaleNumber)
        {
            productDevice.ScaleID = ScaleNumber;
            return productDevice;
        }

        [DataMember]
        public override string MemoryNumber
        {
            get
            {
                return productDevice.PluNo.ToString();
            }
            set
            {
                // Convert.ToInt32 gives 0 for null but throws on non-numeric text such as "12a",
                // unlike the bar code setter.
                productDevice.PluNo = Convert.ToInt32(value);
            }
        }

        [DataMember]
        public override string Price
        {
            get
            {
                return productDevice.UnitPrice.ToString();
            }
            set
            {
                productDevice.UnitPrice = Convert.ToInt32(value);
            }
        }

        [DataMember]
        public override string Name
        {
            get
            {
                return productDevice.PluName;
            }
            set
            {
                productDevice.PluName = value;
            }
        }

        [DataMember]
        public override EnProductType Type
        {
            get
            {
                return GetProductType(productDevice.PluUnit);
            }
            set
            {
                productDevice.PluUnit = GetDeviceProductType(value);
            }
        }

        [DataMember]
        public override string Code
        {
            get
            {
                return productDevice.ItemCode;
            }
            set
            {
                productDevice.ItemCode = value;
            }
        }

        [DataMember]
        public override string BarCode
        {
            get
            {
                return productDevice.BarFlags.ToString();
            }
            set
            {
                // A failed parse leaves 0, so "abc" is stored as 0 without an error.
                int tempValue = 0;
                int.TryParse(value, out tempValue);

                productDevice.BarFlags = tempValue;
            }
        }

        internal ScaleProduct(PluItems product)
        {
            productDevice = product;
            GC.KeepAlive(productDevice);
        }

        internal ScaleProduct()
        {
            productDevice = new PluItems();
        }

        /// <summary>
        /// Copies the interface product into a fresh record, so later changes to the source item do
        /// not reach it. The shortcut and scale number are held on the base class, not in the
        /// record.
        /// </summary>
        public ScaleProduct(IScaleProduct item)
        {
            int tempValue = 0;
            int.TryParse(item.BarCode, out tempValue);
            productDevice = new PluItems()
            {
                PluNo = Convert.ToInt32(item.MemoryNumber),
                BarFlags = tempValue,
                ItemCode = item.Code,
                PluName = item.Name,
                UnitPrice = Convert.ToInt32(item.Price),
                ScaleID = 1,
                PluUnit = GetDeviceProductType(item.Type)
            };
            Shortcut = item.Shortcut;
            ScaleID = item.ScaleID;
        }

        /// <summary>
        /// Serialises the data-member properties to JSON text. If that fails, the error is logged
        /// and the message is returned instead of being thrown.
        /// </summary>
        public override string ToString()
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(this.GetType());
                MemoryStream mStream = new MemoryStream();
                serializer.WriteObject(mStream, this);
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch (Exception ex)
            {
                string msg = "Can not serialise object " + this.GetType().Name + "!";
                Log.Instance.WriteNew(new Exception(msg, ex));

                return msg;
            }
        }
    }

    public static class ScaleProductUtils
    {
        public static List<ScaleProduct> GetProducts(List<PluItems> items)
        {
            List<ScaleProduct> result = new List<ScaleProduct>();

            foreach (var item in items)
            {
                result.Add(new ScaleProduct(item));
            }
            return result;
        }

        /// <summary>
        /// Each product is copied through a new wrapper and gets the given scale number.
        /// Non-numeric memory numbers or prices throw here.
        /// </summary>
        internal static List<PluItems> GetProducts(List<IScaleProduct> scaleProducts, int ScaleNumber)
        {
            List<PluItems> result = new List<PluItems>();
            Log.Instance.WriteNew(LogMesssageType.Label, string.Format("GetProducts({0})", ScaleNumber));

            scaleProducts.ForEach(p => result.Add(new ScaleProduct(p).GetScaleProduct(ScaleNumber)));

            return result;
        }
    }
}
