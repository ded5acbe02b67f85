// The enums and small classes of the CyveVel SDK, whose own file is not in the first commit; written from their users
// (ScaleConnector, the item classes, 028 and 057). Numbers that go on the wire follow the code: the reply codes of
// ScaleConnector (0 done .. 8, 11 for the old model), the barcode numbers of BarcodeFormatData, the unit/flag numbering
// of 057's EnumTypes. Names that 057 and 028 use for the same value are aliases.
namespace CyveVel
{
    public enum SendType { DWL = 0, CLR = 1 }

    public enum DeletePLUMode { NotDelete = 0, Deleted = 1, DeleteAll = 2, No_DeletePLU = NotDelete, DeletePLU = Deleted }

    public enum PluUnitType
    {
        Default = 0, Weight = 1, Quantity = 2, Kg = 3, g = 4, ton = 5, lb = 6, Metr = 7, Litr = 8, Bacg = 9, Package = 10,
        Count = Quantity, Dane = Quantity, Gram = g
    }

    public enum PrintorNotType { No = 0, Yes = 1, Not_Print = No }

    // Read from the invoice lines as numbers; no member is named by the code.
    public enum InvoiceType { }

    public enum InvoicUnitType { }

    public enum Model { LSG, OldLSG }

    public enum HotKeyType { WithPole, WithoutPole }

    public enum PaperType { Label }

    // Label layouts of the SDK; none is named by the code.
    public enum PrintFormat { }

    public enum BarcodeFormat
    {
        SimpleWeightBarcode = 14, SimpleQuantityBarcode = 15, SimpleFixedBarcode = 16, SumBarcode = 17,
        SumBarcodeHoloo = 18, SumBarcodeKyan = 19, BarcodeRefah = 20, HyperStar = 21
    }

    public enum Messages
    {
        Done = 0, DeviceNotConnected = 1, NoDataExist = 2, Timeout = 3, DeviceBusy = 4, NetworkError = 5, InputError = 6,
        DeviceConnected = 7, UnhandeledError = 8, OnlineScaleOverFlow = 9, LockNotForThisSoftware = 10,
        ThisFunctionNotWorThisModel = 11, LockNotFound = 101, LockKeyError = 102, LockStrKeyError = 104, LockDamaged = 105,
        OnlineScaleNotRegistered = 107, LockAesKeyError = 200
    }

    public class SpecItem
    {
        public int SpecNo { get; set; }
        public int SpecValue { get; set; }
        public bool DefaultSpec { get; set; }
        public int Result { get; set; }

        // The SDK's table of default specs is not in the source: SendSpec turns this into its "input error" reply (6).
        public string GetDefaultSpec()
        {
            throw new System.NotSupportedException("The default spec table of the scale is not in the source.");
        }
    }

    public class TextSettingItem
    {
        public string StorName { get; set; }
        public string DeviceName { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string Text5 { get; set; }
        public string Text6 { get; set; }
        public string Text7 { get; set; }
        public string Text8 { get; set; }
        public int Result { get; set; }
    }

    public class Setting
    {
        public string DeviceName { get; set; }
        public string StoreName { get; set; }
        public int DeviceNumber { get; set; }
    }

    static class PrintFormatData
    {
        // The label layouts of the SDK are not in the source: SendPrintFormat turns this into its "input error" reply (6).
        public static string GetPrintFormatLSG(PrintFormat format)
        {
            throw new System.NotSupportedException("The label layouts of the scale are not in the source.");
        }

        public static string GetPrintFormatTSG(PrintFormat format)
        {
            throw new System.NotSupportedException("The label layouts of the scale are not in the source.");
        }

        public static int GetPrintFormatNumberLSG(PrintFormat format)
        {
            return (int)format;
        }

        public static int GetPrintFormatNumberTSG(PrintFormat format)
        {
            return (int)format;
        }
    }
}
