/*
 * Holds the shared definitions for talking to the scale: a protocol selector enum and a Command
 * record of per-command sizes and delays. The static GlobalVar class carries byte command codes
 * with their acknowledgement twins, Persian display labels, and acknowledgement, timing, model and
 * error constants. It also holds mutable static properties for connection and acknowledgement
 * state. No logic runs here, so every value is read or written by other code, and the static
 * properties act as process-wide state shared by all callers.
 */
namespace Calbevan.Feature.Scale.Calbevan.Requires
{
    /// <summary>
    /// Unknown is 0, so a default or uninitialised value of this enum reads as Unknown; Normal and
    /// Plus take 1 and 2 implicitly. Inserting a member before them would shift their numeric
    /// values and change what any stored number means.
    /// </summary>
    public enum calbevanProtocolNames
    {
        Unknown = 0,
        Normal,
        Plus
    }
}

namespace Calbevan.Feature.Scale.Calbevan.Requires.Calbevan
{
    /// <summary>
    /// Plain holder with no behaviour. The six number and length members are bytes, each limited to
    /// 0–255, while the two delays are ints. A new instance has every member at zero until it is
    /// set.
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Byte-typed like the GlobalVar command codes, so any of those constants can be assigned
        /// here without a cast.
        /// </summary>
        public byte comandNo { get; set; }
        public byte comandLen { get; set; }
        public byte packLen { get; set; }
        /// <summary>
        /// A byte here while GlobalVar.ackNo is an int, so copying the static value into a Command
        /// needs an explicit cast that keeps only the low eight bits when unchecked.
        /// </summary>
        public byte ackNo { get; set; }
        public byte ackLen { get; set; }
        public byte ackPackLen { get; set; }
        /// <summary>
        /// The two delays are ints, so unlike the byte members above they can hold values beyond
        /// 255; this class attaches no unit to them.
        /// </summary>
        public int specialDelay { get; set; }
        public int comandDelay { get; set; }
    }
    /// <summary>
    /// Every _Ack constant equals the command constant listed just before it, and _GetOUID and
    /// _GetLockTimerPass are both 196. SaleMemoryValueC, _SetKala and GeneralAcknowledge (0xaa) all
    /// equal 170. A received byte of 170 or 196 therefore cannot be classified by value alone, and
    /// a switch with two equal constants as case labels will not compile. The error codes 1–10 and
    /// model codes 1–5 reuse numbers from the lower command range, so which table a byte belongs to
    /// must come from context.
    /// </summary>
    public static class GlobalVar
    {
        /* constant */

        /* words */
        //شروع کدهای دستوری

        public const byte
        //دستور جدید
        _NewCommand = 100,
            WriteLockTimerC = 1,
            ReadLockTimerC = 2,
            LockTimerValueC = 3,
            WriteLockPasswordC = 4,
            ReadLockPasswordC = 5,
            LockPasswordValueC = 6,
            WriteDescriptionC = 7,
            ReadDescriptionC = 8,
            DescriptionValueC = 9,
            WriteFactorNumberC = 10,
            ReadFactorNumberC = 11,
            FactorNumberValueC = 12,
            ManagerLockOnC = 13,
            ManagerLockOffC = 14,
            ReadScalInfoC = 15,
            ScalInfoValueC = 16,
            WriteScaleInfoC = 17,
            WriteClockDateC = 18,
            ReadSaleMemoryC = 19,
            SaleMemoryValueC = 170,
            WriteDirectMemoryC = 21,
            ReadDirectMemoryC = 22,
            DirectMemoryValueC = 23,
            ReadDisplayC = 24,
            DisplayValueC = 25,
            WriteScalAndPavilionNoC = 26,
            WriteAccessCodeC = 27,
            ReadClockDateC = 28,
            ClockDateValueC = 29,
            SetLockFlagC = 30,
            EraseE2promC = 31,
            DefaultEEromC = 32,
            ReadManagerLockC = 33,
            ManagerLockValueC = 34,
            ReadWeightC = 35,
            ReadWeightValueC = 36,
            ReadVersionC = 37,
            ReadVersionValueC = 38,
            ReadCalibInfoC = 39,
            SetScaleIDC = 41,
            SendKeyC = 42,
            SendPrintC = 43,
            ReadEEPRomC = 44,
            ReadScaleVersionModelC = 45,
            ReadVersionModelValueC = 46,

            ActivateScaleOldData = 47,
            ActivateScaleNewData = 48,

            //زمان و تاریخ
            _SetClock = 101,
            _SetClock_Ack = 101,
            _SetDate = 102,
            _SetDate_Ack = 102,
            _SetDateClock = 103,
            _SetDateClock_Ack = 103,
            _GetClock = 104,
            _GetClock_Ack = 104,
            _GetDate = 105,
            _GetDate_Ack = 105,
            _GetDateClock = 106,
            _GetDateClock_Ack = 106,
            //عملیات ترازو
            _GetWeight = 107,
            _GetWeight_Ack = 107,
            _SendKey = 108,
            _SendKey_Ack = 108,
            //مشخصات الکترونیکی ترازو
            _GetHardwareDescription = 109,
            _GetHardwareDescription_Ack = 109,
            _GetFirmwareDescription = 110,
            _GetFirmwareDescription_Ack = 110,
            _GetHardwareVersion = 111,
            _GetHardwareVersion_Ack = 111,
            _GetFirmwareVersion = 112,
            _GetFirmwareVersion_Ack = 112,
            _GetScaleModel = 113,
            _GetScaleModel_Ack = 113,
            _GetScaleCapacity = 114,
            _GetScaleCapacity_Ack = 114,
            _GetSerialNumber = 115,
            _GetSerialNumber_Ack = 115,
            _SetSerialNumber = 116,
            _SetSerialNumber_Ack = 116,
            //تنظیمات ترازو
            _GetShopName = 117,
            _GetShopName_Ack = 117,
            _SetShopName = 118,
            _SetShopName_Ack = 118,
            _SetGlcdContrast = 119,
            _SetGlcdContrast_Ack = 119,
            _SetGlcdBackLight = 120,
            _SetGlcdBackLight_Ack = 120,
            _SetBuzzer = 121,
            _SetBuzzer_Ack = 121,
            _SetDivision = 122,
            _SetDivision_Ack = 122,
            _SetTareMode = 123,
            _SetTaredMode_Ack = 123,
            _SetDateMode = 124,
            _SetDateMode_Ack = 124,
            _SetCurrency = 125,
            _SetCurrency_Ack = 125,
            _GetIdleText = 126,
            _GetIdleText_Ack = 126,
            _SetIdleText = 127,
            _SetIdleText_Ack = 127,
            _SetIdleTime = 128,
            _SetIdleTime_Ack = 128,
            _SetIdleMode = 129,
            _SetIdleMode_Ack = 129,
            _SetIdleTextSpeed = 130,
            _SetIdleTextSpeed_Ack = 130,
            _SetIdleTextDisplayType = 131,
            _SetIdleTextDisplayType_Ack = 131,
            _SendWeightDataToPC = 132,
            _SendWeightDataToPC_Ack = 132,
            _SetBankPOS = 133,
            _SetBankPOS_Ack = 133,
            _GetScaleNo = 134,
            _GetScaleNo_Ack = 134,
            _SetScaleNo = 135,
            _SetScaleNo_Ack = 135,
            _GetBoothNo = 136,
            _GetBoothNo_Ack = 136,
            _SetBoothNo = 137,
            _SetBoothNo_Ack = 137,
            _GetLabelFirstMessage = 138,
            _GetLabelFirstMessage_Ack = 138,
            _SetLabelFirstMessage = 139,
            _SetLabelFirstMessage_Ack = 139,
            _GetLabelLastMessage = 140,
            _GetLabelLastMessage_Ack = 140,
            _SetLabelLastMessage = 141,
            _SetLabelLastMessage_Ack = 141,
            _SetBarcodeDigitsPrint = 142,
            _SetBarcodeDigitsPrint_Ack = 142,
            _SetLabelDigitFaEn = 143,
            _SetLabelDigitFaEn_Ack = 143,
            _SetLabelExitMode = 144,
            _SetLabelExitMode_Ack = 144,
            _SetResetLabelNumberMode = 145,
            _SetResetLabelNumberMode_Ack = 145,
            _GetKalaCodeOfMemory = 146,
            _GetKalaCodeOfMemory_Ack = 146,
            _SetKalaCodeOfMemory = 147,
            _SetKalaCodeOfMemory_Ack = 147,
            _ResetFactory = 148,
            _ResetFactory_Ack = 148,
            _DeleteDiscountGroups = 149,
            _DeleteDiscountGroups_Ack = 149,
            _DeleteKalaGroups = 150,
            _DeleteKalaGroups_Ack = 150,
            _DeleteKalaDatabase = 151,
            _DeleteKalaDatabase_Ack = 151,
            _DeleteLabelDatabase = 152,
            _DeleteLabelDatabase_Ack = 152,
            _GetKalaGroup = 153,
            _GetKalaGroup_Ack = 153,
            _SetKalaGroup = 154,
            _SetKalaGroup_Ack = 154,
            _GetDiscountGroup = 155,
            _GetDiscountGroup_Ack = 155,
            _SetDiscountGroup = 156,
            _SetDiscountGroup_Ack = 156,
            _GetEmalTakhfif = 157,
            _GetEmalTakhfif_Ack = 157,
            _SetEmalTakhfif = 158,
            _SetEmalTakhfif_Ack = 158,
            _GetKala = 159,
            _GetKala_Ack = 159,
            _GetKalaActive = 160,
            _GetKalaActive_Ack = 160,
            _GetKalaName = 161,
            _GetKalaName_Ack = 161,
            _GetKalaBarcode = 162,
            _GetKalaBarcode_Ack = 162,
            _GetKalaVaziat = 163,
            _GetKalaVaziat_Ack = 163,
            _GetKalaFiForoosh = 164,
            _GetKalaFiForoosh_Ack = 164,
            _GetKalaGorooh = 165,
            _GetKalaGorooh_Ack = 165,
            _GetKalaTarikhTolid = 166,
            _GetKalaTarikhTolid_Ack = 166,
            _GetKalaTarikhEngheza = 167,
            _GetKalaTarikhEngheza_Ack = 167,
            _GetKalaGoroohTakhfif = 168,
            _GetKalaGoroohTakhfif_Ack = 168,
            _GetKalaSharh = 169,
            _GetKalaSharh_Ack = 169,
            _SetKala = 170,
            _SetKala_Ack = 170,
            _SetKalaActive = 171,
            _SetKalaActive_Ack = 171,
            _SetKalaName = 172,
            _SetKalaName_Ack = 172,
            _SetKalaBarcode = 173,
            _SetKalaBarcode_Ack = 173,
            _SetKalaVaziat = 174,
            _SetKalaVaziat_Ack = 174,
            _SetKalaFiForoosh = 175,
            _SetKalaFiForoosh_Ack = 175,
            _SetKalaGorooh = 176,
            _SetKalaGorooh_Ack = 176,
            _SetKalaTarikhTolid = 177,
            _SetKalaTarikhTolid_Ack = 177,
            _SetKalaTarikhEngheza = 178,
            _SetKalaTarikhEngheza_Ack = 178,
            _SetKalaGoroohTakhfif = 179,
            _SetKalaGoroohTakhfif_Ack = 179,
            _SetKalaSharh = 180,
            _SetKalaSharh_Ack = 180,
            _SetKalaIcon = 181,
            _SetKalaIcon_Ack = 181,
            _GetFlashData = 182,
            _GetFlashData_Ack = 182,
            _SetFlashData = 183,
            _SetFlashData_Ack = 183,
            _GetActiveKaleCodes = 184,
            _GetActiveKaleCodes_Ack = 184,
            _ShowShopLogo = 185,
            _ShowShopLogo_Ack = 185,
            _SetShopLogo = 186,
            _SetShopLogo_Ack = 186,
            _SetKeyboardDigitsAccess = 187,
            _SetKeyboardDigitsAccess_Ack = 187,
            _SetKalaDatabaseAccess = 188,
            _SetKalaDatabaseAccess_Ack = 188,
            _SetSettingsAccess = 189,
            _SetSettingsAccess_Ack = 189,
            _GetProductionDate = 190,
            _GetProductionDate_Ack = 190,
            _SetProductionDate = 191,
            _SetProductionDate_Ack = 191,
            _GetGuaranteeDate = 192,
            _GetGuaranteeDate_Ack = 192,
            _SetGuaranteeDate = 193,
            _SetGuaranteeDate_Ack = 193,
            _GetMUID = 194,
            _GetMUID_Ack = 194,
            _SetMUID = 195,
            _SetMUID_Ack = 195,
            _GetOUID = 196,
            _GetOUID_Ack = 196,
            _GetLockTimerPass = 196,
            _GetLockTimerPass_Ack = 196,
            _SetLockTimerPass = 197,
            _SetLockTimerPass_Ack = 197,
            _ResetFactorNumber = 199,
            _ResetFactorNumber_Ack = 199,
            _SendFactorItems = 200,
            _SendFactorItems_Ack = 200,
            _GetUserAccess = 201,
            _GetUserAccess_Ack = 201,
            _GetKalaMemoryCapacity = 202,
            _GetKalaMemoryCapacity_Ack = 202,
            _GetKalaFiTamamShode = 203,
            _GetKalaFiTamamShode_Ack = 203,
            _GetKalaMinimumStockAmount = 204,
            _GetKalaMinimumStockAmount_Ack = 204,
            _GetKalaMojoodi = 205,
            _GetKalaMojoodi_Ack = 205,
            _GetKalaForooshKolRiali = 206,
            _GetKalaForooshKolRiali_Ack = 206,
            _GetKalaForooshKolVazni = 207,
            _GetKalaForooshKolVazni_Ack = 207,
            _GetKalaForooshKolRialiLast = 208,
            _GetKalaForooshKolRialiLast_Ack = 208,
            _GetKalaForooshKolVazniLast = 209,
            _GetKalaForooshKolVazniLast_Ack = 209,
            _GetKalaMinPurchaseForDiscount = 210,
            _GetKalaMinPurchaseForDiscount_Ack = 210,
            _GetKalaGoroohMaliat = 211,
            _GetKalaGoroohMaliat_Ack = 211,
            _GetKalaTakhfifKol = 212,
            _GetKalaTakhfifKol_Ack = 212,
            _GetKalaMaliatKol = 213,
            _GetKalaMaliatKol_Ack = 213,
            _GetKalaTakhfifKolLast = 214,
            _GetKalaTakhfifKolLast_Ack = 214,
            _GetKalaMaliatKolLast = 215,
            _GetKalaMaliatKolLast_Ack = 215,
            _SetKalaFiTamamShode = 216,
            _SetKalaFiTamamShode_Ack = 216,
            _SetKalaMinimumStockAmount = 217,
            _SetKalaMinimumStockAmount_Ack = 217,
            _SetKalaMinPurchaseForDiscount = 223,
            _SetKalaMinPurchaseForDiscount_Ack = 223,
            _SetKalaGoroohMaliat = 224,
            _SetKalaGoroohMaliat_Ack = 224,
            _MoveFactorItemsPointer = 245,
            _MoveFactorItemsPointer_Ack = 245;

        /*
        شروع زمان و تاریخ
        */

        //شروع دستور ساعت
        public const string
        //کد دستور

        lNewCommand = "کد دستور",
        lNewCommandParam = "پارامترها",
        //قفل زمانی زدگی

        lTimerLock = "قفل زمانی",
        lValue = " تعداد یا مقدار",

        /*
                  شروع امکانات
               */

        //نام فروشگاه

        lShopName = "نام فروشگاه",

        //پیام اخر فاکتور

        lMessage = " پیام اخر فاکتور",

        /*
            شروع پارامترهای ترازو
        */

        //مدل دستگاه
        lModel = "مدل دستگاه",

        //نسخه دستگاه

        lVersion = "نسخه دستگاه",

        /*
        شروع داده های زمانی
        */

        //ثانیه
        lSecond = "ثانیه",

        //دقیقه

        lMin = "دقیقه",

        //ساعت

        lHour = "ساعت",

        //روز

        lDay = "روز",

        //ماه

        lMonth = "ماه",

        //سال

        lYear = "سال",

        //شماره حافظه
        lMemory = "شماره حافظه",

        lMemoryCode = "کد کالا",

        lActiveMemoryCode = "کد کالا فعال",

        lType = "نوع کالا",
        //نام کالا

        lName = "نام کالا",

        //قیمت واحد

        lUnit = "قیمت واحد",

        //قیمت کل
        lAllePric = "قیمت کل",

        lAllWeight = "وزن کل",

        //بارکد

        lBarcode = "بارکد",

        //شماره ترازو

        lScale = "شماره ترازو",

        //شماره غرفه

        lPavilion = "شماره غرفه",
        //شماره سریال 

        lSerial = "شماره سریال ",

        lFactor = "شماره فاکتور",

        lForoosh = "تعداد فروش",

        //کلید
        lKey = "کلید",
        lStrPrint = "ماه",

        //نوع تاریخ
        lDateType = "نوع تاریخ",
        lGlcdContrast = "GlcdContrast ",
        //نور پشت زمینه
        lGlcdBackLight = "نور پشت زمینه",
        //صدای بوق
        lSetBuzzer = "صدای بوق",
        //دقت اندازه گیری
        lDivision = "دقت اندازه گیری",
        lTareMode = "TareMode",
        //واحد پول
        lCurrency = "واحد پول ",
        //متن بیکاری
        lIdleText = "متن بیکاری",
        //مدت زمان بیکاری
        lIdleTime = "مدت زمان بیکاری",
        //نوع بیکاری
        lIdleMode = "mode بیکاری",
        //سرعت حرکت متن بیکاری
        lIdleTextSpeed = "سرعت حرکت متن بیکاری",
        //نوع نمایش متن بیکاری
        lIdleTextDisplayType = "نوع نمایش متن بیکاری",
        //نوع ارسال وزن به کامپیوتر
        lWeightDataToPC = "نوع ارسال وزن به کامپیوتر",
        //نوع pos بانکی
        lBankPOS = "نوع pos بانکی",
        //شماره ترازو
        lScaleNo = "شماره ترازو",
        //شماره غرفه
        lBoothNo = "شماره غرفه",
        //متن اول لیبل
        lFirstMessage = "متن اول لیبل",
        //متن آخر لیبل
        lLastMessage = "متن آخر لیبل",
        //اعمال پرینت بارکد
        lBarcodeDigitsPrint = "اعمال پرینت بارکد",
        lLabelDigitFaEn = "LabelDigitFaEn",
        lLabelExitMode = "LabelExitMode",
        lResetLabelNumberMode = "ResetLabelNumberMode",
        //کد حافظه کالا
        lKalaCodeOfMemory = "کد حافظه کالا",
        //شماره گروه کالا
        lKalaGroup = "شماره گروه کالا",
        //نام گروه کالا
        lKalaGroupName = "نام گروه کالا",
        //شماره گروه تخفیف 
        lDiscountGroup = "شماره گروه تخفیف",
        //درصد تخفیف
        lDiscountPercent = "درصد تخفیف",
        //نام گروه تخفیف
        lDiscountGroupName = "نام گروه تخفیف",
        //اعمال تخفیف
        lEmalTakhfif = "اعمال تخفیف",
        //شرح کالا
        lKalaSharh = "شرح کالا",
        //تاریخ تولید
        lKalaTarikhTolid = "تاریخ تولید",
        //تاریخ انقضا
        lKalaTarikhEngheza = "تاریخ انقضا",
        lQty = "Qty",
        lPlaneAddress = "PlaneAddress",
        lBlockAddress = "BlockAddress",
        lPageAddress = "PageAddress",
        lColumnAddress = "ColumnAddress",
        lData = "داده",
        lShopIcon = "عکس فروشگاه",
        lShowShopIcon = "فعال بودن عکس فروشگاه",
        lKalaIcon = "عکس کالا";
    //پایان پارامترهای ترازو
    //پایان داده های زمانی
    //پایان امکانات

    //پایان زمان و تاریخ

    /*
شروع پاسخ های سریال پورت
*/
    public const byte
    BusyAck = 85,
    GeneralAcknowledge = 0xaa, // Acknowledge-signal from any device to PC unless other ACK value is described

    /*
    پایان پاسخ های سریال پورت
   شروع ثابت داخلی
*/


    DelayTime = 60,
    SingleTry = 1,
    SubDelay = 1,
    SafeTime = 10,
    WritingDelay = 10,
    OverDelay = 10,

    //پایان ثابت داخلی

    Mod11000 = 1,
        Mod14000 = 2,
        Mod15000 = 3,
        Mod13000 = 4,
        ModECR = 5;


        /*Variables*/
        public static bool isLocalFormOpen { get; set; }
        /// <summary>
        /// Null until a caller assigns it; nothing in this class checks the port name.
        /// </summary>
        public static string newCOMPort { get; set; }
        /// <summary>
        /// Starts false, so the connection reads as down until other code sets it.
        /// </summary>
        public static bool newConnectionStatus { get; set; }
        /// <summary>
        /// Like every flag below, this is a plain static auto-property starting false with no
        /// locking, so another thread may see it change between two reads.
        /// </summary>
        public static bool wrongAck { get; set; }
        /// <summary>
        /// Distinct from the BusyAck constant because C# names are case-sensitive: busyAck is a
        /// writable int starting at 0, while BusyAck is the fixed byte 85.
        /// </summary>
        public static int busyAck { get; set; }
        /// <summary>
        /// Starts false; its value persists between calls until some caller resets it.
        /// </summary>
        public static bool waitingAck { get; set; }
        public static bool sBusy { get; set; }
        public static bool sAnswered { get; set; }
        /// <summary>
        /// An int, while currentAckNo and Command.ackNo are bytes. Assigning it to either needs a
        /// cast that, unchecked, keeps only the low eight bits, so 300 becomes 44.
        /// </summary>
        public static int ackNo { get; set; }
        /// <summary>
        /// Null until assigned, so indexing it first throws NullReferenceException. No code here
        /// ties its length to currentAckLen, so whoever sets one must keep the other consistent.
        /// </summary>
        public static byte[] ack { get; set; }
        /// <summary>
        /// Starts at 0; as an int it can hold lengths beyond the 255 limit of the byte length
        /// members in Command.
        /// </summary>
        public static int currentAckLen { get; set; }
        public static byte currentAckNo { get; set; }
        /// <summary>
        /// pcID is an int and scID a byte, so copying pcID into a byte field needs an explicit
        /// cast.
        /// </summary>
        public static int pcID { get; set; }
        public static byte scID { get; set; }

        /// <summary>
        /// Const values, like the byte codes above, are compiled into each assembly that uses them.
        /// Changing one here takes effect elsewhere only after those callers are rebuilt.
        /// </summary>
        public const string PreBar = "MSN";
        /// <summary>
        /// Null until assigned, so indexing commands before it is filled throws
        /// NullReferenceException.
        /// </summary>
        public static Command[] commands { get; set; }

        /// <summary>
        /// A byte, so its range is 0–255 and an unchecked increment past 255 wraps to 0.
        /// </summary>
        public static byte saleNum { get; set; }

        /*ErrorTypes*/
        public const byte
            ErrCom = 1,
            ErrLineBusy = 2,
            ErrOff = 3,
            ErrBad = 4,
            ErrReq = 5,
            ErrScalBusy = 6,
            ErrValid = 7,
            ErrActive = 8,
            ErrSaleInput = 9,
            ErrTimedOut = 10;
    }
}
