/*
 * Maps each BarcodeFormat value to a tab-separated definition record and, separately, to its bare
 * format number. The second field of every record repeats the number the other method returns, so
 * the two switches must be kept aligned. Neither method throws on an unmatched value.
 */
namespace CyveVel
{
    static class BarcodeFormatData
    {
        /// <summary>
        /// Builds a record of "BAR", the format number, a label, four numeric fields, a code string
        /// and a trailing tab; for example, SumBarcode yields number 17, label Total and first
        /// numeric field 6.
        /// </summary>
        public static string GetBarcadeFormat(BarcodeFormat format)
        {
            switch (format)
            {
                    
                case  BarcodeFormat.SimpleWeightBarcode :
                    return "BAR\t14\tKg\t0\t0\t0\t0\tB200F500J500A000A000A000\t";

                case BarcodeFormat.SimpleQuantityBarcode :
                    return "BAR\t15\tPCS\t0\t0\t0\t0\tH200F500J530A000A000A000\t";

                case BarcodeFormat.SimpleFixedBarcode :
                    return "BAR\t16\tIndex Barcode\t0\t0\t0\t0\t@008A000A000A000A000A000\t";

                case BarcodeFormat.SumBarcode :
                    return "BAR\t17\tTotal\t6\t0\t0\t0\tB200X300BM900A000A000A000\t";

                case BarcodeFormat.SumBarcodeHoloo :
                    return "BAR\t18\tTotal Holoo\t6\t0\t0\t0\tX200B200BM900A000A000A000\t";
                  
                case BarcodeFormat.SumBarcodeKyan :
                    return "BAR\t19\tTotal Kyan\t6\t0\t0\t0\tB100X100W500A000A000A000\t";

                case BarcodeFormat.BarcodeRefah :
                    // This is the only record with an empty label, so two tabs sit side by side
                    // after the number.
                    return "BAR\t20\t\t6\t0\t0\t0\t@008J500A000A000A000A000\t";

                case BarcodeFormat.HyperStar :
                    return "BAR\t21\tHyperStar\t1\t0\t0\t0\tH200F500L510A000A000A000\t";

                // An unmatched value gets this plain message instead of a record, so callers must
                // compare the text to detect it.
                default :
                    return "Unknown BarcodeFormat";
            }
        }


        public static int GetBarcadeFormatNumber(BarcodeFormat number)
        {
            switch (number)
            {
                case BarcodeFormat.SimpleWeightBarcode:
                    return 14;

                case BarcodeFormat.SimpleQuantityBarcode:
                    return 15;

                case BarcodeFormat.SimpleFixedBarcode:
                    return 16;

                case BarcodeFormat.SumBarcode:
                    return 17;

                case BarcodeFormat.SumBarcodeHoloo:
                    return 18;

                case BarcodeFormat.SumBarcodeKyan:
                    return 19;

                case BarcodeFormat.BarcodeRefah:
                    return 20;

                case BarcodeFormat.HyperStar:
                    return 21;

                // Zero marks an unmatched value, since every listed format maps to a number from
                // 14 to 21.
                default:
                    return 0;
            }
        }
    }
}
