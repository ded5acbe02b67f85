using System;


namespace SolriVel
{
    public partial class SolriVel
    {
        #region تنظیمات در دسترس عموم
        /// <summary>
        /// ثبت بارکد برای کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Barcode">بارکد کالا- 13 کاراکتر</param>
        /// <param name="LenBarcode">طول بارکد- اندازه واقعی- 0-13</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaBarcode(Int16 Code, string Barcode, byte LenBarcode)
        {
            // Every command in this file builds the same frame. Byte 0 is the sender code, byte 1
            // the BSD value, byte 2 the total frame length and byte 3 the command code; the
            // command's own fields start at byte 4. When isReadyForSendCommand reports not ready,
            // the method returns false and sends nothing.
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                // The code passed here and the value written to Param[3] must be the same command.
                _InitializForSendCommand(0x49);
                // 20 bytes are the 7 header, code and length bytes plus 13 barcode bytes.
                byte len = 20;
                var Param = new byte[len];

                //Byte[1] => BCC
                byte _a, _b;
                // Code is sent little-endian, with the low byte at index 4 and the high byte at
                // index 5. Code 300 gives _b = 44 and _a = 1. Every method in this file splits a
                // code or year this way. The casts are unchecked, so a negative Code is not
                // rejected and goes out as wrapped byte values.
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                // The result is indexed element by element, and each element goes through
                // Convert.ToByte below.
                var _c = FillConvertBarcodeStringToDigit(Barcode);
                Param[0] = UniqueCodePC;
                Param[2] = 20;
                Param[3] = 0x49;
                Param[4] = _b;  //کد کالای مورد تنظیم
                Param[5] = _a;  //کد کالای مورد تنظیم
                // LenBarcode is sent as given. Nothing here compares it with the number of digits
                // actually copied.
                Param[6] = LenBarcode; // 0-13 طول بارکد

                // A failed conversion is swallowed. Copying stops at that element, the remaining
                // barcode bytes stay zero, and the frame is still checked and sent.
                try
                {
                    for (int i = 0; i < _c.Length; i++)
                    {
                        // Only the first 13 elements are copied, into indices 7-19, which ends at
                        // the last byte of the 20-byte frame. Extra elements are ignored.
                        if (i < 13)
                            Param[i + 7] = Convert.ToByte(_c[i]); //بارکد کالا
                    }

                }
                catch (Exception)
                {
                }

                // BSD reads the filled array, so it must stay the last byte written. A byte set
                // after this line would be sent with a value computed without it.
                Param[1] = BSD(Param, "");

                // Code page 1256 is single-byte, so the array becomes exactly len characters,
                // which is the count passed to sendTOcom. On .NET Core and later,
                // GetEncoding(1256) throws unless CodePagesEncodingProvider has been registered.
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                // The send result goes to TeminatingSendCommand, which runs even when sending
                // failed and decides the value returned.
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم کالای فعال/غیر فعال برای فروش
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Vaziat"> وضعیت فعال بودن-فعال:170-غیرفعال:0</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaVaziat(Int16 Code, byte Vaziat)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x4a);
                byte len = 7;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 7;
                Param[3] = 0x4a;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[6] = Vaziat; //فعال:170-غیرفعال:0
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم فی فروش کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="FiForoosh">فی فروش- حداکثر 8 رقم</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaFiForosh(Int16 Code, Int64 FiForoosh)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x4b);
                // 10 bytes are the 6 header and code bytes plus the 4 price bytes.
                byte len = 10;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                // The price is split into four bytes, least significant first at index 6. For
                // 100000: _h = 0, _j = 1, _k = 134 and _l = 160, since 1*65536 + 134*256 + 160 =
                // 100000. An eight-digit price (at most 99999999) fits in these four bytes.
                Int64 _i = FiForoosh;
                byte _h = (byte)(_i / 16777216);
                _i %= 16777216;
                byte _j = (byte)(_i / 65536);
                _i %= 65536;
                byte _k = (byte)(_i / 256);
                _i %= 256;
                byte _l = (byte)_i;
                Param[0] = UniqueCodePC;
                Param[2] = 10;
                Param[3] = 0x4b;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[6] = _l;  //مقدار فی فروش
                Param[7] = _k;  //مقدار فی فروش
                Param[8] = _j; //مقدار فی فروش
                Param[9] = _h; //مقدار فی فروش
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم گروه کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Gorooh">گروه 0-3</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaGorooh(Int16 Code, byte Gorooh)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x4c);
                byte len = 7;
                var Param = new byte[len];

                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 7;
                Param[3] = 0x4c;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                // The group is not range-checked here, so values outside 0-3 go out unchanged.
                Param[6] = Gorooh; //گروه 0-3
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم تاریخ تولید کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="YearTarikhTolid">سال فعلی تولید کالا</param>
        /// <param name="MonthTarikhTolid">ماه فعلی تولید کالا</param> 
        /// <param name="DayTarikhTolid">روز فعلی تولید کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaTarikhTolid(Int16 Code, Int16 YearTarikhTolid, byte MonthTarikhTolid, byte DayTarikhTolid)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                // Decimal 77 is 0x4D, the same command code written into Param[3].
                _InitializForSendCommand(77);
                byte len = 10;
                var Param = new byte[len];

                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                // The year is split low byte then high byte. The fields run day, month, year low,
                // year high from index 6.
                byte _m2 = (byte)(YearTarikhTolid / 256);
                byte _m3 = (byte)(YearTarikhTolid % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 10;
                Param[3] = 0x4d;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[6] = DayTarikhTolid; //روز فعلی تولید کالا
                Param[7] = MonthTarikhTolid; //ماه فعلی تولید کالا 
                Param[8] = _m3; //سال فعلی تولید کالا
                Param[9] = _m2; //سال فعلی تولید کالا
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم تاریخ انقضاء کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="YearTarikhEngheza">سال فعلی انقضاي کالا</param>
        /// <param name="MonthTarikhEngheza">ماه فعلی انقضاي کالا</param> 
        /// <param name="DayTarikhEngheza">روز فعلی انقضاي کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaTarikhEngheza(Int16 Code, Int16 YearTarikhEngheza, byte MonthTarikhEngheza, byte DayTarikhEngheza)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                // Decimal 78 is 0x4E, matching Param[3].
                _InitializForSendCommand(78);
                byte len = 10;
                var Param = new byte[len];

                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                byte _m2 = (byte)(YearTarikhEngheza / 256);
                byte _m3 = (byte)(YearTarikhEngheza % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 10;
                Param[3] = 0x4e;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[6] = DayTarikhEngheza; //روز فعلی انقضاء کالا
                Param[7] = MonthTarikhEngheza; //ماه فعلی انقضاء کالا
                Param[8] = _m3; //سال فعلی انقضاء کالا
                Param[9] = _m2; //سال فعلی انقضاء کالا
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم گروه تخفیف کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="GoroohTakhfif">گروه تخفیف 0-3</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaGoroohTakhfif(Int16 Code, byte GoroohTakhfif)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x4f);
                byte len = 7;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 7;
                Param[3] = 0x4f;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                // The discount group is not range-checked here either.
                Param[6] = GoroohTakhfif; //گروه تخفیف 0-3
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم متن شرح کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Sharh">متن شرح کالا- حداکثر 31 کاراکتر</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaSharh(Int16 Code, string Sharh)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x50);
                // 36 bytes are the 6 header and code bytes followed by the description bytes at
                // indices 6-35.
                byte len = 36;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                // A null Sharh throws NullReferenceException here, outside the try block. Leading
                // and trailing spaces are removed before the text is converted.
                var _c = Sharh.Trim();
                string _strCodeRecieve = "";
                FillConvertStringToCodeDesimal(_c, ref _strCodeRecieve);
                // The string filled by FillConvertStringToCodeDesimal is read as comma-separated
                // decimal values, one frame byte each from index 6.
                string[] _a2 = _strCodeRecieve.Split(',');
                Param[0] = UniqueCodePC;
                Param[2] = 36;
                Param[3] = 0x50;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا

                // Any exception inside this loop is swallowed, whether from a non-numeric entry, a
                // value outside 0-255 or an index past the end of the frame. Copying stops at that
                // entry, bytes not yet written stay zero, and the frame is still checked and sent.
                try
                {
                    for (int i = 0; i < _a2.Length; i++)
                    {
                        if (i <= 30)
                            Param[i + 6] = Convert.ToByte(_a2[i]);
                    }

                }
                catch (Exception)
                {
                }

                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// ثبت کد عکس برای کالا
        /// </summary>
        /// <param name="KalaCode">کد کالا</param>
        /// <param name="Active">عکس کالا نمایش داده شود</param>
        /// <param name="KalaIcon">تصویر عکس کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaIcon(Int16 KalaCode, bool Active, string KalaIcon)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                // Decimal 81 is 0x51, matching Param[3].
                _InitializForSendCommand(81);
                // The frame is 192 bytes and the image starts at index 7, so at most 185 image
                // bytes (1480 bit characters) fit. This method applies no cap, so a longer string
                // throws IndexOutOfRangeException while the image is copied. A shorter image
                // leaves the rest of the frame zero.
                byte len = 0XC0;
                var Param = new byte[len];
                //Byte[1] => BCC
                string _i = KalaIcon;
                // KalaIcon is a string of '0' and '1' characters, eight per byte, most significant
                // bit first. For example, "0000000111111111" yields the bytes 1 and 255.
                // Characters after the last full group of eight are ignored, and any character
                // other than '0' or '1' makes Convert.ToByte throw FormatException. A null
                // KalaIcon throws NullReferenceException here.
                int _l = _i.Length / 8;
                byte[] _k = new byte[_l];

                for (int _m = 0; _m < _l; _m++)
                {
                    // Convert.ToByte with base 2 parses exactly eight characters, so every group
                    // fits in a byte.
                    _k[_m] = Convert.ToByte(_i.Substring(8 * _m, 8), 2);
                }

                byte _a, _b;
                _a = (byte)(KalaCode / 256);
                _b = (byte)(KalaCode % 256); //کد کالا

                Param[0] = UniqueCodePC;
                Param[2] = 0xC0;
                Param[3] = 0x51;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                // Shown is 170 and hidden is 0 here, while _SetShopLogo uses 255 for off.
                Param[6] = (Active == true ? (byte)170 : (byte)0);  //فعال بودن
                for (int n = 0; n < _l; n++)
                    Param[n + 7] = _k[n]; //تصویر عکس کالا

                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }
        #endregion

        #region  "بخش دیزاین پرداخت"
        /// <summary>
        /// دریافت گزارش از حافظه فلش
        /// </summary>
        /// <param name="Qty">تعداد بایت از طرف ترازو در حالت بدون وقفه</param>
        /// <param name="PlaneAddress">آدرس صفحه بندی حافظه0,1</param>
        /// <param name="BlockAddress">آدرس بلوک حافظه</param>
        /// <param name="PageAddress">آدرس صفحه حافظه</param>
        /// <param name="ColumnAddress">آدرس ستون حافظه</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetFlashData(byte Qty, bool PlaneAddress, Int16 BlockAddress, byte PageAddress, int ColumnAddress)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x52);
                // 11 bytes are the 4 header bytes plus Qty, two column bytes, page, two block
                // bytes and plane.
                byte len = 11;
                var Param = new byte[len];

                byte _a, _b, _c;
                _a = (byte)(BlockAddress / 256);
                _b = (byte)(BlockAddress % 256);
                // Only the low 16 bits of ColumnAddress reach the frame, because the unchecked
                // byte casts drop anything above 65535. For 0x1234, Param[5] gets 0x34 and
                // Param[6] gets 0x12.
                _c = (byte)(ColumnAddress / 256);
                var _d = (byte)(ColumnAddress % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 11;
                Param[3] = 0x52;
                Param[4] = Qty;  //تعداد بایت از طرف ترازو 
                Param[5] = _d;  //بخش دوم آدرس ستون- به جای 27 بیت، 16 بیت ارسال شده
                Param[6] = _c;  //آدرس ستون حافظه
                Param[7] = PageAddress; //ادرس صفحه حافظه
                Param[8] = _b; //ادرس بلوک حافظه
                Param[9] = _a; //ادرس بلوک حافظه
                // Plane is sent as 1 or 0, not as the 170/255 pair used by the access flags.
                Param[10] = (byte)(PlaneAddress == true ? 1 : 0);
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم گزارش در حافظه فلش
        /// </summary>
        /// <param name="Qty">تعداد بایت از طرف ترازو در حالت بدون وقفه</param>
        /// <param name="PlaneAddress">آدرس صفحه بندی حافظه0,1</param>
        /// <param name="BlockAddress">آدرس بلوک حافظه</param>
        /// <param name="PageAddress">آدرس صفحه حافظه</param>
        /// <param name="ColumnAddress">آدرس ستون حافظه</param>
        /// <param name="Data">داده ها-حداکثر 128 بایت</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetFlashData(byte Qty, bool PlaneAddress, Int16 BlockAddress, byte PageAddress, int ColumnAddress, string Data)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x53);
                // Convert.ToByte throws OverflowException when Qty + 11 is above 255, so a Qty
                // above 244 fails here and nothing is sent. A Qty of 0 gives an 11-byte frame with
                // no data bytes.
                byte len = Convert.ToByte(Qty + 11);
                var Param = new byte[len];

                byte _a, _b, _c;
                _a = (byte)(BlockAddress / 256);
                _b = (byte)(BlockAddress % 256);
                // This is the same 16-bit column split as in _GetFlashData. Bytes 4-10 use one
                // layout in both commands, and _SetFlashData appends its data bytes from index 11.
                _c = (byte)(ColumnAddress / 256);
                var _d = (byte)(ColumnAddress % 256);
                Param[0] = UniqueCodePC;
                // The length byte repeats len and must stay equal to it. Both come from the same
                // sum, so change them together.
                Param[2] = Convert.ToByte(Qty + 11);
                Param[3] = 0x53;
                Param[4] = Qty;  //تعداد بایت از طرف ترازو 
                Param[5] = _d;  //بخش دوم آدرس ستون- به جای 27 بیت، 16 بیت ارسال شده
                Param[6] = _c;  //آدرس ستون حافظه
                Param[7] = PageAddress; //ادرس صفحه حافظه
                Param[8] = _b; //ادرس بلوک حافظه
                Param[9] = _a; //ادرس بلوک حافظه
                Param[10] = (byte)(PlaneAddress == true ? 1 : 0);
                // Data is read as a comma-separated list of decimal byte values, for example
                // "12,0,255". It must hold at least Qty entries; entries after the first Qty are
                // ignored.
                string[] _k = Data.Split(',');

                // Nothing here is caught. A missing entry throws IndexOutOfRangeException, a
                // non-numeric one throws FormatException and a value outside 0-255 throws
                // OverflowException. In each case the frame is not sent.
                for (int _m = 0; _m < Qty; _m++)
                    Param[_m + 11] = Convert.ToByte(_k[_m]);

                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }


        /// <summary>
        /// دریافت فعال/غیر فعال بودن کد های کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetActiveKaleCodes(Int16 Code)
        {
            // For this and the other query commands, the returned bool only reports whether the
            // request was sent. The requested value is not returned by the method.
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x54);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x54;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// نمایش لوگوی فروشگاه روی صفحه کالا
        /// </summary>
        /// <param name="Active">فعال بودن نمایش لوگو</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _ShowShopLogo(bool Active)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x55);
                byte len = 5;
                var Param = new byte[len];
                //Byte[1] => BCC
                Param[0] = UniqueCodePC;
                Param[2] = 5;
                Param[3] = 0x55;
                // Logo display is sent as 1 or 0 here, unlike the 170/255 pair that _SetShopLogo
                // uses for the same flag.
                Param[4] = (byte)(Active == true ? 1 : 0); //فعال بودن نمایش لوگو
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// ثبت لوگوی فروشگاه
        /// </summary>
        /// <param name="Active">فعال بودن نمایش لوگو</param>
        /// <param name="ShopLogo">تصویر لوگو</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetShopLogo(bool Active, string ShopLogo)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x56);
                // 190 bytes with the logo starting at index 5 leave room for exactly 185 bytes, so
                // both loops stop at index 184.
                byte len = 0XBE;
                var Param = new byte[len];
                //Byte[1] => BCC
                string _i = ShopLogo;
                // This is the same bit-string format as KalaIcon. Input beyond 185 bytes (1480
                // characters) is skipped without being parsed, so it is dropped rather than
                // rejected.
                int _l = _i.Length / 8;
                byte[] _k = new byte[_l];

                for (int _m = 0; _m < _l; _m++)
                {
                    if (_m <= 184)
                        _k[_m] = Convert.ToByte(_i.Substring(8 * _m, 8), 2);
                }
                Param[0] = UniqueCodePC;
                Param[2] = 0xBE;
                Param[3] = 0x56;
                // Off is 255 here, not 0.
                Param[4] = (Active == true ? (byte)170 : (byte)255); //فعال بودن نمایش لوگو

                for (int n = 0; n < _l; n++)
                {
                    if (n <= 184)
                        Param[n + 5] = _k[n]; //تصویر لوگو
                }

                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم دسترسی صفحه کلید عددی
        /// </summary>
        /// <param name="Active">فعال بودن صفحه کلید عددی</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKeyboardDigitsAccess(bool Active)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x57);
                byte len = 5;
                var Param = new byte[len];

                //Byte[1] => BCC
                Param[0] = UniqueCodePC;
                Param[2] = 5;
                Param[3] = 0x57;
                // 170 enables and 255 disables. _SetKalaDatabaseAccess, _SetSettingsAccess and
                // _SetManagerLock use the same pair.
                Param[4] = (byte)(Active == true ? 170 : 255); //فعال بودن صفحه کلید عددی
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم دسترسی به اطلاعات کالا در داخل ترازو
        /// </summary>
        /// <param name="Active">فعال بودن عملکرد مربوطه</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaDatabaseAccess(bool Active)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x58);
                byte len = 5;
                var Param = new byte[len];
                //Byte[1] => BCC
                Param[0] = UniqueCodePC;
                Param[2] = 5;
                Param[3] = 0x58;
                Param[4] = (byte)(Active == true ? 170 : 255); //فعال بودن عملکرد مربوطه
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم دسترسی تنظیمات ترازو
        /// </summary>
        /// <param name="Active">فعال بودن عملکرد مربوطه</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetSettingsAccess(bool Active)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0x59);
                byte len = 5;
                var Param = new byte[len];

                //Byte[1] => BCC
                Param[0] = UniqueCodePC;
                Param[2] = 5;
                Param[3] = 0x59;
                Param[4] = (byte)(Active == true ? 170 : 255); //فعال بودن عملکرد مربوطه
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت تاریخ تولید خودکار
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetProductionDate()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X5A);
                // A 4-byte frame carries only the header and no fields.
                byte len = 4;
                var Param = new byte[len];

                // The first byte here is UniqueCodeServer, where the other commands in this file
                // use UniqueCodePC. _SetProductionDate does the same, while the guarantee-date
                // pair uses UniqueCodePC.
                Param[0] = UniqueCodeServer;
                Param[2] = 4;
                Param[3] = 0x5A;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم تاریخ تولید خودکار
        /// </summary>
        /// <param name="CurrentYear">سال فعلی</param>
        /// <param name="CurrentMonth">ماه فعلی</param>
        /// <param name="CurrentDay">روز فعلی</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetProductionDate(ushort CurrentYear, byte CurrentMonth, byte CurrentDay)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X5B);
                byte len = 8;
                var Param = new byte[len];

                // A ushort divided by 256 is at most 255, so these Convert.ToByte calls never
                // overflow. The fields run day, month, year low, year high from index 4.
                byte _a = Convert.ToByte(CurrentYear / 256), _b = Convert.ToByte(CurrentYear % 256);
                Param[0] = UniqueCodeServer;
                Param[2] = 8;
                Param[3] = 0x5B;
                Param[4] = CurrentDay;
                Param[5] = CurrentMonth;
                Param[6] = _b;
                Param[7] = _a;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت تاریخ انقضاء خودکار
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetGuaranteeDate()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X5C);
                byte len = 4;
                var Param = new byte[len];

                Param[0] = UniqueCodePC;
                Param[2] = 4;
                Param[3] = 0x5C;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم تاریخ انقضاء خودکار
        /// </summary>
        /// <param name="CurrentYear">سال فعلی</param>
        /// <param name="CurrentMonth">ماه فعلی</param>
        /// <param name="CurrentDay">روز فعلی</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetGuaranteeDate(ushort CurrentYear, byte CurrentMonth, byte CurrentDay)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X5D);
                byte len = 8;
                var Param = new byte[len];

                // The same split and field order as _SetProductionDate apply, and these
                // conversions cannot overflow either.
                byte _a = Convert.ToByte(CurrentYear / 256), _b = Convert.ToByte(CurrentYear % 256);
                Param[0] = UniqueCodePC;
                Param[2] = 8;
                Param[3] = 0x5D;
                Param[4] = CurrentDay;
                Param[5] = CurrentMonth;
                Param[6] = _b;
                Param[7] = _a;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// حالت ارسال جزئیات فاکتور به کامپیوتر
        /// </summary>
        /// <param name="ItemQty">تعداد آیتم های ارسالی در یک فاکتور</param>
        /// <param name="Active">فعال بودن عملکرد مربوطه</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SendFactorItems(byte ItemQty, bool Active)
        {
            var _returnValue = false;
            // This command is gated by isReadyForSendCommand2 rather than isReadyForSendCommand.
            if (isReadyForSendCommand2())
            {
                // Decimal 100 is 0x64, matching Param[3].
                _InitializForSendCommand(100);
                byte len = 6;
                var Param = new byte[len];

                //Byte[1] => BCC
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x64;
                Param[4] = ItemQty;
                // Active sends 170 and inactive sends 0. ItemQty goes out unchanged.
                Param[5] = (byte)(Active == true ? 170 : 0); //فعال غیر فعال
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// صفر کردن شماره فاکتور
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _ResetFactorNumber()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X63);
                byte len = 4;
                var Param = new byte[len];

                Param[0] = UniqueCodePC;
                Param[2] = 4;
                Param[3] = 0x63;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت دسترسی کل
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetUserAccess()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X65);
                byte len = 4;
                var Param = new byte[len];

                Param[0] = UniqueCodePC;
                Param[2] = 4;
                Param[3] = 0x65;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت حافظه کالا
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaMemoryCapacity()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X66);
                byte len = 4;
                var Param = new byte[len];

                Param[0] = UniqueCodePC;
                Param[2] = 4;
                Param[3] = 0x66;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت آخرین فی تمام شده کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaFiTamamShode(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X67);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x67;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت حداقل مقدار موجودی برای کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaMinimumStockAmount(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X68);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x68;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت موجودی کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaMojoodi(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X69);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x69;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت جمع فروش ریالی کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaForooshKolRiali(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X6A);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x6A;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت جمع فروش وزنی کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaForooshKolVazni(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X6B);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x6B;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }


        /// <summary>
        /// دریافت آخرین فاکتور فروش ریالی کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaForooshKolRialiLast(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X6C);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x6C;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت آخرین فاکتور فروش وزنی کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaForooshKolVazniLast(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X6D);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x6D;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت حداقل مقدار خرید برای تخفیف کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaMinPurchaseForDiscount(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X6E);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x6E;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت گروه مالیات کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaGoroohMaliat(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X6F);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x6F;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت جمع تخفیف های پرداخت شده برای کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaTakhfifKol(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X70);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x70;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت جمع مالیات های پرداخت شده برای کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaMaliatKol(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X71);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x71;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت آخرین تخفیف گرفته شده از فاکتور ترازو
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaTakhfifKolLast(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X72);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x72;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت آخرین مالیات گرفته شده از فاکتور ترازو
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetKalaMaliatKolLast(Int16 Code)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X73);
                byte len = 6;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 6;
                Param[3] = 0x73;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم حداقل مقدار موجودی برای کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Data">مقدار حداقل موجودی</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaMinimumStockAmount(Int16 Code, Int64 Data)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X75);
                byte len = 10;
                var Param = new byte[len];
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا

                // This uses the same four-byte split as the sale price. Values of 4294967296 or
                // more lose their high bits through the unchecked byte cast of _h, and no error is
                // raised.
                Int64 _i = Data;
                byte _h = (byte)(_i / 16777216);
                _i %= 16777216;
                byte _j = (byte)(_i / 65536);
                _i %= 65536;
                byte _k = (byte)(_i / 256);
                _i %= 256;
                byte _l = (byte)_i;

                Param[0] = UniqueCodePC;
                Param[2] = 10;
                Param[3] = 0x75;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[6] = _l;  //مقدار حداقل مانده
                Param[7] = _k;  //مقدار حداقل مانده
                Param[8] = _j;  //مقدار حداقل مانده
                Param[9] = _h;  //مقدار حداقل مانده

                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم حداقل مقدار خرید برای تخفیف کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Data">حداقل مقدار خرید</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaMinPurchaseForDiscount(Int16 Code, Int64 Data)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X7B);
                byte len = 10;
                var Param = new byte[len];
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا

                // This uses the same four-byte split. For example, 300 gives _l = 44, _k = 1, _j =
                // 0 and _h = 0.
                Int64 _i = Data;
                byte _h = (byte)(_i / 16777216);
                _i %= 16777216;
                byte _j = (byte)(_i / 65536);
                _i %= 65536;
                byte _k = (byte)(_i / 256);
                _i %= 256;
                byte _l = (byte)_i;

                Param[0] = UniqueCodePC;
                Param[2] = 10;
                Param[3] = 0x7B;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                Param[6] = _l;  //مقدار حداقل پرداخت
                Param[7] = _k;  //مقدار حداقل پرداخت
                Param[8] = _j;  //مقدار حداقل پرداخت
                Param[9] = _h;  //مقدار حداقل پرداخت

                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }


        /// <summary>
        /// تنظیم گروه مالیات کالا
        /// </summary>
        /// <param name="Code">کد کالا</param>
        /// <param name="Data">گروه مالیات</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetKalaGoroohMaliat(Int16 Code, byte Data)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X7C);
                byte len = 7;
                var Param = new byte[len];
                //Byte[1] => BCC
                byte _a, _b;
                _a = (byte)(Code / 256);
                _b = (byte)(Code % 256); //کد کالا
                Param[0] = UniqueCodePC;
                Param[2] = 7;
                Param[3] = 0x7C;
                Param[4] = _b; //کد کالا
                Param[5] = _a; //کد کالا
                // The tax group byte goes out unchanged, with no range applied here.
                Param[6] = Data;
                Param[1] = BSD(Param, "");
                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);
            }
            return _returnValue;
        }
        #endregion

        #region تنظیمات در دسترس مدیریت
        /// <summary>
        /// دریافت قفل مدیریت
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetManagerLock()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X81);
                byte len = 4;
                var Param = new byte[len];

                Param[0] = UniqueCodePC;
                Param[2] = 4;
                Param[3] = 0x81;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// تنظیم قفل مدیریت
        /// </summary>
        /// <param name="Active">قفل مدیریتی فعال باشد</param>
        /// <returns>نتیجه ارسال</returns>
        public bool _SetManagerLock(bool Active)
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X82);
                byte len = 5;
                var Param = new byte[len];
                //Byte[1] => BCC
                Param[0] = UniqueCodePC;
                Param[2] = 5;
                Param[3] = 0x82;
                Param[4] = (byte)(Active == true ? 170 : 255); //فعال بودن قفل مدیریت
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }

        /// <summary>
        /// دریافت آخرین شماره فاکتور ترازو
        /// </summary>
        /// <returns>نتیجه ارسال</returns>
        public bool _GetLastFactorNumber()
        {
            var _returnValue = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(0X8F);
                byte len = 4;
                var Param = new byte[len];

                Param[0] = UniqueCodePC;
                Param[2] = 4;
                Param[3] = 0x8F;
                Param[1] = BSD(Param, "");

                var _ActiveCodes = System.Text.Encoding.GetEncoding(1256).GetChars(Param);
                _returnValue = sendTOcom(len, _ActiveCodes);
                _returnValue = TeminatingSendCommand(_returnValue);

            }
            return _returnValue;
        }
        #endregion
    }
}
