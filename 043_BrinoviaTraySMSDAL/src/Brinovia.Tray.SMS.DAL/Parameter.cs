/*
 * Describes one named parameter of an operation type, with sample text, an optional byte
 * SortOrder, a DynamicQuery string and a nullable currency-format flag.
 */
using System;

namespace Calbevan.Tray.Sms.DAL
{
    public class Parameter
    {
        public int ParameterID { get; set; }
        public int OperationTypeId { get; set; }
        public string Name { get; set; }
        public string ForSample { get; set; }
        public Nullable<byte> SortOrder { get; set; }
        public string DynamicQuery { get; set; }
        public Nullable<bool> IsCurrencyFormat { get; set; }
    
        public virtual OperatinType OperatinType { get; set; }
    }
}
