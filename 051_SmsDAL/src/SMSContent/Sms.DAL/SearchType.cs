/*
 * Holds one search type entry as plain properties, linked to an OperatinType object.
 */
using System;

namespace Sms.DAL
{
    public class SearchType
    {
        public int STID { get; set; }
        public string Type { get; set; }
        public int OperationTypeID { get; set; }
        public bool Active { get; set; }
        public int Duration { get; set; }
        public string DeviceType { get; set; }
        public string Text { get; set; }
    
        /// <summary>
        /// Set independently of OperationTypeID; nothing here keeps the two matching.
        /// </summary>
        public virtual OperatinType OperatinType { get; set; }
    }
}
