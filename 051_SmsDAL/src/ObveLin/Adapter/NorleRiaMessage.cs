/*
 * Wraps one message read from an inbox adapter. The index constructor has the adapter's _sMSBan
 * object fill raw string fields by ref, logs them, then converts the type, timestamp, part numbers
 * and status one by one. Each conversion has its own try block, so a bad field only logs an error
 * and keeps its default. The adapter-only constructor leaves every value at its default, and
 * Update can then copy another instance's values in. Delete and Equals both use Index, the value
 * passed to the adapter's DeleteMessage.
 */
using System;
using System.Globalization;
using Calbevan.Loger;
namespace Sms.DAL.ObveLin.Adapter
{
	public class NorleRiaMessage : IEquatable<NorleRiaMessage>
	{
		private string _phone = "";

		/// <summary>
		/// Stays at the moment of construction whenever the timestamp parse in the index
		/// constructor throws or is skipped.
		/// </summary>
		private DateTime _timeStamp = DateTime.Now;

		private string _smsc = "";

		private string _text = "";

		private enMessageType _messageType = enMessageType.NONE;

		public int Index
		{
			get;
			set;
		}

		public string Phone
		{
			get { return this._phone; }
			set { this._phone = value; }
		}

		public DateTime TimeStamp
		{
			get { return this._timeStamp; }
			set { this._timeStamp = value; }
		}

		public string TimeStampRFC
		{
			get;
			set;
		}

		public int TimeZone
		{
			get;
			set;
		}

		public string SMSC
		{
			get { return this._smsc; }
			set { this._smsc = value; }
		}

		/// <summary>
		/// Kept so Delete can reach the inbox that produced this message.
		/// </summary>
		private smsBanInbox Adapter
		{
			get;
			set;
		}

		public string Text
		{
			get { return this._text; }
			set { this._text = value; }
		}

		public int TotalParts
		{
			get;
			private set;
		}

		public int ReferenceNumber
		{
			get;
			private set;
		}

		public int SequenceNumber
		{
			get;
			private set;
		}

		public enMessageType MessageType
		{
			get { return this._messageType; }
			internal set { this._messageType = value; }
		}

		public enStatusType StatusType
		{
			get;
			internal set;
		}

		/// <summary>
		/// Starts from "0" for the reference number, but the adapter call may overwrite it along
		/// with the other locals.
		/// </summary>
		public NorleRiaMessage(smsBanInbox inbox, int index)
		{
			string date = "";
			string messageType = "";
			string text = "";
			string timeStampRFC = "";
			string empty = "";
			string sMSC = "";
			string status = "";
			string numReferNumber = "0";
			string numMessageParsts = "";
			string numSequenceNumber = "";
			this.Adapter = inbox;
			this.Index = index;
			// Fills _smsc, _phone and _text directly through ref, so those properties are set
			// before any parsing below.
			this.Adapter._sMSBan.AdapterR_SMS4(true, index, ref this._smsc, ref messageType, ref this._phone, ref date, ref text, ref this._text, ref timeStampRFC, ref empty, ref sMSC, ref status, ref numReferNumber, ref numMessageParsts, ref numSequenceNumber);
			object[] args = new object[]
			{
				"elroza",
				"Adapter",
				index,
				this.SMSC,
				messageType,
				this.Phone,
				date,
				text,
				this.Text,
				numReferNumber,
				numMessageParsts,
				numSequenceNumber
			};
			Log.Instance.WriteNew(LogMesssageType.Network, args);
			try
			{
				// An empty type returns early, so TimeStamp, the part numbers and StatusType keep
				// their defaults.
				if (string.IsNullOrEmpty(messageType))
				{
					this.MessageType = enMessageType.NONE;
					return;
				}
				// Spaces become underscores before Enum.Parse, so "A B" parses as the member A_B.
				this.MessageType = (enMessageType)Enum.Parse(typeof(enMessageType), messageType.Replace(' ', '_'));
			}
			catch (Exception exception2)
			{
				Log.Instance.WriteNew(LogMesssageType.Error, new object[]
				{
					exception2
				});
			}
			try
			{
				// Takes the first 19 characters and turns dashes into spaces before matching the
				// space-separated pattern.
				this.TimeStamp = DateTime.ParseExact(date.Substring(0, 19).Replace('-', ' '), "yy MM dd HH mm ss", CultureInfo.InvariantCulture);
			}
			catch (Exception exception)
			{
				Log.Instance.WriteNew(LogMesssageType.Error, new object[]
				{
					exception
				});
			}
			// If a conversion throws, the number stays 0.
			try
			{
				this.ReferenceNumber = Convert.ToInt32(numReferNumber ?? "0");
			}
			catch (Exception ex3)
			{
				Log.Instance.WriteNew(LogMesssageType.Error, new object[]
				{
					ex3
				});
			}
			try
			{
				this.SequenceNumber = Convert.ToInt32(numSequenceNumber ?? "0");
			}
			catch (Exception ex5)
			{
				Log.Instance.WriteNew(LogMesssageType.Error, new object[]
				{
					ex5
				});
			}
			try
			{
				this.TotalParts = Convert.ToInt32(numMessageParsts ?? "0");
			}
			catch (Exception ex4)
			{
				Log.Instance.WriteNew(LogMesssageType.Error, new object[]
				{
					ex4
				});
			}
			try
			{
				// The number is cast straight to enStatusType; a failed conversion sets Error
				// instead.
				this.StatusType = (enStatusType)Convert.ToInt32(status ?? "0");
			}
			catch (Exception ex6)
			{
				this.StatusType = enStatusType.Error;
				Log.Instance.WriteNew(LogMesssageType.Error, new object[]
				{
					ex6
				});
			}
		}

		public NorleRiaMessage(smsBanInbox inbox)
		{
			this.Adapter = inbox;
		}

		/// <summary>
		/// Copies every public value except Adapter, which this instance keeps.
		/// </summary>
		internal void Update(NorleRiaMessage value)
		{
			Index = value.Index;
			Phone = value.Phone;
			MessageType = value.MessageType;
			TimeStampRFC = value.TimeStampRFC;
			StatusType = value.StatusType;
			TimeStamp = value.TimeStamp;
			ReferenceNumber = value.ReferenceNumber;
			SequenceNumber = value.SequenceNumber;
			Text = value.Text;
			TotalParts = value.TotalParts;
			TimeZone = value.TimeZone;
			SMSC = value.SMSC;
		}

		public bool Delete()
		{
			return this.Adapter.DeleteMessage(this.Index);
		}

		/// <summary>
		/// TimeStamp, SMSC and the part numbers are not compared, so two reads of the same slot
		/// match even if those differ.
		/// </summary>
		public bool Equals(NorleRiaMessage other)
		{
			return other.Index == this.Index && other.MessageType == this.MessageType && other.Phone == this.Phone && other.Text.Equals(this.Text);
		}
		/// <summary>
		/// For Index 3, type NONE, text "hi" and phone "123", the result is "(3) NONE:hi,123".
		/// </summary>
		public override string ToString()
		{
			return string.Format("({0}) {1}:{2},{3}",
				this.Index, this.MessageType, this.Text, this.Phone,
				this.TimeStamp, this.TimeStampRFC);
		}
	}
}
