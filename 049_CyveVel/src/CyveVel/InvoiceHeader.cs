/*
 * Data classes for an invoice: a header with device, salesman and identifier fields, and a list of
 * line items with text, pricing, tax and unit fields.
 */
using System;
using System.Collections.Generic;

namespace CyveVel
{
    public class InvoiceHeader
    {
        /// <summary>
        /// The date and time are kept as a string, so no format or parsing is enforced here.
        /// </summary>
        public string DateTime { get; set; }
        public int FID { get; set; }
        public int SID { get; set; }
        public int Salesman { get; set; }
        public int DeviceNo { get; set; }
        public string DeviceIP { get; set; }
        public int Result { get; set; }
        /// <summary>
        /// The constructor leaves Details unset, so it is null until a list is assigned.
        /// </summary>
        public List<InvoiceDetails> Details { get; set; } 
        public InvoiceHeader()
        {
        }
    }


    public class InvoiceDetails
    {
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string PLUName { get; set; }
        public int SubID { get; set; }
        public int PLU { get; set; }
        public int Class { get; set; }
        public int Dept { get; set; }
        public InvoicUnitType Unit { get; set; }
        public InvoiceType InvoiceType { get; set; }
        public int CoFID { get; set; }
        /// <summary>
        /// Money and quantity values use decimal here, unlike the int prices in PluItems and
        /// KeyItem.
        /// </summary>
        public decimal TotalPrice { get; set; }
        public decimal Amount { get; set; }
        public decimal Tax { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Cost { get; set; }
    }

}
