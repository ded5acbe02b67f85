/*
 * Holds a flat record of loan, person and contact values as nineteen private fields, each exposed
 * through a public property with a plain get and set. Nothing in the class computes, validates or
 * links one value to another, so each property returns exactly what was last assigned to it.
 * Before any assignment, string and nullable decimal properties return null and int and byte
 * properties return 0. The object can be filled and read in any order.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    /// <summary>
    /// Has no constructor, so the implicit parameterless one creates an instance with every field
    /// at its default value.
    /// </summary>
    public class spGetLoanReminderList_Result
    {
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from debugger variable windows, so only
        /// the public properties appear there and each value is not shown twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _loanText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _deviceType;
        /// <summary>
        /// A value of 0 here cannot be told apart from a value that was never set, because the
        /// field is a non-nullable int.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _code;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _perInfCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _prifix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _lName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _mobile;
        /// <summary>
        /// A byte holds only 0 to 255, so a caller with a wider integer must cast it before
        /// assigning, and values above 255 do not fit.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte _loanType;
        /// <summary>
        /// Nullable, so null means no value, which is different from 0m. For example, a fresh
        /// instance returns null from Cost, not 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal? _cost;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _loanCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _fullname;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _loanDetailType;
        /// <summary>
        /// The date is kept as a string with no parsing or format check, so any text, an empty
        /// string or null is stored as given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _loanDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _loanNum;
        /// <summary>
        /// Kept as unparsed text like LoanDate, so comparing or sorting these values sorts
        /// characters, not calendar dates.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _brthDay;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal? _remainPrd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _accStatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _comName;
        public string LoanText
        {
            // NoInlining stops the JIT from inlining this accessor, so each property access stays
            // a real method call and shows up in call stacks. The same attribute is on every
            // accessor in the class.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loanText;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _loanText = value;
        }

        public string DeviceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _deviceType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _deviceType = value;
        }

        /// <summary>
        /// Unlike most properties here, this name and fullname start in lower case. Renaming either
        /// changes the public member name that every caller uses.
        /// </summary>
        public int code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _code;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _code = value;
        }

        public int PerInfCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _perInfCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _perInfCode = value;
        }

        public string Prifix
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _prifix;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _prifix = value;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _name = value;
        }

        public string LName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _lName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _lName = value;
        }

        public string Mobile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _mobile;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _mobile = value;
        }

        public byte LoanType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loanType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _loanType = value;
        }

        public decimal? Cost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _cost;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _cost = value;
        }

        public int LoanCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loanCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _loanCode = value;
        }

        /// <summary>
        /// Stored on its own. Setting Name or LName does not update it, and setting it does not
        /// split into them.
        /// </summary>
        public string fullname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _fullname;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _fullname = value;
        }

        public int LoanDetailType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loanDetailType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _loanDetailType = value;
        }

        public string LoanDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loanDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _loanDate = value;
        }

        public int LoanNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loanNum;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _loanNum = value;
        }

        public string BrthDay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _brthDay;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _brthDay = value;
        }

        /// <summary>
        /// Nullable like Cost, so null and 0m stay distinct.
        /// </summary>
        public decimal? RemainPrd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _remainPrd;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _remainPrd = value;
        }

        public string AccStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _accStatus;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _accStatus = value;
        }

        /// <summary>
        /// The setter stores the value without trimming or checks, the same as every other setter
        /// in the class.
        /// </summary>
        public string ComName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _comName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _comName = value;
        }
    }
}
