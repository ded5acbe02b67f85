/*
 * Holds one salesman's record: a number, a code, a name, a numeric password, a low/high
 * price-change pair and twelve boolean rights. GetRightTabel packs those rights into one integer
 * bit table.
 */
namespace CyveVel
{
    public class SalesmanItem
    {
        public SalesmanItem(){}

        public SendType SendType { get; set; }
        public int Number { get; set; }                 // شماره فروشنده
        public int Code { get; set; }                   // کد فروشنده
        public int PriceChangeLow { get; set; }         // سطح تغییر قیمت
        public int PriceChangeHigh { get; set; }
        public string Name { get; set; }                // نام فروشنده
        public int Password { get; set; }               // رمز فروشنده
        /// <summary>
        /// Each of the twelve booleans below owns the bit value in its trailing comment (1, 2, 4 …
        /// 2048). GetRightTabel sets that bit when the flag is false.
        /// </summary>
        public bool RePrint                             // چاپ مجدد                1
        {
            get;
            set;            
        }
        public bool PrePrint                            // چاپ پيش فاکتور          2
        {
            get;
            set;
        }
        public bool ByWeightTSale                       //  فروش به وزن           4
        {
            get;
            set;
        }
        public bool ByCountTSale                        //  فروش به تعداد         8
        {
            get;
            set;
        }
        public bool PLUQuit                             // 16
        {
            get;
            set;
        }
        public bool Amend                               // اصلاح                        32
        {
            get;
            set;
        }
        public bool HangupBil                           // تعليق                       64
        {
            get;
            set;
        }
        public bool LoadBackBill                        // بازخوانی تعليق               128
        {
            get;
            set;
        }
        public bool FProgOfPrice                        // برنامه ريزی قيمت             256
        {
            get;
            set;
        }
        public bool BuyBack                             // برگشت از خريد                512
        {
            get;
            set;
        }
        public bool Drawer                              // 1024
        {
            get;
            set;
        }
        public bool IllegalReboot                       // راه اندازی  ناقص          2048
        {
            get;
            set;
        }

        /// <summary>
        /// Builds the table from the Item argument, not from this instance. Each right that is
        /// false adds its power of two, so a set bit marks a right that is off and a clear bit one
        /// that is on. The result runs from 0, with every flag true, to 4095, with all twelve
        /// false.
        /// </summary>
        internal int GetRightTabel(SalesmanItem Item)
        {
            int table = 0;
            // Each product of 1 and repeated 2s is 2 raised to the bit index. For example, with
            // RePrint and Drawer false and every other flag true, the total is 1 + 1024 = 1025.
            if (!Item.RePrint) 
                table = table + 1;
            if (!Item.PrePrint)
                table = table + 1 * 2;
            if (!Item.ByWeightTSale)
                table = table + 1 * 2 * 2;
            if (!Item.ByCountTSale)
                table = table + 1 * 2 * 2 * 2;
            if (!Item.PLUQuit)
                table = table + 1 * 2 * 2 * 2 * 2;
            if (!Item.Amend)
                table = table + 1 * 2 * 2 * 2 * 2 * 2;
            if (!Item.HangupBil)
                table = table + 1 * 2 * 2 * 2 * 2 * 2 * 2;
            if (!Item.LoadBackBill)
                table = table + 1 * 2 * 2 * 2 * 2 * 2 * 2 * 2;
            if (!Item.FProgOfPrice)
                table = table + 1 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2;
            if (!Item.BuyBack)
                table = table + 1 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2;
            if (!Item.Drawer)
                table = table + 1 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2;
            if (!Item.IllegalReboot)
                table = table + 1 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2;

            return table;
        }
    }
}
