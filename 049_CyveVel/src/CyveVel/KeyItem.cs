/*
 * Describes one item for a key, with the same PLU fields as PluItems plus a HotKey number and no
 * delete flag.
 */
namespace CyveVel
{
    public class KeyItem
    {
        public SendType SendType { get; set; }
        public int PluNo { get; set; }
        public string Group { get; set; }
        public string ItemCode { get; set; }
        public PluUnitType PluUnit { get; set; }
        /// <summary>
        /// BarFormat and PrintFormat are plain ints, so nothing here ties them to BarcodeFormat or
        /// to the numbers GetBarcadeFormatNumber returns.
        /// </summary>
        public int BarFormat { get; set; }
        public int PrintFormat { get; set; }
        public int BarFlags { get; set; }
        public PrintorNotType ShelfDatePrint { get; set; }
        public PrintorNotType SaleDatePrint { get; set; }
        public PrintorNotType SaleTimePrint { get; set; }
        public int ShelfDate { get; set; }
        public int TaxNo { get; set; }
        public int TaxRate { get; set; }
        /// <summary>
        /// Price and cost are whole-number ints while Tare is a double, so only the tare holds a
        /// fractional value.
        /// </summary>
        public int UnitPrice { get; set; }
        public int PluCost { get; set; }
        public double Tare { get; set; }
        public string IndexBarcode { get; set; }
        public string PluName { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string Text5 { get; set; }
        public string Text6 { get; set; }
        public string Text7 { get; set; }
        /// <summary>
        /// HotKey is the one field PluItems lacks, so changes to shared fields must be made in both
        /// classes.
        /// </summary>
        public int HotKey { get; set; }
        public int Result { get; set; }
    }
}
