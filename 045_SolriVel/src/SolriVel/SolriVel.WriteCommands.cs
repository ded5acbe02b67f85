/*
 * Builds and sends write commands to a scale in two frame formats, picked per call by NewVersion.
 * Old frames are five-byte groups of four bytes plus a CRC, led by a header group with the command
 * type and its length from commands. New frames are PC code, BSD checksum, total length, command
 * and payload. The usual path checks readiness, calls an initializer with the command code, turns
 * the bytes into chars with code page 1256, passes them to sendTOcom and returns the result after
 * TeminatingSendCommand. Bad arguments go to SetErrComment, which sets ErrValue and ErrComment and
 * logs; the constructor fills codelist and starts background threads.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Threading;


namespace SolriVel
{
        /// <summary>
        /// Supports communication with SolriVel
        /// </summary>
        public partial class SolriVel
        {

            public bool SendPrintToScale(string PrintStr)
            {
                // Sends a text as an old-format 65-byte frame of type 0x2B: a five-byte header
                // group, then 48 data bytes from _TrueWords in twelve groups of four, each
                // followed by its CRC byte (5 + 12 × 5 = 65). When isReadyForSendRDM fails, false
                // is returned and nothing is built or sent.
                bool rs = false;
                bool IsError = true;
                if (isReadyForSendRDM())
                    InitializForSendCommand(43);
                else
                    return rs;


                byte MessageLen = 65;

                byte[] Dummy1 = new byte[65];
                byte Type = 0x2B;//RDM
                // Header group: two zero bytes, the command type, the length registered for that
                // type in commands, and a CRC over those four. Every old-format frame in this file
                // opens with this group.
                Dummy1[0] = 0;

                Dummy1[1] = 0;
                Dummy1[2] = Type;
                Dummy1[3] = commands[Type].commandLen;
                Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);



                for (byte i = 1; i < 48; ++i)
                {
                    _Words[i] = " ";
                    _TrueWords[i] = " ";
                }
                PrintStr = CorrectString(PrintStr);

                PutWord(PrintStr, 48, (byte)PrintStr.Length);
                Convert_Words();
                // index starts right after the header. After each fourth data byte, index + 1 is a
                // multiple of 5, so a CRC over the preceding four bytes is inserted. Data at 5–8
                // puts a CRC at 9, data at 10–13 puts one at 14, and the last data byte at 63 puts
                // the final CRC at 64, filling all 65 bytes exactly.
                byte index = 5;
                for (byte i = 0; i < 48; i++)
                {
                    // Byte.Parse throws FormatException or OverflowException unless each
                    // _TrueWords entry is a decimal number from 0 to 255.
                    Dummy1[index] = Byte.Parse(_TrueWords[i]);
                    ++index;
                    if ((index + 1) % 5 == 0)
                    {
                        Dummy1[index] = CRC(Dummy1[index - 4], Dummy1[index - 3], Dummy1[index - 2], Dummy1[index - 1]);
                        ++index;
                    }

                }

                // sendTOcom takes characters, so the byte frame is converted with code page 1256,
                // the same code page every frame in this file uses.
                char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                rs = sendTOcom(MessageLen, Dummy2);
                rs = TeminatingSendCommand(rs);

                return rs;
            }


            /// <summary>
            /// تعیین تعداد روز های یک ماه
            /// </summary>
            public byte Month2Day(byte MonthNo, UInt16 YearNo)
            {
                byte rs;
                // Months 1 to 6 give 31 and months 7 to 11 give 30. Month 12 gives 30 when YearNo
                // is divisible by 4 and 29 otherwise: Month2Day(12, 1396) is 30 and Month2Day(12,
                // 1395) is 29. Any other month number, including 0, gives 0. WriteClockDate uses
                // this result as its day limit.
                switch ((MonthNo))
                {
                    case (0x01):
                        rs = 31;
                        break;
                    case (0x2):
                        rs = 31;
                        break;
                    case (0x3):
                        rs = 31;
                        break;
                    case (0x4):
                        rs = 31;
                        break;
                    case (0x5):
                        rs = 31;
                        break;
                    case (0x6):
                        rs = 31;
                        break;
                    case (0x7):
                        rs = 30;
                        break;
                    case (0x8):
                        rs = 30;
                        break;
                    case (0x9):
                        rs = 30;
                        break;
                    case (0xa):
                        rs = 30;
                        break;
                    case (0xb):
                        rs = 30;
                        break;
                    case (0xc):
                        if (YearNo % 4 == 0) rs = 30;
                        else rs = 29;
                        break;
                    default:
                        rs = 0;
                        break;
                }//end switch


                return rs;
            }



            /// <summary>
            /// Write Access Code
            /// </summary>
            /// <param name="IDAcc">0:Loose Access      1:Hard Access</param>
            /// <param name="BoudRate">0:2400     1:4800</param>
            /// <param name="RenameMemoryAcc">0:Loose    1:Hard</param>
            /// <param name="RenameShopNameAcc">0:Loose  1:Hard</param>
            /// <param name="ChangeClockDateAcc">0:Loose 1:Hard</param>
            /// <param name="ChangeDivisionAcc">0:Loose  1:Hard</param>
            public bool WriteAccessCode(byte IDAcc, byte BoudRate, byte RenameMemoryAcc, byte RenameShopNameAcc, byte ChangeClockDateAcc, byte ChangeDivisionAcc)
            {
                bool rs = false;
                byte AccessCode = 0;
                // Every flag must be exactly 0 or 1. Any other value skips sending, reports code 5
                // through SetErrComment and leaves the result false.
                if ((IDAcc == 0 || IDAcc == 1) &&
                  (BoudRate == 0 || BoudRate == 1) &&
                  (RenameMemoryAcc == 0 || RenameMemoryAcc == 1) &&
                  (RenameShopNameAcc == 0 || RenameShopNameAcc == 1) &&
                  (ChangeClockDateAcc == 0 || ChangeClockDateAcc == 1) &&
                  (ChangeDivisionAcc == 0 || ChangeDivisionAcc == 1))

                {

                    // Each flag is moved onto its own bit, from 0x01 up to 0x20, and the bits are
                    // ORed into one byte. For example, IDAcc 1, RenameMemoryAcc 1 and
                    // ChangeDivisionAcc 1, with the rest 0, give 0x01 | 0x04 | 0x20 = 0x25. Bits
                    // 0x40 and 0x80 always stay clear.
                    IDAcc = (byte)(0x1 * IDAcc);
                    BoudRate = (byte)(0x02 * BoudRate);
                    RenameMemoryAcc = (byte)(0x04 * RenameMemoryAcc);
                    RenameShopNameAcc = (byte)(0x08 * RenameShopNameAcc);
                    ChangeClockDateAcc = (byte)(0x10 * ChangeClockDateAcc);
                    ChangeDivisionAcc = (byte)(0x20 * ChangeDivisionAcc);


                    AccessCode |= IDAcc;
                    AccessCode |= BoudRate;
                    AccessCode |= RenameMemoryAcc;
                    AccessCode |= RenameShopNameAcc;
                    AccessCode |= ChangeClockDateAcc;
                    AccessCode |= ChangeDivisionAcc;

                    // NewVersion picks the frame. The new format is five bytes with command 0x57
                    // and the access byte as its only payload. The old format is a ten-byte frame
                    // of type 0x1B.
                    if (NewVersion)
                    {
                        // If the scale is not ready, this branch sends nothing and returns false
                        // without setting an error comment.
                        if (isReadyForSendCommand())
                        {

                            _InitializForSendCommand(0x57);
                            byte MessageLen = 5;

                            byte[] Dummy1 = new byte[5];
                            // New-format layout: PC code, checksum, total frame length, command,
                            // payload. The checksum slot at index 1 is filled last because BSD
                            // sums from index 2 to the end, so every other byte must already be in
                            // place.
                            Dummy1[0] = UniqueCodePC;
                            Dummy1[2] = 0x05;
                            Dummy1[3] = 0x57;
                            Dummy1[4] = AccessCode;

                            Dummy1[1] = BSD(Dummy1, "");
                            char[] Dummy = Encoding.GetEncoding(1256).GetChars(Dummy1);

                            rs = sendTOcom(MessageLen, Dummy);
                            rs = TeminatingSendCommand(rs);
                        }
                    }
                    else
                    {
                        // The old format is gated by isReadyForSendRDM rather than
                        // isReadyForSendCommand, and returns false at once when that check fails.
                        if (isReadyForSendRDM())
                            InitializForSendCommand(0x1B);
                        else
                            return rs;
                        byte MessageLen = 10;

                        byte[] Dummy1 = new byte[10];
                        byte Type = 0x1B;//RDM
                        Dummy1[0] = 0;

                        Dummy1[1] = 0;
                        Dummy1[2] = Type;
                        Dummy1[3] = commands[Type].commandLen;
                        Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);


                        // Second group: the access byte, three zero bytes and their CRC.
                        // SetLockFlag builds the same type 0x1B frame with its flag in this slot.
                        Dummy1[5] = AccessCode;
                        Dummy1[6] = 0x0;
                        Dummy1[7] = 0x0;
                        Dummy1[8] = 0x0;
                        Dummy1[9] = CRC(Dummy1[5], Dummy1[6], Dummy1[7], Dummy1[8]);


                        char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                        rs = sendTOcom(MessageLen, Dummy2);

                        rs = TeminatingSendCommand(rs);
                    }
                }
                else
                {
                    SetErrComment("WriteAccessCode", 5);
                }
                return rs;
            }


            /// <summary>
            /// Turns the manager lock on. Both formats are gated by isReadyForSendRDM. The new
            /// format sends command 0x82 with payload 0xAA; the old format sends a header-only
            /// five-byte frame of type 13. WriteManagerLockOff differs only in payload 0xFF and old
            /// type 14.
            /// </summary>
            public bool WriteManagerLockOn()
            {
                bool rs = false;
                if (isReadyForSendRDM())
                {

                    byte MessageLen;

                    byte[] Dummy1;

                    if (NewVersion)
                    {
                        Dummy1 = new byte[5];
                        _InitializForSendCommand(0x82);
                        MessageLen = 5;
                        Dummy1[0] = UniqueCodePC;
                        Dummy1[2] = 0x05;
                        Dummy1[3] = 0x82;
                        Dummy1[4] = 0xAA;
                        // Worked checksum for this frame: BSD starts at 0, and adding 0x05 gives
                        // 0x05. Rotating right gives 0x82, and adding 0x82 wraps to 0x04. Rotating
                        // again gives 0x02, and adding 0xAA gives 0xAC.
                        Dummy1[1] = BSD(Dummy1, "");
                    }
                    else
                    {
                        MessageLen = 5;
                        Dummy1 = new byte[5];

                        byte Type = 13;
                        Dummy1[0] = 0;

                        Dummy1[1] = 0;
                        Dummy1[2] = Type;
                        Dummy1[3] = commands[Type].commandLen;
                        Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);
                    }

                    char[] Dummy = Encoding.GetEncoding(1256).GetChars(Dummy1);

                    rs = sendTOcom(MessageLen, Dummy);
                    rs = TeminatingSendCommand(rs);
                }
                return rs;
            }

            /// <summary>
            /// Mirror of WriteManagerLockOn, with the same readiness gate and frame sizes but
            /// payload 0xFF in the new format and type 14 in the old.
            /// </summary>
            public bool WriteManagerLockOff()
            {
                bool rs = false;
                if (isReadyForSendRDM())
                {

                    byte MessageLen;

                    byte[] Dummy1;
                    if (NewVersion)
                    {
                        Dummy1 = new byte[5];
                        _InitializForSendCommand(0x82);
                        MessageLen = 5;
                        Dummy1[0] = UniqueCodePC;
                        Dummy1[2] = 0x05;
                        Dummy1[3] = 0x82;
                        Dummy1[4] = 0xFF;
                        // The same rotation as in WriteManagerLockOn reaches 0x02 before the
                        // payload, and 0x02 + 0xFF wraps to a checksum of 0x01.
                        Dummy1[1] = BSD(Dummy1, "");

                    }
                    else
                    {
                        MessageLen = 5;
                        Dummy1 = new byte[5];

                        byte Type = 14;
                        Dummy1[0] = 0;

                        Dummy1[1] = 0;
                        Dummy1[2] = Type;
                        Dummy1[3] = commands[Type].commandLen;
                        Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);
                    }

                    char[] Dummy = Encoding.GetEncoding(1256).GetChars(Dummy1);

                    rs = sendTOcom(MessageLen, Dummy);
                    rs = TeminatingSendCommand(rs);
                }
                return rs;
            }


            /// <summary>
            /// Set Lock Timer Pass
            /// </summary>
            /// <param name="SerialNo">Serial Number of each Scale</param>
            public bool WriteLockTimerPass(string SerialNo)
            {
                bool rs = false;
                byte MessageLen = 15;

                // Both formats derive a six-digit password from the serial number with
                // CreatLockPassword and keep it in lockCodeProducted. Each digit character is
                // parsed and passed through Lock2Index, which leaves 0 to 9 unchanged.
                if (NewVersion)
                {
                    string LockPassi = "";
                    LockPassi = CreatLockPassword(SerialNo).Trim();
                    lockCodeProducted = LockPassi;

                    // This branch builds a ten-byte frame with command 0x61 and puts the six
                    // password digits at bytes 4 to 9. It does not check readiness before sending.
                    _InitializForSendCommand(0x61);
                    MessageLen = 10;
                    byte[] Dummy1 = new byte[MessageLen];

                    Dummy1[0] = UniqueCodePC;
                    Dummy1[2] = 0x0A;
                    Dummy1[3] = 0x61;
                    // byte.Parse on each single character throws if the password is shorter than
                    // six characters or holds a non-digit. CreatLockPassword returns an empty
                    // string for serials longer than ten characters once the prefix is removed.
                    Dummy1[4] = Lock2Index(byte.Parse(LockPassi.Substring(0, 1)));
                    Dummy1[5] = Lock2Index(byte.Parse(LockPassi.Substring(1, 1)));
                    Dummy1[6] = Lock2Index(byte.Parse(LockPassi.Substring(2, 1)));
                    Dummy1[7] = Lock2Index(byte.Parse(LockPassi.Substring(3, 1)));
                    Dummy1[8] = Lock2Index(byte.Parse(LockPassi.Substring(4, 1)));
                    Dummy1[9] = Lock2Index(byte.Parse(LockPassi.Substring(5, 1)));
                    Dummy1[1] = BSD(Dummy1, "");
                    char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                    rs = sendTOcom(MessageLen, Dummy2);
                }
                else
                {
                    // The old format sends only when protectState is set. Otherwise it reports
                    // code 41 rather than the usual 5 and returns false.
                    if (!protectState) {

                        SetErrComment("WriteLockTimerPass", 41);
                        return rs;
                    }

                    if (isReadyForSendCommand())
                        InitializForSendCommand(0x04);
                    else
                        return rs;

                    MessageLen = 15;

                    byte[] Dummy1 = new byte[MessageLen];
                    byte Type = 4;
                    Dummy1[0] = 0;

                    Dummy1[1] = 0;
                    Dummy1[2] = Type;
                    Dummy1[3] = commands[Type].commandLen;
                    Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);

                    string LockPassi = "";
                    LockPassi = CreatLockPassword(SerialNo).Trim();
                    lockCodeProducted = LockPassi;
                    // Old layout: the header, then password digits one to four with their CRC,
                    // then digits five and six padded with two zeros and a CRC over that group.
                    Dummy1[5] = Lock2Index(byte.Parse(LockPassi.Substring(0, 1)));
                    Dummy1[6] = Lock2Index(byte.Parse(LockPassi.Substring(1, 1)));
                    Dummy1[7] = Lock2Index(byte.Parse(LockPassi.Substring(2, 1)));
                    Dummy1[8] = Lock2Index(byte.Parse(LockPassi.Substring(3, 1)));
                    Dummy1[9] = CRC(Dummy1[5], Dummy1[6], Dummy1[7], Dummy1[8]);
                    Dummy1[10] = Lock2Index(byte.Parse(LockPassi.Substring(4, 1)));
                    Dummy1[11] = Lock2Index(byte.Parse(LockPassi.Substring(5, 1)));
                    Dummy1[12] = 0;
                    Dummy1[13] = 0;
                    Dummy1[14] = CRC(Dummy1[10], Dummy1[11], 0, 0);

                    char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                    rs = sendTOcom(MessageLen, Dummy2);
                }

                // This runs for both formats, so the new-format send result also passes through
                // TeminatingSendCommand.
                rs = TeminatingSendCommand(rs);
                return rs;
            }

            /// <summary>
            /// Derives a six-digit lock password from a serial number. It strips an optional PreBar
            /// prefix, builds a ten-digit string, and reduces it through four rounds of pairwise
            /// digit sums, each round one digit shorter. Example: serial 1234567890 becomes
            /// 1234560890, then the rows 357926889, 83728578 and 2191436, and finally 311579, which
            /// is returned.
            /// </summary>
            private string CreatLockPassword(string SerialStr2)
            {
                string SerialStr = SerialStr2;
               
                string LockPassi = "";
                string SerialStr3 = "";
                SerialStr = SerialStr.Trim();
                byte SerialStrLen = (byte)SerialStr.Length;


                // The first three characters, upper-cased, are compared with PreBar, and on a
                // match they are removed before the length check. Substring(0, 3) throws if the
                // trimmed serial has fewer than three characters.
                if (SerialStr.Substring(0, 3).ToUpper() == PreBar)
                {
                    SerialStr = SerialStr.Substring(3);
                    SerialStrLen = (byte)SerialStr.Length;
                }
               

                // Serials longer than ten characters after the prefix skip the whole calculation
                // and yield an empty string.
                if (SerialStr.Length <= 10)
                {

                    // The first six characters are kept and the seventh is replaced by 0, so
                    // 1234567890 becomes 1234560890. Substring(0, 6) needs at least six
                    // characters.
                    SerialStr3 = SerialStr.Substring(0, 6);
                    if (SerialStr.Length > 6)
                        SerialStr3 += "0" + SerialStr.Substring(7);

                    if (SerialStr3.Length < 10)
                        for (int i = 1; i <= 10 - SerialStr3.Length; i++)
                            SerialStr3 += "0";

                    float[] num = new float[10];
                    float[] Sum2 = new float[10];
                    float[] Sum3 = new float[10];
                    float[] Sum4 = new float[10];
                    float[] Sum5 = new float[10];
                    string SerialStr4 = SerialStr3;
                    string s;

                    // Each character is read as one digit value, and float.Parse throws on any
                    // non-numeric character.
                    for (int i = 0; i < 10; i++)
                    {
                        s = SerialStr4.Substring(0, 1);
                        num[i] = float.Parse(s);
                        if (SerialStr4.Length > 1)
                            SerialStr4 = SerialStr4.Substring(1);
                    }

                    // Each round adds neighbouring digits and folds a two-digit sum into one digit
                    // by adding its tens and units: 5 + 6 = 11 becomes 2, and 8 + 9 = 17 becomes
                    // 8. The largest possible sum is 18, so one fold always gives 0 to 9.
                    for (int i = 0; i < 9; i++)
                    {
                        Sum2[i] = num[i] + num[i + 1];
                        if (Sum2[i] > 9)
                            Sum2[i] = (float)((Sum2[i] % 10) + Math.Floor(Sum2[i] / 10));
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        Sum3[i] = Sum2[i] + Sum2[i + 1];
                        if (Sum3[i] > 9)
                            Sum3[i] = (float)((Sum3[i] % 10) + Math.Floor(Sum3[i] / 10));
                    }
                    for (int i = 0; i < 7; i++)
                    {
                        Sum4[i] = Sum3[i] + Sum3[i + 1];
                        if (Sum4[i] > 9)
                            Sum4[i] = (float)((Sum4[i] % 10) + Math.Floor(Sum4[i] / 10));
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        Sum5[i] = Sum4[i] + Sum4[i + 1];
                        if (Sum5[i] > 9)
                            Sum5[i] = (float)((Sum5[i] % 10) + Math.Floor(Sum5[i] / 10));
                    }
                    // Every value is a whole number from 0 to 9, so each ToString adds one
                    // character and the password has six digits.
                    LockPassi = Sum5[0].ToString() + Sum5[1].ToString() + Sum5[2].ToString() + Sum5[3].ToString() + Sum5[4].ToString() + Sum5[5].ToString();
                }
               

                return LockPassi;

            }

            /// <summary>
            /// Convert lock ascii code numbers to byte
            /// </summary>
            /// <param name="MyLock">ascii number</param>
            /// <returns>byte(number)</returns>
            private byte Lock2Index(byte MyLock)
            {
                byte rs = 0;
                // Digits 0 to 9 map to themselves and any other value maps to 0, so the output
                // always fits a single decimal digit.
                switch (MyLock)
                {
                    case 0:
                        rs = 0;
                        break;
                    case 1:
                        rs = 1;
                        break;
                    case 2:
                        rs = 2;
                        break;
                    case 3:
                        rs = 3;
                        break;
                    case 4:
                        rs = 4;
                        break;
                    case 5:
                        rs = 5;
                        break;
                    case 6:
                        rs = 6;
                        break;
                    case 7:
                        rs = 7;
                        break;
                    case 8:
                        rs = 8;
                        break;
                    case 9:
                        rs = 9;
                        break;
                    default:
                        rs = 0;
                        break;
                }
                return rs;
            }

            /// <summary>
            /// Set Lock flag
            /// </summary>
            /// <param name="BitLock">  0:Lock Timer Off      1: Lock Timer On</param>
            public bool SetLockFlag(byte BitLock)
            {
                bool rs = false;

                // Unlike the other senders here, this method checks no readiness and calls no
                // initializer before sendTOcom. It sends the old-format type 0x1B frame with
                // BitLock in place of the access byte.
                if ((BitLock == 0 || BitLock == 1))
                {
                    byte MessageLen = 10;

                    byte[] Dummy1 = new byte[10];
                    byte Type = 0x1B;
                    Dummy1[0] = 0;

                    Dummy1[1] = 0;
                    Dummy1[2] = Type;
                    Dummy1[3] = commands[Type].commandLen;
                    Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);


                    Dummy1[5] = BitLock;
                    Dummy1[6] = 0x0;
                    Dummy1[7] = 0x0;
                    Dummy1[8] = 0x0;
                    Dummy1[9] = CRC(Dummy1[5], Dummy1[6], Dummy1[7], Dummy1[8]);

                    char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                    rs = sendTOcom(MessageLen, Dummy2);
                }
                else
                {
                    // A value other than 0 or 1 reports code 5. TeminatingSendCommand still runs
                    // below, with a false result.
                    SetErrComment("SetLockFlaf", 5);
                }
                rs = TeminatingSendCommand(rs);
                return rs;
            }


            /// <summary>
            /// Set Clock and Date
            /// </summary>
            /// <param name="CurrentMin">ازه تا 59</param>
            /// <param name="CurrentHour">0تا23</param>
            /// <param name="CurrentDay">1تا31</param>
            /// <param name="CurrentMonth">1تا12</param>
            /// <param name="CurrentYear">از1386تا1450</param>
            public bool WriteClockDate(byte CurrentMin, byte CurrentHour, byte CurrentDay, byte CurrentMonth, UInt16 CurrentYear)
            {
                bool rs = false;

                // check date is in range
                if ((CurrentMin > 0 && CurrentMin < 60) && ((CurrentHour >= 0) && CurrentHour < 24) ||
                 (CurrentMin == 0 && (CurrentHour >= 0 && CurrentHour <= 24))
              && (CurrentDay <= Month2Day(CurrentMonth, CurrentYear)) && CurrentMonth < 13 && CurrentYear < 1402
              && CurrentYear >= 1386)
                {

                    // When the scale is not ready, nothing is sent and false is returned with no
                    // error comment.
                    if (isReadyForSendCommand())
                    {
                        byte MessageLen = 15;
                        byte[] Dummy1;

                        byte Type = 0x12;


                        if (NewVersion)
                        {
                            // The new layout is nine bytes: PC code, checksum, length 9, command
                            // 0x03, then minute, hour, day, month and year offset.
                            Dummy1 = new byte[9];
                            MessageLen = 9;

                            _InitializForSendCommand(0X03);
                            Dummy1[0] = UniqueCodePC;
                            Dummy1[2] = 0x09;
                            Dummy1[3] = 0x03;
                            Dummy1[4] = CurrentMin;
                            Dummy1[5] = CurrentHour;
                            Dummy1[6] = CurrentDay;
                            Dummy1[7] = CurrentMonth;
                            // The year travels as its offset from 1300 in one byte, so 1399 is
                            // sent as 99.
                            Dummy1[8] = (byte)(CurrentYear - 1300);
                            Dummy1[1] = BSD(Dummy1, "");
                            
                        }
                        else
                        {
                            InitializForSendCommand(0x1C);
                            UInt16 year = (UInt16)(CurrentYear - 1300);
                            Dummy1 = new byte[15];

                            // Old layout: a header of type 0x12, a group of minute, hour, day and
                            // month with its CRC, and a group holding the year offset plus three
                            // zeros with its CRC.
                            Dummy1[0] = 0;
                            Dummy1[1] = 0;
                            Dummy1[2] = Type;
                            Dummy1[3] = commands[Type].commandLen;
                            Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);


                            Dummy1[5] = CurrentMin;
                            Dummy1[6] = CurrentHour;
                            Dummy1[7] = CurrentDay;
                            Dummy1[8] = CurrentMonth;
                            Dummy1[9] = CRC(Dummy1[5], Dummy1[6], Dummy1[7], Dummy1[8]);


                            Dummy1[10] = (byte)year;
                            Dummy1[11] = 0x0;
                            Dummy1[12] = 0x0;
                            Dummy1[13] = 0x0;
                            Dummy1[14] = CRC(Dummy1[10], Dummy1[11], Dummy1[12], Dummy1[13]);
                        }

                        char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                        rs = sendTOcom(MessageLen, Dummy2);
                        rs = TeminatingSendCommand(rs);

                    }
                }//end if
                else
                {
                    SetErrComment("WriteClockDate", 5);
                }
                return rs;
            }

            /// <summary>
            /// Write slogan
            /// </summary>
            /// <param name="shopName">shop name with utf-8 format</param>
            /// <param name="endMessage">Slogan</param>
            public bool WriteDescription(string shopName, string endMessage)
            {
                // Sends the shop name and slogan as two fixed 48-byte blocks. The text is trimmed
                // or padded to 48 characters, encoded with code page 1256, translated through
                // codelist, and laid out in the new or old frame format.
                bool rs = false;

                int a;
                int d;

                a = shopName.Length;
                d = endMessage.Length;

                string s1 = shopName;
                a = s1.Length;
                string s2 = endMessage;
                d = s2.Length;



                bool m = (s1.Length <= 48);
                bool f = (s2.Length <= 48);

                // set maximum length with 48 characters
                if (s1.Length > 48)
                    s1 = s1.Substring(s1.Length - 48);

                // Longer text keeps its last 48 characters, not its first. For example, a
                // 50-character slogan loses its first two characters; the shop name is cut the
                // same way.
                if (s2.Length > 48)
                    s2 = s2.Substring(s2.Length - 48);



                //تبدیل  رشته های ورودی به کدهای مورد نظر داخل دستگاه
                if (s1.Length <= 48 && s2.Length <= 48)
                {
                    byte CommandType = 0x7D;

                    // Both strings are padded with spaces to exactly 48 characters. Code page 1256
                    // encodes one byte per character, so each encodes to 48 bytes and the
                    // fixed-index loops below stay in bounds.
                    for (int i = s1.Length; i < 48; ++i)
                    {
                        s1 += (' ');
                    }
                    for (int i = s2.Length; i < 48; ++i)
                    {
                        s2 += (' ');
                    }

                    byte[] list1 = new byte[48];
                    byte[] list2 = new byte[48];

                    char[] charArray1 = new char[48];
                    char[] charArray2 = new char[48];

                    charArray1 = s1.ToCharArray();
                    charArray2 = s2.ToCharArray();

                    list1 = Encoding.GetEncoding(1256).GetBytes(charArray1);
                    list2 = Encoding.GetEncoding(1256).GetBytes(charArray2);
                    // codeBytes replaces every encoded byte with its entry in codelist. codelist
                    // is filled by fillCodeList, which the constructor runs.
                    codeBytes(ref list1);
                    codeBytes(ref list2);


                    if (NewVersion)
                    {
                        if (isReadyForSendCommand())
                        {

                            // The new layout is 100 bytes: four header bytes, the shop name at 4
                            // to 51 and the slogan at 52 to 99, copied four bytes per step.
                            this._InitializForSendCommand(0x0000012);
                            byte MessageLen = 100;
                            byte[] Dummy1 = new byte[100];
                            Dummy1[0] = UniqueCodePC;
                            Dummy1[2] = 0x64;
                            Dummy1[3] = 0x12;
                            for (int i = 0; i < 12; i++)
                            {
                                Dummy1[4 + i * 4] = list1[i * 4];
                                Dummy1[4 + i * 4 + 1] = list1[i * 4 + 1];
                                Dummy1[4 + i * 4 + 2] = list1[i * 4 + 2];
                                Dummy1[4 + i * 4 + 3] = list1[i * 4 + 3];


                                Dummy1[52 + i * 4] = list2[i * 4];
                                Dummy1[52 + i * 4 + 1] = list2[i * 4 + 1];
                                Dummy1[52 + i * 4 + 2] = list2[i * 4 + 2];
                                Dummy1[52 + i * 4 + 3] = list2[i * 4 + 3];

                            }

                            Dummy1[1] = BSD(Dummy1, "");
                            char[] Dummy = Encoding.GetEncoding(1256).GetChars(Dummy1);

                            rs = sendTOcom(MessageLen, Dummy);
                            rs = TeminatingSendCommand(rs);

                        }
                    }
                    else
                    {
                        if (isReadyForSendRDM())
                            InitializForSendCommand(0x7);
                        else
                            return rs;
                        // The old layout is 125 bytes: the header, twelve groups of four name
                        // bytes plus a CRC at 5 to 64, then twelve slogan groups at 65 to 124. For
                        // i = 11, the name group fills 60 to 63 with its CRC at 64, right before
                        // the slogan starts.
                        byte MessageLen = 125;

                        byte[] Dummy1 = new byte[125];
                        byte Type = 0x7;
                        Dummy1[0] = 0;

                        Dummy1[1] = 0;
                        Dummy1[2] = Type;
                        Dummy1[3] = commands[Type].commandLen;
                        Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);

                        for (int i = 0; i < 12; i++)
                        {
                            Dummy1[5 + i * 5] = list1[i * 4];
                            Dummy1[5 + i * 5 + 1] = list1[i * 4 + 1];
                            Dummy1[5 + i * 5 + 2] = list1[i * 4 + 2];
                            Dummy1[5 + i * 5 + 3] = list1[i * 4 + 3];
                            Dummy1[5 + i * 5 + 4] = CRC(Dummy1[5 + i * 5], Dummy1[5 + i * 5 + 1],
                                Dummy1[5 + i * 5 + 2], Dummy1[5 + i * 5 + 3]);

                            Dummy1[65 + i * 5] = list2[i * 4];
                            Dummy1[65 + i * 5 + 1] = list2[i * 4 + 1];
                            Dummy1[65 + i * 5 + 2] = list2[i * 4 + 2];
                            Dummy1[65 + i * 5 + 3] = list2[i * 4 + 3];
                            Dummy1[65 + i * 5 + 4] = CRC(Dummy1[65 + i * 5], Dummy1[65 + i * 5 + 1],
                                Dummy1[65 + i * 5 + 2], Dummy1[65 + i * 5 + 3]);
                        }


                        char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                        rs = sendTOcom(MessageLen, Dummy2);

                        rs = TeminatingSendCommand(rs);
                    }


                }
                else
                {
                    SetErrComment("WriteDescription", 5);
                }
                return rs;
            }









            /// <summary>
            /// تنظیم مقدار سایر پارامتر های مورد بررسی
            /// </summary>
            public void SetErrComment(string comment, byte err)
            {
                // Stores the code in ErrValue, builds ErrComment from the caller's label, two
                // spaces and the text for that code, then writes it through SaveLog. Codes without
                // a case get a default text. In this file the bad-argument checks report code 5,
                // and WriteLockTimerPass reports 41 when protectState is off.
                this.ErrValue = err;

                string ErrorComment = comment + "  ";



                switch (err)
                {
                    case 0:
                        ErrorComment += "پورت با موفقیت باز شد";
                        break;
                    case 1:
                        ErrorComment += "پورت باز نشد";
                        break;
                    case 2:
                        ErrorComment += "پورت  باز  است";
                        break;
                    case 3:
                        ErrorComment += "ترازو خاموش است یا پاسخ نمیدهد";
                        break;
                    case 4:
                        ErrorComment += "اشکال در اطلاعات دریافتی از ترازو";
                        break;
                    case 5:
                        ErrorComment += "اشکال در مقادیر پارامترهای ورودی";
                        break;
                    case 6:
                        ErrorComment += "ترازو مشغول است";
                        break;
                    case 7:
                        ErrorComment += "پاسخ دریافت شده معتبر نیست";
                        break;
                    case 8:
                        ErrorComment += "ترازو در حال فعال سازی است";
                        break;
                    case 9:
                        ErrorComment += "اطلاعات فروش دریافت شد";
                        break;
                    case 10:
                        ErrorComment += "پایان مهلت پاسخ : اطلاعاتی از ترازو دریافت نشد";
                        break;
                    case 11:
                        ErrorComment += "طول اطلاعات دریافتی کوچکتر از چهار";
                        break;
                    case 12:
                        ErrorComment += "پکت بوت دریافت شد";
                        break;
                    case 13:
                        ErrorComment += "طول پکت چهار ولی پکت بوت نیست";
                        break;
                    case 14:
                        ErrorComment += "پکت بوت با طول بیشتر از چهار";
                        break;
                    case 15:
                        ErrorComment += "طول پکت یک";
                        break;
                    case 16:
                        ErrorComment += "پکت تصدیق دریافت شد";
                        break;
                    case 17:
                        ErrorComment += "پاسخ دستور دریافت شد";
                        break;
                    case 18:
                        ErrorComment += "پاسخ دستور کوتاه تر از حد مورد انتظار";
                        break;
                    case 19:
                        ErrorComment += "دریافت پاسخ دستور نامعتبر";
                        break;
                    case 20:
                        ErrorComment += "ارسال دستور فعال سازی";
                        break;
                    case 21:
                        ErrorComment += "عدم موفقیت در ارسال دستور فعال سازی";
                        break;
                    case 22:
                        ErrorComment += "دستور ارسال شد";
                        break;
                    case 23:
                        ErrorComment += "عدم موفقیت در ارسال دستور";
                        break;
                    case 24:
                        ErrorComment += "پاسخ دستور وجود دارد ولی نرم افزار در حالت انتظار پاسخ دستور نیست ";
                        break;
                    case 25:
                        ErrorComment += "پکت اشغال وجود دارد ولی نرم افزار در حالت انتظار پاسخ دستور نیست ";
                        break;
                    case 26:
                        ErrorComment += "نرم افزار مشغول است";
                        break;
                    case 27:
                        ErrorComment += "نرم افزار در حالت انتظار است";
                        break;
                    case 28:
                        ErrorComment += "دریافت پکت تصدیق در حالی که در دو حالت توام انتظار پاسخ و انتظار فعال سازی";
                        break;
                    case 29:
                        ErrorComment += "دریافت پکت تصدیق در حالی که در دو حالت توام عدم انتظار پاسخ و عدم انتظار فعال سازی";
                        break;
                    case 30:
                        ErrorComment += "پیش فرض";
                        break;
                    case 31:
                        ErrorComment += "کتابخانه ریست شد";
                        break;
                    case 32:
                        ErrorComment += "وضعیت نرم افزار برای کار با ترازو ریست شد";
                        break;
                    case 33:
                        ErrorComment += "پایان مهلت پاسخ : ترازو هیچ اطلاعات فروشی ارسال نکرد";
                        break;
                    case 34:
                        ErrorComment += "دریافت پکت اشغال در حالی که در دو حالت توام انتظار پاسخ و انتظار فعال سازی";
                        break;
                    case 35:
                        ErrorComment += "ترازو در حال پیکر بندی";
                        break;
                    case 40:
                        ErrorComment += "ترازو در حال بروزرسانی اطلاعات حافظه ها";
                        break;
                    case 38:
                        ErrorComment += "ترازو در حال نمایش آنلاین صفحه ترازو است";
                        break;
                    case 36:
                        ErrorComment += "نرافزار در حال دریافت اطلاعات از ترازو برای بروزرسانی فرم مدیریت ترازو";
                        break;
                    case 37:
                        ErrorComment += "نرافزار در حال پردازش و ثبت اطلاعات فروش است";
                        break;
                    case 39:
                        ErrorComment += "نرم افزار در حال پردازش داده ورودی است";
                        break;
                    case 41:
                        ErrorComment += "عدم مجوز دسترسی";
                        break;
                    case 42:
                        ErrorComment += "لایسنس شما معتبر نیست";
                        break;
                    case 43:
                        ErrorComment += "اینترنت سیستم قطع است";
                        break;

                    default:
                        ErrorComment += "شماره خطا نامعتبر";
                        break;


                }

                ErrComment = ErrorComment;
                this.ErrValue = err;


                if (ErrComment.Trim().Length > 0)
                    SaveLog(ErrComment);
                else
                    SaveLog("----  ErrComment is empty ---------");

            }


            /// <summary>
            /// مقدار دهی به خانه های حافظه پارامترهای مورد نظر
            /// </summary>
            public void ResetStatus()
            {
                // Clears command tracking, every busy and answer flag, the collected Answer list
                // and ErrDetail. Answer must already exist, and the constructor creates it before
                // calling here.
                SpecialDelay = 0;
                CurrentCommand = 0;
                CurrentAckLen = 0;
                CurrentAckNo = 0;
                WaitingAck = false;
                WrongAck = false;
                InputBusy = false;
                SAnswered = SBusy = SValid = STimedOut = ActivationBusy = OCXBusy = false;
                Answer.Clear();
                ErrDetail = "";
            }

            public void ResetStatusForActivate()
            {
                // Lighter reset: clears only the delay, the command counters and ErrDetail. Flags
                // such as WaitingAck and OCXBusy, and the Answer list, keep their values.
                SpecialDelay = 0;
                CurrentCommand = 0;
                CurrentAckLen = 0;
                CurrentAckNo = 0;
                ErrDetail = "";
            }

            /// <summary>
            /// ریست متغیر های مربوط به مود های شبکه و کامنت
            /// </summary>
            public void ResetOCX()
            {
                // Restores serial-connection defaults: answer serial counter 0, connection type
                // RS232 and NetWork false.
                AnswerSerialNumber = 0;
                ConnectionType = "RS232";
                NetWork = false;
            }

            /// <summary>
            /// Sets up state, lookup tables and threads. Answer is created before ResetStatus
            /// clears it, and codelist is filled before any write method can use it. BeforeStatus
            /// is the opposite of _isNewProtocol. The serial port is opened only for the old
            /// protocol. The availability thread always starts, and the packet listener starts only
            /// when isNetwork is true and strIP is non-empty.
            /// </summary>
            public SolriVel(bool isNetwork, string strPort, string strIP, ref TcpClient _tcpClient, int baudRate, bool _isNewProtocol)
            {
                ModelName = "";
                CommPort = "";
                IsProcesssedSale = false;
                if (components1 == null)
                {
                    components1 = new System.ComponentModel.Container();
                }

                ActivateWithoutSaleNumber = 0;
                if (_isNewProtocol)
                {
                    BeforeStatus = false;
                }
                else
                    BeforeStatus = true;

                tcpClient = _tcpClient;
                BaudRate = baudRate;


                IPhandlerBusy = false;
                isActiveIPport = false;
                isReceivedSalePacket = false;
                SaleNumber = 0;

                if (SalesArray == null)
                    SalesArray = new System.Collections.Generic.List<Object>();

                LogSerialNumbe = 0;

                if (Answer == null)
                    Answer = new List<Object>();

                OCXBusy = false;


                ResetOCX();
                ResetStatus();

                fillCodeList();
                FillCommand();
                FillcommandsFor20000();

                lastOnlineCheck = DateTime.Now;

                addressIP = "";
                isNetWork = isNetwork;
                if (isNetwork)
                    addressIP = strIP;
                else
                    CommPort = strPort;

                isNewProtocol = _isNewProtocol;
                SerialNumber = "0";

                if (!_isNewProtocol)
                {
                    // A failed serial-port open is only logged, and construction carries on with
                    // the port closed.
                    if (ActiveSerialPort())
                    {
                        Version1 = 0;
                    }
                    else
                        SaveLog("ActiveSerialPort via Constructor : Failed to connect to scale");
                }



                threadCheckScaleAvailibility = new Thread(new ThreadStart(checkScaleAvailibility));
                threadCheckScaleAvailibility.Start();

                if (addressIP.Length > 0)
                {

                    // Any exception while creating or starting the listener thread is caught and
                    // dropped, so construction still completes.
                    try
                    {


                        if (addressIP.Length > 0)
                        {
                            try
                            {
                                if (threadListenForPackets == null)
                                {
                                    threadListenForPackets = new Thread(new ThreadStart(ListenForPackets));
                                    started = true;
                                    threadListenForPackets.Start();
                                }
                                else
                                {
                                    started = true;
                                    threadListenForPackets.Start();
                                }
                            }
                            catch (Exception EX)
                            {

                            }
                        }

                    }
                    catch (Exception EX)
                    {

                    }
                }
            }

            public void StartThreadListenForPackets()
            {
                // Starts the packet listener or replaces an existing one. A Thread object cannot
                // be started twice, so an existing thread is aborted and a new one is created.
                // started is set to true before each start.
                try
                {
                    if (threadListenForPackets == null)
                    {
                        threadListenForPackets = new Thread(new ThreadStart(ListenForPackets));
                        started = true;
                        threadListenForPackets.Start();
                    }
                    else
                    {
                        threadListenForPackets.Abort();
                        threadListenForPackets = new Thread(new ThreadStart(ListenForPackets));
                        started = true;
                        threadListenForPackets.Start();
                    }
                }
                catch (Exception EX)
                {
                }
            }

            /// <summary>
            /// دریافت  اطلاعات خانه مورد نظر از ترازو
            /// </summary>
            /// <param name="number">شماره مورد نظر</param>
            public bool ReadSaleMemory(UInt16 number)
            {
                UInt16 SalesNo = number;
                byte[] bytes = new byte[2];
                bool rs = false;

                // Requests one stored sale record by number. Only 0 to 1000 are sent; larger
                // numbers report code 5, and TeminatingSendCommand still runs with false.
                if (isReadyForSendCommand())
                {
                    InitializForSendCommand(0x0F);

                    if (SalesNo < 1001)
                    {
                        bytes = BitConverter.GetBytes(SalesNo);

                        byte MessageLen = 10;
                        byte[] Dummy1 = new byte[10];
                        byte Type = 19;
                        Dummy1[0] = 0;

                        Dummy1[1] = 0;
                        Dummy1[2] = Type;
                        Dummy1[3] = commands[Type].commandLen;
                        Dummy1[4] = CRC(Dummy1[0], Dummy1[1], Dummy1[2], Dummy1[3]);


                        // The number goes high byte first. On a little-endian host, GetBytes(300)
                        // is {0x2C, 0x01}, so bytes 5 and 6 become 0x01 and 0x2C.
                        Dummy1[5] = bytes[1];
                        Dummy1[6] = bytes[0];
                        Dummy1[7] = 0x0;
                        Dummy1[8] = 0;
                        Dummy1[9] = CRC(Dummy1[5], Dummy1[6], Dummy1[7], Dummy1[8]);

                        char[] Dummy2 = Encoding.GetEncoding(1256).GetChars(Dummy1);
                        rs = sendTOcom(MessageLen, Dummy2);
                    }
                    else
                    {
                        SetErrComment("ReadSalememory : ", 5);
                    }

                    rs = TeminatingSendCommand(rs);

                }
                return rs;
            }

            /// <summary>
            /// Convers serial number's ascii code numbers to byte
            /// </summary>
            /// <param name="MySerial">ascii number code</param>
            /// <returns>byte number</returns>
            public byte Serial2Index(string MySerial)
            {
                byte rs;

                // Maps each digit character and "-" to a byte code. Any other string, including
                // multi-character ones, gets the same code as "0". Index2Serial reverses this
                // mapping.
                switch (MySerial)
                {
                    case "0":
                        rs = 0x77;
                        break;
                    case "1":
                        rs = 0x41;

                        break;
                    case "2":
                        rs = 0x3B;

                        break;
                    case "3":
                        rs = 0x6B;
                        break;
                    case "4":
                        rs = 0x4D;
                        break;
                    case "5":
                        rs = 0x6E;
                        break;
                    case "6":
                        rs = 0x7E;
                        break;
                    case "7":
                        rs = 0x43;
                        break;
                    case "8":
                        rs = 0x7F;
                        break;
                    case "9":
                        rs = 0x6F;
                        break;
                    case "-":
                        rs = 8;
                        break;
                    default:
                        rs = 0x77;
                        break;
                }


                return rs;
            }


            /// <summary>
            /// Convert byte number to lock ascii number
            /// </summary>
            /// <param name="MyIndex">byte Number</param>
            /// <returns>string Number</returns>
            private string Index2Lock(byte MyIndex)
            {
                string rs = "";
                // Inverse of Lock2Index: 0 to 9 become their digit string, and anything else
                // becomes "0".
                switch (MyIndex)
                {
                    case 0:
                        rs = "0";
                        break;
                    case 1:
                        rs = "1";
                        break;
                    case 2:
                        rs = "2";
                        break;
                    case 3:
                        rs = "3";
                        break;
                    case 4:
                        rs = "4";
                        break;
                    case 5:
                        rs = "5";
                        break;
                    case 6:
                        rs = "6";
                        break;
                    case 7:
                        rs = "7";
                        break;
                    case 8:
                        rs = "8";
                        break;
                    case 9:
                        rs = "9";
                        break;
                    default:
                        rs = "0";
                        break;
                }

                return rs;

            }

            /// <summary>
            /// Convert byte number to serial ascii number
            /// </summary>
            /// <param name="MyIndex">byte number</param>
            /// <returns>ascii number code</returns>
            private string Index2Serial(byte MyIndex)
            {
                string rs = "";

                // Reverses Serial2Index and also maps 0x00 to a space. Any unknown byte yields the
                // three-character string "255", so joined results are not always one character per
                // byte.
                switch (MyIndex)
                {
                    case 0x77:
                        rs = "0";
                        break;
                    case 0x41:
                        rs = "1";

                        break;
                    case 0x3B:
                        rs = "2";

                        break;
                    case 0x6B:
                        rs = "3";
                        break;
                    case 0x4D:
                        rs = "4";
                        break;
                    case 0x6E:
                        rs = "5";
                        break;
                    case 0x7E:
                        rs = "6";
                        break;
                    case 0x43:
                        rs = "7";
                        break;
                    case 0x7F:
                        rs = "8";
                        break;
                    case 0x6F:
                        rs = "9";
                        break;
                    case 0x08:
                        rs = "-";
                        break;
                    case 0x00:
                        rs = " ";
                        break;
                    default:
                        rs = "255";
                        break;

                }
                return rs;
            }



            /// <summary>
            /// Code words to send
            /// </summary>
            /// <param name="list">input codeblock</param>
            private void codeBytes(ref byte[] list)
            {
                // Translates in place: each byte is used as an index into codelist and replaced by
                // the value stored there. deCodeBytes searches the table in the other direction.
                for (int i = 0; i < list.Length; ++i)
                    list[i] = this.codelist[list[i]];

            }

            /// <summary>
            /// Decode words to recive
            /// </summary>
            /// <param name="list">input codeblock</param>
            private void deCodeBytes(ref byte[] list)
            {
                // For each byte, this scans table positions 0 to 254 and keeps the last position
                // whose value matches, so duplicates resolve to the highest position. Positions
                // 152 and 223 both hold 35, so 35 decodes to 223.
                byte m = 0;
                for (int i = 0; i < list.Length; ++i)
                {
                    for (byte j = 0; j < 255; j++)
                    {
                        if (list[i] == codelist[j])
                            m = j;
                    }
                    list[i] = m;
                }
            }


            private void fillCodeList()
            {
                // Positions 0 to 254 first all get 44, then selected positions are overwritten.
                // Unlisted byte values therefore encode to 44, the same value stored at position
                // 32.
                for (int i = 0; i < 255; ++i)
                    codelist[i] = 44;


                codelist[48] = 0;
                codelist[49] = 1;
                codelist[50] = 2;
                codelist[51] = 3;
                codelist[52] = 4;
                codelist[53] = 5;
                codelist[54] = 6;
                codelist[55] = 7;
                codelist[56] = 8;
                codelist[57] = 9;
                codelist[199] = 11;
                codelist[194] = 10;
                codelist[200] = 12;
                codelist[129] = 13;
                codelist[202] = 14;
                codelist[203] = 15;
                codelist[204] = 16;
                codelist[141] = 17;
                codelist[205] = 18;
                codelist[206] = 19;
                codelist[207] = 20;
                codelist[208] = 21;
                codelist[209] = 22;
                codelist[210] = 23;
                codelist[142] = 24;
                codelist[211] = 25;
                codelist[212] = 26;
                codelist[213] = 27;
                codelist[214] = 28;
                codelist[216] = 29;
                codelist[217] = 30;
                codelist[218] = 31;
                codelist[219] = 32;
                codelist[221] = 33;
                codelist[222] = 34;
                codelist[152] = 35;
                codelist[223] = 35;
                codelist[144] = 36;
                codelist[225] = 37;
                codelist[227] = 38;
                codelist[228] = 39;
                codelist[230] = 40;
                codelist[229] = 41;
                codelist[237] = 42;
                codelist[193] = 43;
                codelist[32] = 44;
                codelist[220] = 45;

            }

            /// <summary>
            /// Create Correct Checksum byte
            /// </summary>
            [Browsable(false)]
            private Byte BSD(byte[] bytes, string s)
            {
                Byte[] SerialBuffer = Encoding.GetEncoding(1256).GetBytes(s.ToCharArray());
                byte b = 0;
                // Checksum over bytes[2] to the end. Before each byte, the running value is
                // rotated right by one bit, then the byte is added with 8-bit wraparound. Index 0
                // and the checksum slot at index 1 are left out, so the slot can be filled after
                // the sum.
                for (int i = 2; i < bytes.Length; i++)
                {
                    b = (byte)((b >> 1) + ((b & 1) << 7));
                    b += bytes[i];
                }
                return b;
            }

            /// <summary>
            /// Same rotate-and-add checksum over bytes[index] up to, but not including, position
            /// length, which is an end position rather than a count. An out-of-range position ends
            /// the loop through the catch, and the partial sum is returned.
            /// </summary>
            [Browsable(false)]
            private Byte BSD(byte[] bytes, int index, int length)
            {
                Byte b = new Byte();
                try
                {
                    for (int i = index; i < length; i++)
                    {
                        b = (Byte)((b >> 1) + ((b & 1) << 7));
                        b += bytes[i];
                    }
                }
                catch (Exception EX)
                {
                }

                return b;
            }
        }
}
