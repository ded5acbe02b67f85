/*
 * Plain data holders for SMS numbers, voice file records, people and received messages, with no
 * behaviour except in Person. Person defines equality by normalized mobile number, so sets,
 * dictionaries and LINQ Distinct treat two people with the same phone as one entry, whatever their
 * other fields hold.
 */
using System;
using Calbevan.Loger;
using Sms.Common;

namespace Sms.DAL
{
	public class SmsNumber
	{
		public int PersonId { get; set; }
		public string Number { get; set; }
	}

	public class VoiceFile
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
	}

	public class Person : IEquatable<Person>
	{
		public bool Checked { get; set; }
		public int Code { get; set; }
		public string Name { get; set; }
		public string LName { get; set; }
		public string FullName { get; set; }
		public int? GrpCode { get; set; }
		public int? SelectedGrpCode { get; set; }
		public string Mobile { get; set; }
		public string Tel { get; set; }
		public string Address { get; set; }
		public string Birthday { get; set; }
		public byte? AccountStatus { get; set; }
		public string AccountStatusTitle { get; set; }
		public decimal? AccountRemain { get; set; }

		/// <summary>
		/// Two people are equal when their mobiles match after CommonFunc.NormalMobileNumber, so
		/// differently written forms of one number can compare equal; names, codes and other fields
		/// are ignored.
		/// </summary>
		public bool Equals(Person other) 
		{
			return CommonFunc.NormalMobileNumber(other.Mobile) == CommonFunc.NormalMobileNumber(Mobile);
		}

		/// <summary>
		/// Hashes the same normalized mobile that Equals compares, so people that Equals treats as
		/// equal also get equal hash codes, as hash-based collections require.
		/// </summary>
		public override int GetHashCode()
		{
			int hashMobile = CommonFunc.NormalMobileNumber(Mobile).GetHashCode();
			return hashMobile;
		}
	}

	public class RequestMessage
	{
		public int RecivedSMSID { get; set; }
		public int? PersonID { get; set; }
		public string Name { get; set; }
		public string LName { get; set; }
		public string FullName { get; set; }
		public string Mobile { get; set; }
		public string Reciveddate { get; set; }
		public string Recivedtime { get; set; }
		public string RecivedMessage { get; set; }

		public string RequestType { get; set; }
		public string Senttime { get; set; }
		public string SentMessage { get; set; }
	}
}
