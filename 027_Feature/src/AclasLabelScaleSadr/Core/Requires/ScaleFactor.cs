/*
 * Presents one sale record from the scale as a ScaleFactorBase: receipt ID, receipt number, total
 * and sale time are read from, and written back into, the wrapped record, with the sale time shown
 * as a Persian-calendar date and an HH:mm time. Items are filled by AddRow with rows that share
 * the header's receipt ID. ToString writes the object as JSON through its data contract and
 * returns a logged message instead if that fails.
 */
using Calbevan.Feature.Base;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calbevan.Feature.Scale.TozinAClass.Requires
{
	[DataContract]
	public class ScaleFactor : ScaleFactorBase, IScaleFactor
	{

		private AclasLabelScaleSadr.SaleRecordDetails factor;

		/// <summary>
		/// Parses the stored sale time and formats it as yy/MM/dd in the Persian calendar; a
		/// four-digit year keeps its last two digits and month 3 becomes "03".
		/// </summary>
		private static string GetPersianDate_v8(string date)
		{
			DateTime tempDate = DateTime.Parse(date);
			PersianCalendar pc = new PersianCalendar();
			string year = pc.GetYear(tempDate).ToString().Substring(2);
			int num = pc.GetMonth(tempDate);
			string month = (num < 10) ? ("0" + num) : num.ToString();
			num = pc.GetDayOfMonth(tempDate);
			string day = (num < 10) ? ("0" + num) : num.ToString();
			return $"{year}/{month}/{day}";
		}

		/// <summary>
		/// Hours and minutes are zero-padded to two digits; e.g., 9 and 5 give "09:05".
		/// </summary>
		private static string GetTime(string date)
		{
			DateTime tempDate = DateTime.Parse(date);
			PersianCalendar pc = new PersianCalendar();
			int num = pc.GetHour(tempDate);
			string h = ((num < 10) ? ("0" + num) : num.ToString());
			num = pc.GetMinute(tempDate);
			string m = ((num < 10) ? ("0" + num) : num.ToString());
			return $"{h}:{m}";
		}

		[DataMember]
		public override string MemoryNumber { get => factor.ReceiptID.ToString(); set => factor.ReceiptID = Convert.ToInt32(value); }
		[DataMember]
		public override string Date { get => GetPersianDate_v8(factor.SaleTime); set => factor.SaleTime = value + " " + Time; }
		[DataMember]
		public override string Time { get => GetTime(factor.SaleTime); set => factor.SaleTime = (factor.SaleTime ?? "").Split(' ')[0] + " " + value; }
		[DataMember]
		public override string ScaleName { get; set; }
		[DataMember]
		public override string Cashier { get; set; }
		[DataMember]
		public override string Number { get => factor.ReceiptNo.ToString(); set => factor.ReceiptNo = Convert.ToInt32(value); }
		[DataMember]
		public override string SumTotal => factor.TotalPrice.ToString();
		[DataMember]
		public override string ProductCount => Items.Count.ToString();
		/// <summary>
		/// No tax or discount is tracked here, so SumAll repeats SumTotal.
		/// </summary>
		[DataMember]
		public override string Tax => "0";
		[DataMember]
		public override string Off => "0";
		[DataMember]
		public override string SumAll => SumTotal;
		[DataMember]
		public override List<FactorItemBase> Items { get; set; } = new List<FactorItemBase>();

		public ScaleFactor()
		{
			factor = new AclasLabelScaleSadr.SaleRecordDetails();
		}

		public ScaleFactor(AclasLabelScaleSadr.SaleRecordDetails header)
		{
			factor = header;
		}

		public override string ToString()
		{
			try
			{
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(GetType(), new DataContractJsonSerializerSettings { SerializeReadOnlyTypes = true });
				MemoryStream ms = new MemoryStream();
				serializer.WriteObject(ms, this);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
			catch (Exception ex)
			{
				string message = "Can not serialise object " + GetType().Name + "!";
				Log.Instance.WriteNew(new Exception(message, ex));
				return message;
			}
		}


		/// <summary>
		/// Rejects a row whose ReceiptID differs from the header's, which is how GetFactorsFromRows
		/// finds where the next receipt starts; accepted rows become FactorItem entries.
		/// </summary>
		internal bool AddRow(AclasLabelScaleSadr.SaleRecordDetails item)
		{
			if (item.ReceiptID != factor.ReceiptID)
				return false;
			Items.Add(new FactorItem(item));
			return true;
		}
	}
}
