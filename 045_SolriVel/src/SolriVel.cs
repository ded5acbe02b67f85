/*
 * Builds fixed-layout command frames for a scale device and sends them: writing model, year and
 * computer serial, programming a direct-memory product entry, reading and setting the inspector
 * code, and simulating a key press, plus text helpers that map names to device character indices.
 * Each sending method branches on NewVersion. The new frame puts UniqueCodePC in byte 0, the frame
 * length in byte 2, the command in byte 3 and a BSD checksum in byte 1. The old frame starts with
 * a four-byte header and its CRC, then carries groups of four data bytes, each closed by a CRC. On
 * the sending path, the bytes are turned into chars with code page 1256 and passed to sendTOcom,
 * and that result is handed to TeminatingSendCommand, whose value is returned.
 * ConvertShopDir2Index leaves its result in the shared KeyArray, which the memory writer reads
 * right after calling it.
 */
using System;
using System.Text;
using System.Data;

namespace SolriVel
{
    public partial class SolriVel
    {
        #region [ برنامه ریزی سال و نسخه و سریال کامپیوتری ][WriteScaleInfo]
        /// <summary>
        /// برنامه ریزی سال، نوع و سریال کامپیوتری
        /// </summary>
        /// <param name="model">نوع <remarks>0-15</remarks></param>
        /// <param name="version">سال</param>
        /// <param name="serialNumber">سریال کامپیوتری <remarks>10رقمی</remarks></param>
        /// <returns></returns>
        [System.ComponentModel.Browsable(false)]
        public bool WriteScaleInfo(byte model, byte version, string serialNumber)
        {
            // Stays false when a new-format precondition fails; that path returns without
            // recording an error comment.
            bool flag = false;
            // TrueSerial normalises the input, and only its result is checked for ten characters
            // and split into digits below.
            string trueSerialNumber = TrueSerial(serialNumber);
            byte[] buf;
            byte ToSendLength;
            if (NewVersion)
            {
                // The new format sends nothing and reports false unless the normalised serial has
                // exactly ten characters.
                if (trueSerialNumber.Length == 10)
                {
                    if (isReadyForSendCommand())
                    {
                        _InitializForSendCommand(16);
                        ToSendLength = 14;
                        buf = new byte[14];
                        buf[0] = UniqueCodePC;
                        // Byte 2 carries the total frame length, 14: four header bytes plus one
                        // index per serial character.
                        buf[2] = 14;
                        buf[3] = 0x10;
                        // Each serial character becomes one byte through Serial2Index, in order
                        // from buf[4] to buf[13]; model and version are not placed in this frame.
                        buf[4] = Serial2Index(trueSerialNumber.Substring(0, 1));
                        buf[5] = Serial2Index(trueSerialNumber.Substring(1, 1));
                        buf[6] = Serial2Index(trueSerialNumber.Substring(2, 1));
                        buf[7] = Serial2Index(trueSerialNumber.Substring(3, 1));
                        buf[8] = Serial2Index(trueSerialNumber.Substring(4, 1));
                        buf[9] = Serial2Index(trueSerialNumber.Substring(5, 1));
                        buf[10] = Serial2Index(trueSerialNumber.Substring(6, 1));
                        buf[11] = Serial2Index(trueSerialNumber.Substring(7, 1));
                        buf[12] = Serial2Index(trueSerialNumber.Substring(8, 1));
                        buf[13] = Serial2Index(trueSerialNumber.Substring(9, 1));
                        // The checksum is filled in last, after every other byte is final; buf[1]
                        // is still zero when BSD reads the buffer.
                        buf[1] = BSD(buf, "");
                        // Code page 1256 is single-byte, so the char array has one entry per
                        // buffer byte and ToSendLength still matches it.
                        char[] bb = Encoding.GetEncoding(1256).GetChars(buf);
                        flag = sendTOcom(ToSendLength, bb);
                        // The termination step receives the send result, and its value becomes the
                        // method's result.
                        flag = TeminatingSendCommand(flag);
                    }
                }
            }
            else
            {
                buf = new byte[20];
                // The old format refuses the write unless protectState is set, recording error 41
                // under this method's name.
                if (!protectState)
                {
                    SetErrComment("WriteScaleInfo", 41);
                    return flag;
                }
                if (trueSerialNumber.Length == 10)
                {
                    byte Command;
                    // Readiness here uses isReadyForSendRDM; a device that is not ready returns
                    // false without an error comment.
                    if (isReadyForSendRDM())
                        InitializForSendCommand(17);
                    else
                        return flag;
                    Command = 17;
                    ToSendLength = 20;
                    buf[0] = 0;
                    buf[1] = 0;
                    buf[2] = Command;
                    // The declared length comes from the commands table entry for command 17, not
                    // from ToSendLength.
                    buf[3] = commands[Command].commandLen;
                    // Each CRC covers the four bytes before it, so the frame is four groups of
                    // four bytes plus a check byte after the header.
                    buf[4] = CRC(buf[0], buf[1], buf[2], buf[3]);
                    // Model goes into the high nibble and version into the low nibble: model 3 and
                    // version 5 give 3*16+5 = 53 (0x35), so both must stay within 0-15 to keep
                    // their nibbles apart.
                    buf[5] = (byte)((byte)((model * 16)) + version);
                    buf[6] = Serial2Index(trueSerialNumber.Substring(0, 1));
                    buf[7] = Serial2Index(trueSerialNumber.Substring(1, 1));
                    buf[8] = Serial2Index(trueSerialNumber.Substring(2, 1));
                    buf[9] = CRC(buf[5], buf[6], buf[7], buf[8]);
                    buf[10] = Serial2Index(trueSerialNumber.Substring(3, 1));
                    buf[11] = Serial2Index(trueSerialNumber.Substring(4, 1));
                    buf[12] = Serial2Index(trueSerialNumber.Substring(5, 1));
                    buf[13] = Serial2Index(trueSerialNumber.Substring(6, 1));
                    buf[14] = CRC(buf[10], buf[11], buf[12], buf[13]);
                    buf[15] = Serial2Index(trueSerialNumber.Substring(7, 1));
                    buf[16] = Serial2Index(trueSerialNumber.Substring(8, 1));
                    buf[17] = Serial2Index(trueSerialNumber.Substring(9, 1));
                    // The last group holds only three serial digits, so its fourth byte is zero
                    // before the CRC.
                    buf[18] = 0;
                    buf[19] = CRC(buf[15], buf[16], buf[17], buf[18]);
                    char[] bb = Encoding.GetEncoding(1256).GetChars(buf);
                    flag = sendTOcom(ToSendLength, bb);
                    flag = TeminatingSendCommand(flag);
                }
                else
                {
                    // Error 5 is recorded when the normalised serial is not exactly ten characters
                    // long.
                    SetErrComment("WriteScaleInfo", 5);
                }
            }
            return flag;
        }

        #endregion [ برنامه ریزی سال و نسخه و سریال کامپیوتری ]

        #region [ برنامه ریزی حافظه مستقیم جدید ][WriteDirectMemory]

        /// <summary>
        /// تنظیم کالا در حافظه وزین مستقیم
        /// </summary>
        /// <param name="memoryNumber">کد حافظه، حداکثر 1016</param>
        /// <param name="memoryType">نوع مشخصه کالا <remarks> 0-extrafood or weight, 1-number,2-cup</remarks></param>
        /// <param name="memoryName">نام کالا</param>
        /// <param name="unitPrice">قیمت واحد</param>
        /// <param name="gPrice">قیمت گرمی</param>
        /// <param name="gWeight">وزن سالیانه</param>
        /// <param name="gChange">ثابت بودن قیمت گرمی</param>
        /// <param name="barcode">بارکد کالا</param>
        /// <returns></returns>
        public bool WriteDirectMemory(ushort memoryNumber, byte memoryType, string memoryName, uint unitPrice, uint gPrice, uint gWeight, bool gChange, string barcode)
        {
            bool flag = false;
            if (NewVersion)
            {
                if (isReadyForSendCommand())
                {
                    _InitializForSendCommand(70);
                    // The name is trimmed and cut to 15 characters because the frame has room for
                    // exactly 15 name bytes.
                    memoryName = memoryName.Trim();

                    if (memoryName.Length > 15) memoryName = memoryName.Substring(0, 15);
                    // A barcode of "-1" is treated like a blank one and becomes twelve zeros.
                    if (barcode == "-1") barcode = "000000000000";
                    // A shorter barcode is left-padded with zeros to twelve digits, e.g. "123"
                    // becomes "000000000123"; a longer one contributes only its first twelve
                    // characters when split below.
                    if (barcode.Trim().Length == 0) barcode = "000000000000";
                    else if (barcode.Length < 12)
                    {
                        while (barcode.Length < 12) barcode = ("0" + barcode).Trim();

                    }
                    #region New Version [NEW_1395]
                    byte ToSendLength;
                    ToSendLength = 39;
                    byte[] buf = new byte[39];
                    buf[0] = UniqueCodePC;
                    buf[2] = 39;
                    buf[3] = 70;
                    // The memory number is split big-endian into two bytes: 1000 gives 3 and 232
                    // (3*256+232); the division is already integer, so Math.Floor does not change
                    // it.
                    buf[4] = (byte)(Math.Floor((double)(memoryNumber / 256)));
                    buf[5] = (byte)(memoryNumber % 256);
                    // The product type is sent as an offset from 0xAA, so type 2 becomes 0xAC.
                    buf[6] = (byte)(0xAA + memoryType);
                    // Fills the shared KeyArray with the mapped name; only its first 15 entries
                    // are copied into the frame.
                    ConvertShopDir2Index(memoryName, false);
                    buf[7] = KeyArray[0];
                    buf[8] = KeyArray[1];
                    buf[9] = KeyArray[2];
                    buf[10] = KeyArray[3];
                    buf[11] = KeyArray[4];
                    buf[12] = KeyArray[5];
                    buf[13] = KeyArray[6];
                    buf[14] = KeyArray[7];
                    buf[15] = KeyArray[8];
                    buf[16] = KeyArray[9];
                    buf[17] = KeyArray[10];
                    buf[18] = KeyArray[11];
                    buf[19] = KeyArray[12];
                    buf[20] = KeyArray[13];
                    buf[21] = KeyArray[14];

                    // Unit price occupies three big-endian bytes, covering values up to
                    // 16,777,215: 70000 gives 273 remainder 112, then 273 splits into 1 and 17, so
                    // buf[22..24] are 1, 17, 112.
                    double VVV = Math.Floor((double)(unitPrice / 256));
                    buf[22] = (byte)Math.Floor((double)(VVV / 256));
                    buf[23] = (byte)(VVV % 256);
                    buf[24] = (byte)(unitPrice % 256);

                    // Gram price is written as four big-endian bytes, from the low byte upward, by
                    // repeated division by 256.
                    buf[28] = (byte)(gPrice % 256);
                    VVV = Math.Floor((double)(gPrice / 256));
                    buf[27] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[26] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[25] = (byte)(VVV % 256);

                    // Weight uses the same four-byte big-endian layout in buf[29..32].
                    buf[32] = (byte)(gWeight % 256);
                    VVV = Math.Floor((double)(gWeight / 256));
                    buf[31] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[30] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[29] = (byte)(VVV % 256);

                    // Each pair of barcode digits is parsed as a decimal from 0 to 99 and packed
                    // into two BCD nibbles, so "12" is sent as 0x12; a pair that is not digits
                    // makes byte.Parse throw.
                    buf[33] = ConvertHexToDecimal(byte.Parse(barcode.Substring(0, 2)));
                    buf[34] = ConvertHexToDecimal(byte.Parse(barcode.Substring(2, 2)));
                    buf[35] = ConvertHexToDecimal(byte.Parse(barcode.Substring(4, 2)));
                    buf[36] = ConvertHexToDecimal(byte.Parse(barcode.Substring(6, 2)));
                    buf[37] = ConvertHexToDecimal(byte.Parse(barcode.Substring(8, 2)));
                    // An all-zero barcode is sent with 0xFF in its last byte instead of 0x00.
                    if (barcode == "000000000000")
                        buf[38] = 0xFF;
                    else
                        buf[38] = ConvertHexToDecimal(byte.Parse(barcode.Substring(10, 2)));
                    // The checksum is computed last, once all 38 other bytes are in place.
                    buf[1] = BSD(buf, "");
                    char[] bb = Encoding.GetEncoding(1256).GetChars(buf);
                    flag = sendTOcom(ToSendLength, bb);
                    flag = TeminatingSendCommand(flag);
                    #endregion [ New Version ]
                }
            }
            else
            {
                #region [Old version:may be 1388 or 1391]
                // The old frame is built in a 50-byte buffer, but only the first 45 bytes are sent
                // without a barcode and all 50 with one.
                byte[] buf = new byte[50];
                byte Command;
                byte ToSendLength;
                bool withBarcode = true;

                // In this format a barcode of "-1" or a blank barcode turns off the barcode
                // groups; a shorter barcode is zero-padded to twelve digits, as on the new path.
                if (barcode == "-1") { barcode = ""; withBarcode = false; }
                if (barcode.Trim().Length == 0) { withBarcode = false; barcode = "000000000000"; }
                else if (barcode.Length < 12) { while (barcode.Length < 12) barcode = ("0" + barcode).Trim(); }
                // The old format rejects memory numbers above 1015 and unit prices above 99999
                // with error 5, before any readiness check.
                if (memoryNumber > 1015 || unitPrice > 99999)
                {
                    SetErrComment("WriteDirectMemory", 5);
                    return flag;
                }
                if (gPrice <= uint.MaxValue && gWeight <= uint.MaxValue)
                {
                    // Old-format frames carry a zero gram price and zero weight whatever the
                    // caller passes; gChange is set true but is not written into the frame.
                    gPrice = 0;
                    gWeight = 0;
                    gChange = true;


                    Command = 0x15;
                    // Readiness is checked only after the range check; a device that is not ready
                    // returns false with no error comment.
                    if (isReadyForSendCommand())
                        InitializForSendCommand(Command);
                    else
                        return flag;
                    memoryName = memoryName.Trim();

                    if (memoryName.Length > 15) memoryName = memoryName.Substring(0, 15);

                    buf[0] = 0;
                    buf[1] = 0;
                    buf[2] = Command;
                    // The length byte tells the two frame sizes apart: 35 with a barcode, 29
                    // without.
                    if (withBarcode) buf[3] = 35; else buf[3] = 29;
                    buf[4] = CRC(buf[0], buf[1], buf[2], buf[3]);
                    buf[5] = (byte)Math.Floor((double)(memoryNumber / 256));
                    buf[6] = (byte)(memoryNumber % 256);

                    //Kala Name
                    if (memoryName.Length > 0 || memoryName.Length == 0)
                    {
                        buf[7] = 0xAA;
                        buf[7] = (byte)(buf[7] + memoryType);
                        ConvertShopDir2Index(memoryName, false);
                        int zk = 0;
                        //index = 8 - 26
                        for (int i = 8; i <= 26; i++)
                        {
                            // Positions 8 to 26 hold 15 name bytes; each position where i+1 is a
                            // multiple of five (9, 14, 19, 24) gets the CRC of the four bytes
                            // before it instead, so buf[9] covers the memory number, the type and
                            // the first name byte.
                            if ((i + 1) % 5 != 0)
                            {
                                buf[i] = KeyArray[zk];
                                zk++;
                            }
                            else
                            {
                                buf[i] = CRC(buf[i - 4], buf[i - 3], buf[i - 2], buf[i - 1]);
                            }
                        }
                    }
                    else
                    {
                        buf[7] = 0x00;
                        //index = 8 - 26
                        for (int i = 8; i <= 26; i++)
                        {
                            if (i % 5 != 0)
                            {
                                buf[i] = 0x2C;
                            }
                            else
                            {
                                buf[i] = CRC(buf[i - 4], buf[i - 3], buf[i - 2], buf[i - 1]);
                            }
                        }
                    }
                    //Unit Price
                    double VVV = Math.Floor((double)(unitPrice / 256));
                    // The upper two unit-price bytes complete the group after the name, so the CRC
                    // in buf[29] covers two name bytes and these two price bytes.
                    buf[27] = (byte)Math.Floor((double)(VVV / 256));
                    buf[28] = (byte)(VVV % 256);
                    buf[29] = CRC(buf[25], buf[26], buf[27], buf[28]);
                    // The low price byte starts the next group; buf[31] is zeroed here and later
                    // overwritten by the gram price's top byte.
                    buf[30] = (byte)(unitPrice % 256);
                    buf[31] = (byte)(0);
                    buf[42] = (byte)(0);
                    buf[43] = (byte)(0);
                    //Weghit Price
                    buf[35] = (byte)(gPrice % 256);
                    // The gram price's four bytes straddle a check byte: buf[31..33] hold the
                    // upper three bytes and buf[35] the low byte, with the CRC in buf[34] between
                    // them.
                    VVV = Math.Floor((double)(gPrice / 256));
                    buf[33] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[32] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[31] = (byte)(VVV % 256);
                    //Weghit 
                    buf[40] = (byte)(gWeight % 256);
                    // Weight follows the same split: buf[36..38] hold the upper bytes, buf[39] the
                    // CRC and buf[40] the low byte.
                    VVV = Math.Floor((double)(gWeight / 256));
                    buf[38] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[37] = (byte)(VVV % 256);
                    VVV = Math.Floor((double)(VVV / 256));
                    buf[36] = (byte)(VVV % 256);

                    buf[41] = (byte)(0);
                    buf[42] = (byte)(0);
                    buf[43] = (byte)(0);
                    // Each CRC is computed only after every byte it covers is final, which is why
                    // buf[34] is set after the gram price bytes are written.
                    buf[39] = CRC(buf[35], buf[36], buf[37], buf[38]);
                    buf[44] = CRC(buf[40], (byte)0, (byte)0, (byte)0);
                    buf[34] = CRC(buf[30], buf[31], buf[32], buf[33]);

                    // Without a barcode the frame ends at buf[44], the CRC of the low weight byte
                    // followed by three zeros.
                    ToSendLength = 45;

                    //Barcode 
                    if (withBarcode)
                    {
                        // With a barcode, buf[41..43] take the first three BCD pairs and buf[44]
                        // is recomputed to cover them, replacing the CRC over zeros.
                        buf[41] = ConvertHexToDecimal(byte.Parse(barcode.Substring(0, 2)));
                        buf[42] = ConvertHexToDecimal(byte.Parse(barcode.Substring(2, 2)));
                        buf[43] = ConvertHexToDecimal(byte.Parse(barcode.Substring(4, 2)));
                        buf[44] = CRC(buf[40], buf[41], buf[42], buf[43]);
                        buf[45] = ConvertHexToDecimal(byte.Parse(barcode.Substring(6, 2)));
                        buf[46] = ConvertHexToDecimal(byte.Parse(barcode.Substring(8, 2)));
                        buf[47] = ConvertHexToDecimal(byte.Parse(barcode.Substring(10, 2)));
                        // The second barcode group has only three pairs, so its fourth byte is
                        // zero.
                        buf[48] = (byte)(0);
                        buf[49] = CRC(buf[45], buf[46], buf[47], buf[48]);
                        ToSendLength = 50;
                    }
                    char[] bb = Encoding.GetEncoding(1256).GetChars(buf);
                    flag = sendTOcom(ToSendLength, bb);
                    flag = TeminatingSendCommand(flag);
                }
                else
                {
                    SetErrComment("", 5);
                }
                #endregion [Old version]
            }
            return flag;
        }
        #endregion [ برنامه ریزی حافظه مستقیم جدید ]

        /// <summary>
        /// Packs a decimal value from 0 to 99 into two BCD nibbles: 47 gives 4*16+7 = 71 (0x47);
        /// the barcode writers feed it two-digit pairs.
        /// </summary>
        public byte ConvertHexToDecimal(byte num)
        {
            byte a = (byte)Math.Floor((double)(num / 10));
            a = (byte)(a * 16);
            a = (byte)(a + (num % 10));
            return a;
        }
        /// <summary>
        /// Maps a string to 48 device character indices in the shared KeyArray and pads unused
        /// positions with 0x2C; an empty or blank string yields 48 entries of 0x2C.
        /// </summary>
        private void ConvertShopDir2Index(string MyString, bool AlignToCenter)
        {
            byte[] int48 = new byte[48];
            int i = 0;
            int StrLength = 0;
            for (i = 0; i < 48; i++)
            {
                KeyArray[i] = 0x2C;
                int48[i] = 0x2C;
            }
            MyString = MyString.Trim();
            StrLength = MyString.Length;
            if (StrLength != 0)
            {
                if (AlignToCenter)
                {
                    // Centering pads on the left only, with half the free space: a 10-character
                    // name gets 19 spaces and becomes 29 characters long.
                    if (StrLength < 48)
                    {
                        string NEW_str;
                        NEW_str = new string(' ', (int)(Math.Floor((double)((48 - StrLength) / 2))));
                        MyString = NEW_str + MyString;
                        StrLength = MyString.Length;
                    }
                }
                char[] StrChars;
                StrChars = MyString.ToCharArray();
                // Code page 1256 maps each char to one byte, so the byte count equals StrLength;
                // int48 holds at most 48 of them.
                byte[] bb = Encoding.GetEncoding(1256).GetBytes(StrChars);

                for (int cc = 0; cc < bb.Length; cc++) int48[cc] = bb[cc];

                // FillShopAndDirectKeyToIndex is called on every conversion, before ShopDirTable
                // is read.
                FillShopAndDirectKeyToIndex();
                i = 0;
                for (; i < StrLength; i++)
                {
                    // Each encoded byte is replaced by its entry in ShopDirTable.
                    int48[i] = ShopDirTable[int48[i]];
                }
                // Re-pads the tail after the string; these positions already hold 0x2C from the
                // first loop.
                i = StrLength;
                for (; i < 48; i++)
                {
                    int48[i] = 0x2C;
                }
            }
            i = 0;
            for (; i < 48; i++)
            {
                KeyArray[i] = int48[i];
            }
        }

        #region [خواندن کد بازرس]
        /// <summary>
        /// خواندن کد بازرس <remarks>مواظب باشید قبلا منویی باز کرده باشید</remarks>
        /// </summary>
        /// <returns></returns>
        public bool ReadFactorNumber()
        {
            bool flag = false;
            if (NewVersion)
            {
                if (isReadyForSendCommand())
                {
                    // New format: a bare four-byte frame with command 143 and no payload.
                    _InitializForSendCommand(143);
                    byte ToSendLength = 4;
                    byte[] buf = new byte[ToSendLength];
                    buf[0] = UniqueCodePC;
                    buf[2] = 4;
                    buf[3] = 143;

                    buf[1] = BSD(buf, "");
                    char[] cc = Encoding.GetEncoding(1256).GetChars(buf);
                    flag = sendTOcom(ToSendLength, cc);
                    flag = TeminatingSendCommand(flag);
                }
            }
            else
            {
                if (isReadyForSendCommand())
                {
                    // Old format: only the five-byte header for command 11, with its length byte
                    // from the commands table and a CRC over the first four bytes.
                    InitializForSendCommand(11);
                    byte ToSendLength = 5;
                    byte[] buf = new byte[ToSendLength];
                    byte Commend = 11;
                    buf[0] = 0;
                    buf[1] = 0;
                    buf[2] = Commend;
                    buf[3] = commands[Commend].commandLen;
                    buf[4] = CRC(buf[0], buf[1], buf[2], buf[3]);
                    char[] cc = Encoding.GetEncoding(1256).GetChars(buf);
                    flag = sendTOcom(ToSendLength, cc);
                    flag = TeminatingSendCommand(flag);
                }
            }
            return flag;
        }
        #endregion

        #region [تنظیم کد بازرس]

        /// <summary>
        /// تنظیم کد بازرس
        /// </summary>
        /// <param name="factorNumber"></param>
        /// <returns></returns>
        public bool WriteFactorNumber(ushort factorNumber)
        {
            bool flag = false;
            if (NewVersion)
            {
                if (isReadyForSendCommand())
                {
                    // The new-format frame holds only command 99; factorNumber is not placed in
                    // it.
                    _InitializForSendCommand(99);
                    byte ToSendLength = 4;
                    byte[] buf = new byte[ToSendLength];
                    buf[0] = UniqueCodePC;
                    buf[2] = 4;
                    buf[3] = 99;
                    buf[1] = BSD(buf, "");
                    char[] cc = Encoding.GetEncoding(1256).GetChars(buf);

                    flag = sendTOcom(ToSendLength, cc);
                    flag = TeminatingSendCommand(flag);
                }

            }
            else
            {

                UInt16 val = factorNumber;
                byte[] a = new byte[2];

                // The old format accepts codes from 0 to 1000; larger ones record error 5.
                if (val < 1001)
                {
                    if (isReadyForSendRDM())
                        InitializForSendCommand(10);
                    else
                        return flag;
                    // On a little-endian machine GetBytes puts the low byte first, so sending a[1]
                    // then a[0] gives big-endian order: 1000 becomes 3, 232.
                    a = BitConverter.GetBytes(val);


                    byte ToSendLength = 10;
                    byte[] buf = new byte[ToSendLength];
                    byte Commend = 10;
                    buf[0] = 0;
                    buf[1] = 0;
                    buf[2] = Commend;
                    buf[3] = commands[Commend].commandLen;
                    buf[4] = CRC(buf[0], buf[1], buf[2], buf[3]);
                    buf[5] = a[1];
                    buf[6] = a[0];
                    // Two zero bytes fill out the group before its CRC.
                    buf[7] = 0;
                    buf[8] = 0;
                    buf[9] = CRC(buf[5], buf[6], buf[7], buf[8]);
                    char[] cc = Encoding.GetEncoding(1256).GetChars(buf);
                    flag = sendTOcom(ToSendLength, cc);
                }
                else
                {
                    SetErrComment("WriteFactorNumber", 5);
                }
                // Termination runs for both a sent code and a rejected one, receiving false when
                // the code was rejected.
                flag = TeminatingSendCommand(flag);
            }
            return flag;
        }
        #endregion

        #region [شبیه سازی دکمه های دستگاه]

        /// <summary>
        /// شبیه سازی دکمه های دستگاه
        /// </summary>
        /// <param name="keyCode">کد کلید</param>
        /// <returns></returns>
        public bool SendKeyToScale(byte keyCode)
        {
            bool flag = false;
            if (keyCode >= 0 && keyCode <= 255)
            {
                // Readiness uses the RDM check, and there is no NewVersion branch, so both formats
                // send the same frame.
                if (isReadyForSendRDM())
                    InitializForSendCommand(42);
                else
                    return flag;
                byte ToSendLength = 5;
                byte[] buf = new byte[ToSendLength];
                byte Commend = 0x2A;
                // The frame is the key code, three zeros and a CRC over those four bytes, with no
                // header carrying a command number.
                buf[0] = keyCode;
                buf[1] = 0;
                buf[2] = 0;
                buf[3] = 0;
                buf[4] = CRC(buf[0], buf[1], buf[2], buf[3]);
                char[] cc = Encoding.GetEncoding(1256).GetChars(buf);
                flag = sendTOcom(ToSendLength, cc);
            }
            else
            {
                SetErrComment("SendKeyToScale", 5);
            }
            // Termination is reached on every path except the not-ready return.
            flag = TeminatingSendCommand(flag);
            return flag;

        }
        #endregion

        #region [تصحیح متن حتی با وجود حروف انگلیسی و......]

        /// <summary>
        /// Works on 48 one-character slots that start as spaces; the scan stops at the first slot
        /// holding a space, runs of two or more digit slots have their ends swapped toward the
        /// middle, and all 48 slots are then joined.
        /// </summary>
        private string CorrectString(string Str)
        {
            string[] Words = new string[48];
            string LastWords;
            byte ind = 0;
            byte lw = 0;
            byte cw = 0;
            byte midlw = 0;
            byte half;
            string CZ;
            // Unused slots stay a single space, so the joined result is always 48 characters long.
            for (int i = 0; i < 48; i++)
                Words[i] = " ";
            LastWords = Str;
            ind = 0;
            while (LastWords.Length > 0)
            {
                Words[ind] = LastWords.Substring(0, 1);
                if (LastWords.Length == 1)
                    LastWords = "";
                else
                    LastWords = LastWords.Substring(1);
            }
            CZ = string.Empty;
            ind = 0;
            while (ind < 48)
            {
                CZ = Words[ind].ToString();
                if (CZ == " " || CZ == "" || CZ == null) break;
                // lw marks where a digit run starts; the inner loop advances ind while the slots
                // hold digits, leaving cw at the last digit index it visited.
                if (Words[ind][0] >= '0' && Words[ind][0] <= '9')
                {
                    lw = ind;
                    while (Words[ind][0] >= '0' & Words[ind][0] <= '9' & ind < 47)
                    {
                        cw = ind;
                        ind += 1;

                        CZ = Words[ind];
                        if (CZ == " " || CZ == "" || CZ == null)
                        {
                            break;
                        }
                    }
                    if (cw > lw)
                    {
                        midlw = 0;
                        half = midlw;
                        // half is the last swap offset: n = cw-lw+1 slots give floor(n/2), minus
                        // one when that is even or equal to 1; for n = 2 or 3 half is 0 (one swap
                        // of the ends), and for n = 4 or 5 it is 1, so "1234" becomes "4321".
                        if (Math.Floor((double)(cw - lw + 1) / 2) % 2 == 0 || Math.Floor((double)(cw - lw + 1) / 2) == 1)
                            half = (byte)(Math.Floor((double)(cw - lw + 1) / 2) - 1);
                        else
                            half = (byte)(Math.Floor((double)(cw - lw + 1) / 2));
                        midlw = 0;
                        for (; midlw <= half; midlw++)
                        {
                            LastWords = Words[lw + midlw];
                            Words[lw + midlw] = Words[cw - midlw];
                            Words[cw - midlw] = LastWords;
                        }
                    }
                }
                ind += 1;
            }
            LastWords = "";
            ind = 0;
            for (; ind < 48; ind++)
                LastWords = LastWords + Words[ind];
            return LastWords;
        }

        /// <summary>
        /// Writes a word into the shared _Words slots ending at index c: a word starting with a
        /// digit keeps its order ("123" with c = 10 fills slots 8, 9, 10), while any other word is
        /// written one character at a time from c downward, reversing its order and stopping before
        /// slot 0.
        /// </summary>
        private void PutWord(string str1, byte c, byte L)
        {
            string LetOne = "";
            string LetTow = "";

            string IntLetter = "";
            if (str1[0] >= '0' && str1[0] <= '9')
            {
                while (str1.Length > 0)
                {
                    _Words[c - (str1.Length - 1)] = str1.Substring(0, 1);
                    if (str1.Length > 1)
                        str1 = str1.Substring(1);
                    else
                        str1 = "";
                }
            }
            else
            {
                while (str1.Length > 0 && c > 0)
                {

                    _Words[c] = str1.Substring(0, 1);
                    // IntLetter, LetOne and LetTow hold the last three characters placed, oldest
                    // first, for the pair test below.
                    IntLetter = LetOne;
                    LetOne = LetTow;
                    LetTow = _Words[c];

                    if (str1.Length > 1)
                    {
                        str1 = str1.Substring(1);
                    }
                    else
                        str1 = "";

                    // When the previous character and this one form the listed pair, and the
                    // character before them is one of the listed ones or absent, the pair is
                    // stored as one combined entry in slot c+1 and slot c is blanked; c is not
                    // decremented, so the next character overwrites that blank slot.
                    if (LetOne == "á" & LetTow == "Ç" && (IntLetter == " " || IntLetter == "Ç" || IntLetter == "Â" || IntLetter == "Ï"
                        || IntLetter == "Ð" || IntLetter == "Ñ" || IntLetter == "Ò" || IntLetter == "Ž" || IntLetter == "æ" || IntLetter == "áÇ" || IntLetter == ""))
                    {
                        _Words[c + 1] = "áÇ";
                        _Words[c] = " ";
                    }
                    else
                        c--;
                }
            }
        }

        /// <summary>
        /// Runs two passes over _Words slots 1 to 48 and stores FindCode2's result for each slot in
        /// the matching _TrueWords slot; slot 0 is never read.
        /// </summary>
        private void Convert_Words()
        {
            string STR = "";
            byte Loop_2 = 0;
            byte Loop_3 = 0;
            byte Loop_4 = 0;
            byte Loop_5 = 0;

            for (Loop_5 = 1; Loop_5 <= 2; Loop_5++)
            {
                for (Loop_4 = 1; Loop_4 <= 48; Loop_4++)
                {
                    STR = _Words[Loop_4];

                    int parsedWord;
                    // Slots whose text parses as the integer -1 are skipped and keep their
                    // _TrueWords value; every other slot, including non-numeric text, is
                    // converted.
                    if (!int.TryParse(_Words[Loop_4], out parsedWord) || parsedWord != -1)
                    {
                        // Neighbours are clamped at the ends: slot 48 uses itself as its next
                        // neighbour, and slot 1 uses itself as its previous one.
                        if ((Loop_4 + 1) <= 48) Loop_2 = (byte)(Loop_4 + 1); else Loop_2 = Loop_4;
                        if ((Loop_4 - 1) > 0) Loop_3 = (byte)(Loop_4 - 1); else Loop_3 = Loop_4;
                        // FindCode2 receives the pass number, the next, current and previous
                        // indices, and then their words in that same order.
                        _TrueWords[Loop_4] = FindCode2(Loop_5, Loop_2, Loop_4, Loop_3, _Words[Loop_2], _Words[Loop_4], _Words[Loop_3]).ToString();
                    }
                }
            }
        }
        #endregion
    }
}
