/*
 * Data class for an operation type, with an id, a Type string and its related search types,
 * parameters and messages.
 */
namespace Sms.DAL
{
    using System;
    using System.Collections.Generic;
    
    public class OperatinType
    {
        /// <summary>
        /// Starts each collection as an empty set, so callers can add items without null checks.
        /// </summary>
        public OperatinType()
        {
            this.SearchTypes = new HashSet<SearchType>();
            this.Parameters = new HashSet<Parameter>();
            this.Messages = new HashSet<Message>();
        }
    
        public int OperationTypeID { get; set; }
        public string Type { get; set; }
    
        public virtual ICollection<SearchType> SearchTypes { get; set; }
        public virtual ICollection<Parameter> Parameters { get; set; }
        public virtual ICollection<Message> Messages { get; set; }
    }
}
