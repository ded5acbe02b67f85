/*
 * A lookup entity keyed by OperationTypeID. Its constructor gives each navigation collection an
 * empty HashSet, so code can add to them on a new instance without a null check.
 */
using System;
using System.Collections.Generic;

namespace Calbevan.Tray.Sms.DAL
{
    public class OperatinType
    {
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
