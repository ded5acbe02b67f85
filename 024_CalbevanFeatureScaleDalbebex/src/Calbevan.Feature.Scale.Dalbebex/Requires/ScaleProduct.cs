/*
 * Adapts a scale item record (DalbebexItem2) to the IScaleProduct interface, turning the
 * interface's string and enum values into the record's typed fields and back. Prices are scaled by
 * 100 in each direction and product types are mapped to and from the record's 0/1 codes. Building
 * from an IScaleProduct fills a complete record with fixed defaults and an action code, cuts the
 * name to 20 characters and rejects barcodes over 13 characters. ScaleProductUtils converts whole
 * lists either way, logging and dropping any item that fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    [System.Runtime.Serialization.DataContract]
    public class ScaleProduct : Base.IScaleProduct
    {
        /// <summary>
        /// The record every property reads and writes; GetScaleProduct hands it out for sending to
        /// the scale.
        /// </summary>
        Dalbebex.DalbebexItem2 ScaleProductDalbebex;

        #region MethodAndFunction
        /// <summary>
        /// تبدیل نوع محصول به نوع دیبال
        /// </summary>
        private Int32 getDalbebexProductType(Base.EnProductType type)
        {
            // Weight maps to 0 and every other value, Other included, maps to 1.
            switch (type)
            {
                case Calbevan.Feature.Base.EnProductType.Weight: return 0;
                case Calbevan.Feature.Base.EnProductType.Package: return 1;
                case Calbevan.Feature.Base.EnProductType.Other: return 1;
                default: return 1;
            };
        }
        /// <summary>
        /// Not the exact inverse of the mapping above: Other is written as 1 and read back as
        /// Package, and any code other than 0 or 1 reads as Weight.
        /// </summary>
        private Base.EnProductType getProductType(Int32 type)
        {
            switch (type)
            {
                case 0: return Calbevan.Feature.Base.EnProductType.Weight;
                case 1: return Calbevan.Feature.Base.EnProductType.Package;
                default: return Calbevan.Feature.Base.EnProductType.Weight;
            };
        }
        #endregion
        [System.Runtime.Serialization.DataMember]
        public string ScaleName
        {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMember]
        public string MemoryNumber
        {
            get
            {
                return ScaleProductDalbebex.DirectKey.ToString();
            }
            set
            {
                ScaleProductDalbebex.DirectKey = Convert.ToInt32(value);
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string Price
        {
            get
            {
                // The record holds the price divided by 100: setting "1250" stores 12.5, and
                // reading it gives 12.5 * 100 = 1250, shown as "1250".
                return (ScaleProductDalbebex.Price * 100).ToString();
            }
            set
            {
                ScaleProductDalbebex.Price = (Convert.ToDouble(value) / 100);
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string Name
        {
            get
            {
                return ScaleProductDalbebex.ItemName;
            }
            set
            {
                ScaleProductDalbebex.ItemName = value;
            }
        }
        [System.Runtime.Serialization.DataMember]
        public Base.EnProductType Type
        {
            get
            {
                return getProductType(ScaleProductDalbebex.Type);
            }
            set
            {
                ScaleProductDalbebex.Type = getDalbebexProductType(value);
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string Code
        {
            get
            {
                return ScaleProductDalbebex.ItemCode.ToString();
            }
            set
            {
                ScaleProductDalbebex.ItemCode = Convert.ToInt32(value);
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string BarCode
        {
            get
            {
                return ScaleProductDalbebex.EanScanner;
            }
            set
            {
                ScaleProductDalbebex.EanScanner = value;
            }
        }

        /// <summary>
        /// Shortcut and ScaleID carry no DataMember attribute, so ToString leaves them out of the
        /// JSON.
        /// </summary>
        public Calbevan.Feature.Base.ScaleHotKey Shortcut
        {
            get;
            set;
        }
        public string ScaleID
        {
            get;
            set;
        }

        internal Dalbebex.DalbebexItem2 GetScaleProduct()
        {
            return ScaleProductDalbebex;
        }
        /// <summary>
        /// Starts from a default record with nothing filled in.
        /// </summary>
        internal  ScaleProduct()
        {
            ScaleProductDalbebex = new Dalbebex.DalbebexItem2();
        }
        public ScaleProduct(Base.IScaleProduct item, EnAction Action)
        {
            // Action takes the first character of the enum name, 'C', 'M' or 'D'; every field the
            // interface does not supply gets a fixed zero or empty default.
            ScaleProductDalbebex = new Dalbebex.DalbebexItem2
            {
                Action=Action.ToString()[0],
                Section = 0,//این بخش نباید مشخص شود
                ItemCode = Convert.ToInt32(item.Code),
                AlterPrice = 1,
                DirectKey = Int32.Parse(item.MemoryNumber),
                ExpiryDate = new string('0', 10),
                ExtraDate = new string('0', 10),
                ItemName = item.Name,
                
                ItemName2 = "",
                LabelFormat = 0,
                OfferPrice = 0,
                ProductClass = 0,
                ProductDirectNumber = 0,
                Tare = 0,
                VatType = 0,
                TextG =String.Empty ,

                Type = getDalbebexProductType(item.Type),

                Price = ((double.Parse(item.Price)) / 100),
                Ean13Format=0,
                EanScanner=item.BarCode

            };

            // Names over 20 characters keep only their first 20; a null Name throws here on
            // Length.
            if(ScaleProductDalbebex.ItemName.Length>20)
            {
                ScaleProductDalbebex.ItemName = ScaleProductDalbebex.ItemName.Substring(0, 20);
            }
            // Kept on this object only; the record has no field for it.
            this.ScaleID = item.ScaleID;
            
            CheckData();
        }
        private void CheckData()
        {
            // Runs after every field is set, so the message's ToString JSON shows the full
            // rejected product; a null barcode throws on Length.
            if (this.BarCode.Length > 13)
                throw new Calbevan.Feature.Base.ExceptionDataIsNotInCorrectFormat("Product data is not in Valnoren Format!Data="+this.ToString());
        }
        /// <summary>
        /// Applies the barcode check to records read from the scale as well, so an over-long
        /// barcode fails construction.
        /// </summary>
        public ScaleProduct(Dalbebex.DalbebexItem2 item)
        {
            this.ScaleProductDalbebex = item;

            CheckData();
        }
        public override string ToString()
        {
            try
            {
                var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(this.GetType());

                var ms = new System.IO.MemoryStream();
                serializer.WriteObject(ms, this);

                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                string msg = "Can not serialise object " + this.GetType().Name + "!";
                Calbevan.Loger.Log.Instance.WriteNew(new Exception(msg, ex));
                return msg;
            }
        }
    }

    /// <summary>
    /// The enum name's first letter becomes the record's Action character.
    /// </summary>
    public enum EnAction
    {
        /// <summary>
        /// Create new Record
        /// </summary>
        C,
        /// <summary>
        /// Update an Exist record
        /// </summary>
        M,
        /// <summary>
        /// Delete Method
        /// </summary>
        D
    } 
    public static class ScaleProductUtils
    {
        public static List<ScaleProduct> GetProducts(List<Dalbebex.DalbebexItem2> items)
        {
            List<ScaleProduct> products = new List<ScaleProduct>();
            // A null list yields an empty result rather than an exception.
            if(items !=null)
            foreach (Dalbebex.DalbebexItem2 item in items)
            {
                try
                {
                    products.Add(new ScaleProduct(item));
                }
                catch (Exception ex)
                {
                    // A record that fails the barcode check is logged and left out, so the result
                    // can be shorter than the input.
                    Calbevan.Loger.Log.Instance.WriteNew(ex);
                }
            }

            return products;
        }
        internal static List<Dalbebex.DalbebexItem2> GetProducts(List<Calbevan.Feature.Base.IScaleProduct> scaleProducts)
        {
            List<Dalbebex.DalbebexItem2> products = new List<Dalbebex.DalbebexItem2>();
            if (scaleProducts != null)
                foreach (Calbevan.Feature.Base.IScaleProduct item in scaleProducts)
                {
                    try
                    {
                        // Every product is sent with action M, the update code, whatever its state
                        // on the scale.
                        products.Add(new ScaleProduct(item, EnAction.M).GetScaleProduct());
                    }
                    catch (Exception ex)
                    {
                        // Conversion errors such as a non-numeric Code or an over-long barcode
                        // drop only that product.
                        Calbevan.Loger.Log.Instance.WriteNew(ex);
                    }
                }

            return products;
        }
    }
}
