namespace Sms.DAL
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// کد لیست های انتخابی
    /// </summary>
    public partial class SelectedList
    {
        /// <summary>
        /// A new list starts with an empty detail set instead of null, so details can be added
        /// straight away.
        /// </summary>
        public SelectedList()
        {
            this.SelectedList_Detail = new HashSet<SelectedList_Detail>();
        }
    
        /// <summary>
        /// ایدی
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// کد
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// نوع
        /// 1-off
        /// 2-dynamic
        /// </summary>
        public byte Type { get; set; }
        /// <summary>
        /// عنوان
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// توضیحات
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// فعال است؟
        /// </summary>
        public bool Enable { get; set; }
        /// <summary>
        /// نحوه نمایش
        /// </summary>
        public Nullable<int> DisplayType { get; set; }
    
        /// <summary>
        /// The setter is public, so the initial empty set can be replaced by another collection or
        /// by null.
        /// </summary>
        public virtual ICollection<SelectedList_Detail> SelectedList_Detail { get; set; }
    }
}
