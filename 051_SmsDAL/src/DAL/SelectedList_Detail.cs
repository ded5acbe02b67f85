namespace Sms.DAL
{
    using System;
    
    /// <summary>
    /// جزئیات لیست انتخابی
    /// </summary>
    public partial class SelectedList_Detail
    {
        /// <summary>
        /// کد لیست
        /// </summary>
        public int SL_Code { get; set; }
        /// <summary>
        /// کد داده 
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// ترتیب
        /// </summary>
        public Nullable<int> Radif { get; set; }
    
        /// <summary>
        /// Reference to the owning list. Nothing in this class keeps it in step with SL_Code.
        /// </summary>
        public virtual SelectedList SelectedList { get; set; }
    }
}
