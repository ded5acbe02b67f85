/*
 * Holds titled lists that can be enabled or disabled, together with their detail rows; each
 * SelectedList_Detail carries SL_Code, a Code and an optional Radif, and points back to its
 * SelectedList.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class SelectedList
    {
        public SelectedList()
        {
            // The property shares its element type's name; inside generic arguments such as this
            // HashSet, C# still reads the name as the type.
            this.SelectedList_Detail = new HashSet<SelectedList_Detail>();
        }
    
        public int ID { get; set; }
        public int Code { get; set; }
        public byte Type { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        public bool Enable { get; set; }
        public Nullable<int> DisplayType { get; set; }
    
        public virtual ICollection<SelectedList_Detail> SelectedList_Detail { get; set; }
    }
}

namespace Calbevan.Tray.Sms.DAL
{
    public class SelectedList_Detail
    {
        public int SL_Code { get; set; }
        public int Code { get; set; }
        public Nullable<int> Radif { get; set; }
    
        public virtual SelectedList SelectedList { get; set; }
    }
}
