/*
 * Holds one row of staff data in memory as plain fields, each exposed through a get/set property
 * that stores and returns the value unchanged, with no validation, conversion or change tracking.
 * Dates and times, such as BirthDate, CoDate, LeaveDate and the created and modified stamps, are
 * kept as strings in whatever form the caller supplies. Optional numeric columns use nullable
 * types, so an unset value stays null rather than zero. The constructor runs the Construct hook,
 * so an implementation of that partial method can initialize the instance before it is returned.
 */
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data.Common;
using System.ComponentModel;

namespace Sms.DAL
{
	#region Entity Class
	/// <summary>
	/// Defines the Entity class for the Staff table.
	/// </summary>
	public partial class Staff 
	{
		#region Members

		/// <summary>
		/// Defaults to 0 until assigned, so a new instance cannot be told apart from one whose Code
		/// was explicitly set to 0.
		/// </summary>
		private int _code;
		private int _staffGroup;
		private string _personnelCode;
		private string _insuranceNumber;
		private string _cardNumber;
		private string _nationalID;
		/// <summary>
		/// Sex and IsMarried are plain bools, so they default to false and have no unknown state,
		/// unlike the nullable fields.
		/// </summary>
		private bool _sex;
		private string _fatherName;
		private string _iDNumber;
		/// <summary>
		/// Held as free text, so no date format is enforced and sorting or comparing these strings
		/// follows string order, not calendar order.
		/// </summary>
		private string _birthDate;
		private string _birthPlace;
		private string _department;
		/// <summary>
		/// Degree and Military are nullable bytes: null means no value and is distinct from 0, and
		/// only 0 to 255 fit.
		/// </summary>
		private byte? _degree;
		private string _major;
		private byte? _military;
		private bool _isMarried;
		/// <summary>
		/// Picture and FingerPrint store the array reference they are given, and the getters return
		/// that same reference, so a caller that changes the bytes changes the entity's content
		/// too.
		/// </summary>
		private byte[] _picture;
		private byte[] _fingerPrint;
		private string _accountNumber;
		private string _bankTitle;
		private string _coDate;
		private string _job;
		private string _comment;
		private string _name;
		private string _lastName;
		private string _tel1;
		private string _tel2;
		private string _fax;
		private string _mob;
		private string _add1;
		private string _add2;
		private string _email;
		private string _leaveDate;
		/// <summary>
		/// Employment, Category, FiscalExemption, National and Insurance are nullable ints, so null
		/// marks an absent value separately from 0.
		/// </summary>
		private int? _employment;
		private string _postCode;
		private int? _category;
		private int? _fiscalExemption;
		private int? _national;
		private int? _insurance;
		private string _issuePlace;
		/// <summary>
		/// The created and modified time and date stamps are separate strings; nothing here fills
		/// them in, so they stay null until a caller sets them.
		/// </summary>
		private string _createdTime;
		private string _createdDate;
		private string _modifiedTime;
		private string _modifiedDate;
		private string _userCreated;
		private string _userModified;
		private string _jobCode;
		private string _issueDate;
		#endregion

		#region Properties

		/// <summary>
		/// Property definitions for Staff
		/// </summary>
		public int Code
		{
			get	{	return _code;	}
			set
			{
				_code = value;
			}
		}
		public int StaffGroup
		{
			get	{	return _staffGroup;	}
			set
			{
				_staffGroup = value;
			}
		}
		public string PersonnelCode
		{
			get	{	return _personnelCode;	}
			set
			{
				_personnelCode = value;
			}
		}
		public string InsuranceNumber
		{
			get	{	return _insuranceNumber;	}
			set
			{
				_insuranceNumber = value;
			}
		}
		public string CardNumber
		{
			get	{	return _cardNumber;	}
			set
			{
				_cardNumber = value;
			}
		}
		public string NationalID
		{
			get	{	return _nationalID;	}
			set
			{
				_nationalID = value;
			}
		}
		public bool Sex
		{
			get	{	return _sex;	}
			set
			{
				_sex = value;
			}
		}
		public string FatherName
		{
			get	{	return _fatherName;	}
			set
			{
				_fatherName = value;
			}
		}
		public string IDNumber
		{
			get	{	return _iDNumber;	}
			set
			{
				_iDNumber = value;
			}
		}
		public string BirthDate
		{
			get	{	return _birthDate;	}
			set
			{
				_birthDate = value;
			}
		}
		public string BirthPlace
		{
			get	{	return _birthPlace;	}
			set
			{
				_birthPlace = value;
			}
		}
		public string Department
		{
			get	{	return _department;	}
			set
			{
				_department = value;
			}
		}
		public byte? Degree
		{
			get	{	return _degree;	}
			set
			{
				_degree = value;
			}
		}
		public string Major
		{
			get	{	return _major;	}
			set
			{
				_major = value;
			}
		}
		public byte? Military
		{
			get	{	return _military;	}
			set
			{
				_military = value;
			}
		}
		public bool IsMarried
		{
			get	{	return _isMarried;	}
			set
			{
				_isMarried = value;
			}
		}
		/// <summary>
		/// Returns the stored array itself, not a copy, so edits to the result affect this object.
		/// </summary>
		public byte[] Picture
		{
			get	{	return _picture;	}
			set
			{
				_picture = value;
			}
		}
		public byte[] FingerPrint
		{
			get	{	return _fingerPrint;	}
			set
			{
				_fingerPrint = value;
			}
		}
		public string AccountNumber
		{
			get	{	return _accountNumber;	}
			set
			{
				_accountNumber = value;
			}
		}
		public string BankTitle
		{
			get	{	return _bankTitle;	}
			set
			{
				_bankTitle = value;
			}
		}
		public string CoDate
		{
			get	{	return _coDate;	}
			set
			{
				_coDate = value;
			}
		}
		public string Job
		{
			get	{	return _job;	}
			set
			{
				_job = value;
			}
		}
		public string Comment
		{
			get	{	return _comment;	}
			set
			{
				_comment = value;
			}
		}
		public string Name
		{
			get	{	return _name;	}
			set
			{
				_name = value;
			}
		}
		public string LastName
		{
			get	{	return _lastName;	}
			set
			{
				_lastName = value;
			}
		}
		public string Tel1
		{
			get	{	return _tel1;	}
			set
			{
				_tel1 = value;
			}
		}
		public string Tel2
		{
			get	{	return _tel2;	}
			set
			{
				_tel2 = value;
			}
		}
		public string Fax
		{
			get	{	return _fax;	}
			set
			{
				_fax = value;
			}
		}
		public string Mob
		{
			get	{	return _mob;	}
			set
			{
				_mob = value;
			}
		}
		public string Add1
		{
			get	{	return _add1;	}
			set
			{
				_add1 = value;
			}
		}
		public string Add2
		{
			get	{	return _add2;	}
			set
			{
				_add2 = value;
			}
		}
		public string Email
		{
			get	{	return _email;	}
			set
			{
				_email = value;
			}
		}
		public string LeaveDate
		{
			get	{	return _leaveDate;	}
			set
			{
				_leaveDate = value;
			}
		}
		public int? Employment
		{
			get	{	return _employment;	}
			set
			{
				_employment = value;
			}
		}
		public string PostCode
		{
			get	{	return _postCode;	}
			set
			{
				_postCode = value;
			}
		}
		public int? Category
		{
			get	{	return _category;	}
			set
			{
				_category = value;
			}
		}
		public int? FiscalExemption
		{
			get	{	return _fiscalExemption;	}
			set
			{
				_fiscalExemption = value;
			}
		}
		public int? National
		{
			get	{	return _national;	}
			set
			{
				_national = value;
			}
		}
		public int? Insurance
		{
			get	{	return _insurance;	}
			set
			{
				_insurance = value;
			}
		}
		public string IssuePlace
		{
			get	{	return _issuePlace;	}
			set
			{
				_issuePlace = value;
			}
		}
		/// <summary>
		/// Like the other audit stamps, this setter accepts any string, including null or empty.
		/// </summary>
		public string CreatedTime
		{
			get	{	return _createdTime;	}
			set
			{
				_createdTime = value;
			}
		}
		public string CreatedDate
		{
			get	{	return _createdDate;	}
			set
			{
				_createdDate = value;
			}
		}
		public string ModifiedTime
		{
			get	{	return _modifiedTime;	}
			set
			{
				_modifiedTime = value;
			}
		}
		public string ModifiedDate
		{
			get	{	return _modifiedDate;	}
			set
			{
				_modifiedDate = value;
			}
		}
		public string UserCreated
		{
			get	{	return _userCreated;	}
			set
			{
				_userCreated = value;
			}
		}
		public string UserModified
		{
			get	{	return _userModified;	}
			set
			{
				_userModified = value;
			}
		}
		public string JobCode
		{
			get	{	return _jobCode;	}
			set
			{
				_jobCode = value;
			}
		}
		/// <summary>
		/// Stored as given, with no check that it is a date or that it relates to IssuePlace.
		/// </summary>
		public string IssueDate
		{
			get	{	return _issueDate;	}
			set
			{
				_issueDate = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor for Staff
		/// </summary>
		public Staff(){	 Construct(this); }

		/// <summary>
		/// Partial method returning void: if no implementing declaration exists, the language drops
		/// the call in the constructor, so a new instance keeps every field at its default of null,
		/// 0 or false.
		/// </summary>
		partial void Construct(Staff staff);

		#endregion

	}
	#endregion
}
