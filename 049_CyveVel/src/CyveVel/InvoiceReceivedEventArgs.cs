/*
 * Event payload carrying the list of invoice headers delivered with an invoice-received
 * notification.
 */
using System;
using System.Collections.Generic;

namespace CyveVel
{
    public class InvoiceReceivedEventArgs : EventArgs
    {
        public List<InvoiceHeader> NewInvoice { get; set; }
    }
}
