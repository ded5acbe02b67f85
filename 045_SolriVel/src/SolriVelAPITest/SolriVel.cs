/*
 * Builds short command frames for a device and passes each one to sendTOcom, one public method per
 * command. Apart from _SetKala, each method first asks isReadyForSendCommand and does nothing when
 * it reports false. Otherwise it calls _InitializForSendCommand with the command number and fills
 * a byte array: index 0 holds UniqueCodePC, index 2 the frame length and index 3 the same command
 * number, with the payload following. It then stores BSD of the array in index 1, turns the bytes
 * into chars with code page 1256 and sends them. The method returns what TeminatingSendCommand
 * gives back for the send result. Values wider than a byte are written low byte first.
 */
using System;
using System.IO.Ports;
namespace SolriVel
{
    public partial class SolriVel
    {
        #region SetCurrency
        /// <summary>
        /// Sends command 25 as a 5-byte frame whose only payload is Currency at index 4, copied
        /// unchanged; nothing here limits which of the 256 byte values is accepted.
        /// </summary>
        public bool _SetCurrency(Byte Currency)//20-آ
        {
            bool Success = false;
            // When isReadyForSendCommand reports false, nothing is initialised, built or sent and
            // the method returns false. A false result therefore does not tell the caller whether
            // the device was not ready or the send failed.
            if (isReadyForSendCommand() == true)
            {
                // The number passed here is the same one written at index 3 below; every method in
                // this file keeps the two equal, so a new or changed command must update both.
                _InitializForSendCommand(25);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                // The header layout is the same for every frame in this file: index 0 is
                // UniqueCodePC, index 2 is the total length including the four header bytes, and
                // index 3 is the command code. The payload starts at index 4.
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 25;
                RequestByte[4] = Currency;
                // BSD runs over the whole array after every other byte is set and while index 1
                // still holds its default 0. Any byte changed after this line would not be
                // reflected in the value stored at index 1.
                RequestByte[1] = BSD(RequestByte);
                // Code page 1256 is a single-byte encoding, so each byte becomes one char and the
                // char array length still equals RequestLen when both are handed to sendTOcom.
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                // The outcome of sendTOcom is only an input to TeminatingSendCommand on the next
                // line. That call's return value replaces it and becomes the method's result.
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetIdleText
        /// <summary>
        /// Sends command 26 as a bare 4-byte header with no payload. This method reads no reply
        /// itself; it returns only the bool from the send sequence.
        /// </summary>
        public bool _GetIdleText()//21
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(26);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 26;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetIdleText
        /// <summary>
        /// Sends command 27 with the idle text carried as one byte per value produced by
        /// FillConvertStringToCodeDesimal, starting at index 4.
        /// </summary>
        public bool _SetIdleText(string IdleText)//22-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(27);
                // The length is taken from the untrimmed text plus the 4 header bytes, and the
                // Byte cast wraps above 255: a 260-character text gives 264, which becomes 8. A
                // null IdleText throws here, before anything is sent.
                Byte RequestLen = (Byte)(IdleText.Length + 4);
                Byte[] RequestByte = new Byte[RequestLen];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 27;
                // Trimming happens after the length was fixed, so any removed leading or trailing
                // spaces leave zero bytes at the end of the frame instead of shortening it.
                string TmpStringN = IdleText.Trim();
                string OutPutString = "";
                // FillConvertStringToCodeDesimal fills OutPutString through the ref parameter. Its
                // result is split on commas and each piece is parsed with Convert.ToByte, so each
                // piece must be a decimal number from 0 to 255.
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] ByteArrayStrings = OutPutString.Split(',');
                // The empty catch absorbs FormatException or OverflowException from Convert.ToByte
                // and IndexOutOfRangeException when there are more values than slots. Values
                // written before the exception stay, the rest stay 0, and the frame is still sent.
                try
                {
                    for (int iCounter = 0; iCounter < ByteArrayStrings.Length; iCounter++)
                    {
                        // The break ends the copy after iCounter 200, so at most 201 values are
                        // copied, into indices 4 through 204.
                        if (iCounter > 200) break; //یعنی تا 200
                        RequestByte[iCounter + 4] = Convert.ToByte(ByteArrayStrings[iCounter]);
                    }
                }
                catch (Exception) { } //Invalide Cast From string to Byte[]
                // The checksum slot is filled only after the text bytes are in place, even when
                // the copy above stopped early.
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetIdleTime
        /// <summary>
        /// Sends command 28 as a 5-byte frame with IdleTime copied unchanged into index 4. No unit
        /// or range is applied here.
        /// </summary>
        public bool _SetIdleTime(Byte IdleTime)//23
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(28);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 28;
                RequestByte[4] = IdleTime;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetIdleMode
        /// <summary>
        /// Sends command 29 as a 5-byte frame with IdleMode copied unchanged into index 4. The
        /// meaning of each mode value is left to the device.
        /// </summary>
        public bool _SetIdleMode(Byte IdleMode)//24-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(29);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 29;
                RequestByte[4] = IdleMode;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }

            return Success;
        }
        #endregion
        #region SetIdleTextSpeed
        /// <summary>
        /// Sends command 30 as a 5-byte frame carrying IdleSpeed unchanged at index 4.
        /// </summary>
        public bool _SetIdleTextSpeed(Byte IdleSpeed)//25
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(30);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 30;
                RequestByte[4] = IdleSpeed;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetIdleTextDisplayType
        /// <summary>
        /// Sends command 31 as a 5-byte frame carrying IdleTextDisplayType unchanged at index 4.
        /// </summary>
        public bool _SetIdleTextDisplayType(Byte IdleTextDisplayType)//26
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(31);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 31;
                RequestByte[4] = IdleTextDisplayType;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SendWeightDataToPC
        /// <summary>
        /// Sends command 32 as a 5-byte frame carrying WeightDataToPC unchanged at index 4.
        /// </summary>
        public bool _SendWeightDataToPC(Byte WeightDataToPC)//27-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(32);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 32;
                RequestByte[4] = WeightDataToPC;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }

            return Success;
        }
        #endregion
        #region GetScaleNo
        /// <summary>
        /// Sends command 34 as a header-only 4-byte request. Any data the device returns is not
        /// read by this method.
        /// </summary>
        public bool _GetScaleNo()//28
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(34);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 34;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetScaleNo
        /// <summary>
        /// Sends command 35 as a 5-byte frame carrying ScaleNo at index 4. The readiness test is
        /// written without the == true used elsewhere, but it checks the same condition.
        /// </summary>
        public bool _SetScaleNo(Byte ScaleNo)//30-آ
        {
            bool Success = false;
            if (isReadyForSendCommand())
            {
                _InitializForSendCommand(35);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 35;
                RequestByte[4] = ScaleNo;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetBoothNo
        /// <summary>
        /// Sends command 36 as a header-only 4-byte request with no payload.
        /// </summary>
        public bool _GetBoothNo()//29
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(36);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 36;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetBoothNo
        /// <summary>
        /// Sends command 37 as a 5-byte frame carrying BoothNo unchanged at index 4.
        /// </summary>
        public bool _SetBoothNo(Byte BoothNo)//31-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(37);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 37;
                RequestByte[4] = BoothNo;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetLabelFirstMessage
        /// <summary>
        /// Sends command 38 as a header-only 4-byte request with no payload.
        /// </summary>
        public bool _GetLabelFirstMessage()//32
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(38);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 38;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetLabelFirstMessage
        /// <summary>
        /// Sends command 39 as a fixed 56-byte frame whatever the message length, leaving 52
        /// payload slots at indices 4 through 55. A shorter message leaves trailing zeros.
        /// </summary>
        public bool _SetLabelFirstMessage(string LabelFirstMessage)//33-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(39);
                // The frame size is fixed and not derived from the message, so the length byte at
                // index 2 is always 56.
                Byte RequestLen = (Byte)(56);
                Byte[] RequestByte = new Byte[RequestLen];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 39;
                string TmpStringN = LabelFirstMessage.Trim();
                string OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] ByteArrayStrings = OutPutString.Split(',');
                try
                {
                    for (int iCounter = 0; iCounter < ByteArrayStrings.Length; iCounter++)
                    {
                        // The break would only trigger at iCounter 57, but iCounter + 4 runs past
                        // index 55 when iCounter reaches 52. The IndexOutOfRangeException caught
                        // below ends the loop first, so at most 52 values are stored.
                        if (iCounter > 56) break;
                        RequestByte[iCounter + 4] = Convert.ToByte(ByteArrayStrings[iCounter]);
                    }
                }
                catch (Exception) { } //Invalide Cast From string to Byte[]
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetLabelLastMessage
        /// <summary>
        /// Sends command 40 as a header-only 4-byte request with no payload.
        /// </summary>
        public bool _GetLabelLastMessage()//34
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(40);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 40;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetLabelLastMessage
        /// <summary>
        /// Sends command 41 with the same fixed 56-byte layout and 52-value limit as the
        /// first-message setter. Only the command code differs.
        /// </summary>
        public bool _SetLabelLastMessage(string LabelLastMessage)//35-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(41);
                Byte RequestLen = (Byte)(56);
                Byte[] RequestByte = new Byte[RequestLen];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 41;
                string TmpStringN = LabelLastMessage.Trim();
                string OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] ByteArrayStrings = OutPutString.Split(',');
                try
                {
                    for (int iCounter = 0; iCounter < ByteArrayStrings.Length; iCounter++)
                    {
                        // As in the first-message setter, the array bound at index 55 is reached
                        // before this break, and the exception caught below stops the copy.
                        if (iCounter > 56) break;
                        RequestByte[iCounter + 4] = Convert.ToByte(ByteArrayStrings[iCounter]);
                    }
                }
                catch (Exception) { } //Invalide Cast From string to Byte[]
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetBarcodeDigitsPrint
        /// <summary>
        /// Sends command 42 with the flag encoded at index 4: true becomes 1 and false becomes 0.
        /// </summary>
        public bool _SetBarcodeDigitsPrint(Boolean Type)//36-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(42);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 42;
                RequestByte[4] = Convert.ToByte((Type == true) ? 1 : 0);
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetLabelDigitFaEn
        /// <summary>
        /// Sends command 43 with the flag at index 4 encoded as 1 or 0. Index 2 is filled from
        /// RequestLen here, which holds the same value 5 as the literal used elsewhere.
        /// </summary>
        public bool _SetLabelDigitFaEn(bool Type)//37-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(43);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 43;
                RequestByte[4] = Convert.ToByte((Type == true) ? 1 : 0);
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetLabelExitMode
        /// <summary>
        /// Sends command 44 with the flag at index 4 encoded as 1 for true and 0 for false.
        /// </summary>
        public bool _SetLabelExitMode(Boolean Type)//38-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(44);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 44;
                RequestByte[4] = Convert.ToByte((Type == true) ? 1 : 0);
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetResetLabelNumberMode
        /// <summary>
        /// Sends command 45 as a 5-byte frame with Mode copied unchanged into index 4. Unlike the
        /// boolean setters, any byte value passes through.
        /// </summary>
        public bool _SetResetLabelNumberMode(Byte Mode)//39-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(45);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 45;
                RequestByte[4] = Mode;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaCodeOfMemory
        /// <summary>
        /// Sends command 46 as a 5-byte request that names the memory key at index 4.
        /// </summary>
        public bool _GetKalaCodeOfMemory(Byte MemoryKey)//37
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(46);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 46;
                RequestByte[4] = MemoryKey;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetKalaCodeOfMemory
        /// <summary>
        /// Sends command 47 as a 7-byte frame: the memory key at index 4, then KalaCode as two
        /// bytes, low byte at index 5 and high byte at index 6.
        /// </summary>
        public bool _SetKalaCodeOfMemory(Byte MemoryKey, Int32 KalaCode)//40-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(47);
                Byte RequestLen = 7;
                Byte[] RequestByte = new Byte[7];
                // Only 16 bits of the Int32 survive. 1000 gives high 3 and low 232 (3*256+232).
                // 70000 gives 273 / 256... rather, 70000 / 256 is 273, which the Byte cast wraps
                // to 17, and 70000 % 256 is 112, so the device receives 17*256+112 = 4464.
                Byte HiByte = (Byte)(KalaCode / 256);
                Byte LoByte = (Byte)(KalaCode % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 7;
                RequestByte[3] = 47;
                RequestByte[4] = MemoryKey;
                RequestByte[5] = LoByte;
                RequestByte[6] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region DeleteDiscountGroups
        /// <summary>
        /// Sends command 49 as a header-only 4-byte request. The frame carries no selector, so the
        /// request is not limited to one group.
        /// </summary>
        public bool _DeleteDiscountGroups()//42
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(49);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 49;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region DeleteKalaGroups
        /// <summary>
        /// Sends command 50 as a header-only 4-byte request with no selector.
        /// </summary>
        public bool _DeleteKalaGroups()//43
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(50);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 50;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region DeleteKalaDatabase
        /// <summary>
        /// Sends command 51 as a header-only 4-byte request with no selector.
        /// </summary>
        public bool _DeleteKalaDatabase()//44
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(51);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 51;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region DeleteLabelDatabase
        /// <summary>
        /// Sends command 52 as a header-only 4-byte request with no selector.
        /// </summary>
        public bool _DeleteLabelDatabase()//46
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(52);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 52;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaGroup
        /// <summary>
        /// Sends command 53 as a 5-byte request naming the group number at index 4.
        /// </summary>
        public bool _GetKalaGroup(Byte kalaGroupNo)//45
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(53);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 53;
                RequestByte[4] = kalaGroupNo;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetKalaGroup
        /// <summary>
        /// Sends command 54 as a 28-byte frame: group number at index 4, activity flag at index 5
        /// (0xAA for true, 0x00 for false), and name values from index 6.
        /// </summary>
        public bool _SetKalaGroup(Byte KalaGroupNo, Boolean Activity, string Name)//47-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(54);
                Byte RequestLen = (Byte)(28);
                Byte[] RequestByte = new Byte[RequestLen];
                // Name is trimmed and converted before any header byte is set, so a null Name
                // throws here and nothing is sent.
                string TmpStringN = Name.Trim();
                string OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] ByteArrayStrings = OutPutString.Split(',');
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 54;
                RequestByte[4] = KalaGroupNo;
                RequestByte[5] = (Activity == true) ? (Byte)0xAA : (Byte)0x00;
                // This copy has no try/catch, so a FormatException or OverflowException from
                // Convert.ToByte propagates to the caller and the frame is never sent. The break
                // keeps the last write at index 27, the final slot, which allows up to 22 name
                // values.
                for (int iCounter = 0; iCounter < ByteArrayStrings.Length; iCounter++)
                {
                    if (iCounter > 21) break;
                    RequestByte[iCounter + 6] = Convert.ToByte(ByteArrayStrings[iCounter]);
                }
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetDiscountGroup
        /// <summary>
        /// Sends command 55 as a 5-byte request naming the discount group at index 4.
        /// </summary>
        public bool _GetDiscountGroup(Byte DiscountGroupNo)//48
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(55);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 55;
                RequestByte[4] = DiscountGroupNo;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetDiscountGroup
        /// <summary>
        /// Sends command 56 as a 26-byte frame: group number at index 4, DiscountPercent unchanged
        /// at index 5, and name values from index 6 through index 25.
        /// </summary>
        public bool _SetDiscountGroup(Byte DiscountGroupNo, Byte DiscountPercent, string Name)//49-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(56);
                Byte RequestLen = (Byte)(26);
                Byte[] RequestByte = new Byte[RequestLen];
                string TmpStringN = Name.Trim();
                string OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] ByteArrayStrings = OutPutString.Split(',');
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 56;
                RequestByte[4] = DiscountGroupNo;
                RequestByte[5] = DiscountPercent;
                try
                {
                    // The break would allow iCounter 20, but that maps to index 26, one past the
                    // end. The catch below absorbs that, so at most 20 name values are stored.
                    for (int iCounter = 0; iCounter < ByteArrayStrings.Length; iCounter++)
                    {
                        if (iCounter > 20) break;
                        RequestByte[iCounter + 6] = Convert.ToByte(ByteArrayStrings[iCounter]);
                    }
                }
                catch (Exception) { }
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetEmalTakhfif
        /// <summary>
        /// Sends command 57 as a header-only 4-byte request with no payload.
        /// </summary>
        public bool _GetEmalTakhfif()//51
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(57);
                Byte RequestLen = 4;
                Byte[] RequestByte = new Byte[4];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 4;
                RequestByte[3] = 57;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetEmalTakhfif
        /// <summary>
        /// Sends command 58 with the flag at index 4 encoded as 1 for true and 0 for false.
        /// </summary>
        public bool _SetEmalTakhfif(Boolean Type)//50-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(58);
                Byte RequestLen = 5;
                Byte[] RequestByte = new Byte[5];
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 5;
                RequestByte[3] = 58;
                RequestByte[4] = Convert.ToByte((Type == true) ? 1 : 0);
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region Properties
        #region GetKala
        /// <summary>
        /// Sends command 59 as a 6-byte request that identifies the item by Code, written low byte
        /// at index 4 and high byte at index 5.
        /// </summary>
        public bool _GetKala(Int16 Code)//52
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(59);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                // For Code 1000, the high byte is 3 and the low byte is 232. In the default
                // unchecked context, a negative code such as -1 gives high 0 (division truncates
                // toward zero) and low 255.
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 59;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaActive
        /// <summary>
        /// Sends command 60 as a 6-byte request with Code split into low and high bytes at indices
        /// 4 and 5.
        /// </summary>
        public bool _GetKalaActive(Int16 Code)//53
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(60);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 60;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaName
        /// <summary>
        /// Sends command 61 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaName(Int16 Code)//54
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(61);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 61;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaBarcode
        /// <summary>
        /// Sends command 62 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaBarcode(Int16 Code)//55
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(62);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 62;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaVaziat
        /// <summary>
        /// Sends command 63 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaVaziat(Int16 Code)//56
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(63);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 63;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaFiForosh
        /// <summary>
        /// Sends command 64 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaFiForosh(Int16 Code)//57
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(64);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 64;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }

            return Success;
        }
        #endregion
        #region GetKalaGorooh
        /// <summary>
        /// Sends command 65 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaGorooh(Int16 Code)//58
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(65);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 65;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaTarikhTolid
        /// <summary>
        /// Sends command 66 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaTarikhTolid(Int16 Code)//59
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(66);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 66;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaTarikhEngheza
        /// <summary>
        /// Sends command 67 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaTarikhEngheza(Int16 Code)//60
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(67);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 67;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaGoroohTakhfif
        /// <summary>
        /// Sends command 68 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaGoroohTakhfif(Int16 Code)//61
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(68);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 68;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region GetKalaSharh
        /// <summary>
        /// Sends command 69 as a 6-byte request with the item code little-endian at indices 4 and
        /// 5.
        /// </summary>
        public bool _GetKalaSharh(Int16 Code)//62
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(69);
                Byte RequestLen = 6;
                Byte[] RequestByte = new Byte[6];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 6;
                RequestByte[3] = 69;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetKala
        /// <summary>
        /// Sends command 70 as one 96-byte record. Code sits at 4–5, the active flag at 6, name at
        /// 7–36, barcode length at 37 and barcode at 38–50. Vaziat is at 51, price at 52–55 and
        /// Gorooh at 56. The production date fills 57–60, the expiry date 61–64, GoroohTakhfif 65
        /// and the description 66–95.
        /// </summary>
        public bool _SetKala(Int16 Code, Boolean Active, string Name, Byte LenBarcode, string Barcode, Byte Vaziat, Int64 FiForoosh, Byte Gorooh, Int32 YearTarikhTolid, Byte MonthTarikhTolid, Byte DayTarikhTolid, Int16 YearTarikhEngheza, Byte MonthTarikhEngheza, Byte DayTarikhEngheza, Byte GoroohTakhfif, string Sharh)//63-ي
        {
            bool Success = false;
            {
                _InitializForSendCommand(70);
                Byte RequestLen = (Byte)(96);
                Byte[] RequestByte = new Byte[RequestLen];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                // Both the name and the description are converted before any frame byte is
                // written. Name and Sharh must be non-null, or the call throws before sending.
                string TmpStringN = Name.Trim();
                string OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] NameByteArray = OutPutString.Split(',');
                TmpStringN = Sharh.Trim();
                OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] SharhByteArray = OutPutString.Split(',');
                #region PreBarcode
                // A barcode of exactly 8 or 13 characters is kept as given. Any other length,
                // including empty, is replaced by thirteen zeros, which the block at the
                // zero-barcode check later turns into the no-barcode marker.
                if (Barcode.Length != 8 && Barcode.Length != 13)
                    Barcode = "0000000000000";
                else if (Barcode.Length > 0)
                {
                    if (Barcode.Length <= 8)
                        while (Barcode.Length < 7)
                            Barcode = ("0" + Barcode).Trim();
                    else if (Barcode.Length <= 13)
                        while (Barcode.Length < 12)
                            Barcode = ("0" + Barcode).Trim();
                }
                // The LenBarcode argument is overwritten here, so the caller's value is never
                // used. The byte sent is 8 or 13, the length after normalisation.
                LenBarcode = Convert.ToByte(Barcode.Length);
                #endregion
                // FillConvertBarcodeStringToDigit supplies the digit bytes. Up to 13 of them are
                // copied to indices 38 through 50, and an 8-digit barcode leaves the remaining
                // slots 0.
                byte[] BarcodeByteArray = FillConvertBarcodeStringToDigit(Barcode);
                #region PreFiForoosh
                // The price is split into four base-256 digits. For 1,500,000: HH is 0, HL is 22,
                // LH is 227 and LL is 96, since 22*65536 + 227*256 + 96 = 1,500,000. Above
                // 4,294,967,295 the Byte cast on HH drops the higher bits.
                long ForoushTmp = FiForoosh;
                byte FiForooshHH = (byte)(ForoushTmp / 16777216);
                ForoushTmp = ForoushTmp % 16777216;
                byte FiForooshHL = (byte)(ForoushTmp / 65536);
                ForoushTmp = ForoushTmp % 65536;
                byte FiForooshLH = (byte)(ForoushTmp / 256);
                ForoushTmp = ForoushTmp % 256;
                byte FiForooshLL = (byte)(ForoushTmp);
                #endregion
               
                // Each year is split into high and low bytes: 1500 gives high 5 and low 220 (5*256
                // + 220).
                byte YearTrhTolidHi = (Byte)(YearTarikhTolid / 256);
                byte YearTrhTolidLo = (Byte)(YearTarikhTolid % 256);
                byte YearTrhEnghezaHi = (Byte)(YearTarikhEngheza / 256);
                byte YearTrhEnghezaLo = (Byte)(YearTarikhEngheza % 256);

                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = RequestLen;
                RequestByte[3] = 70;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                // Active is encoded as 0xAA and inactive as 0xFF, unlike the group setter, which
                // uses 0x00 for inactive.
                RequestByte[6] = (Active == true) ? (byte)0xAA : (byte)0xff;
                // Up to 30 name values go to indices 7 through 36, and unused slots stay 0. There
                // is no try/catch here, so a piece that Convert.ToByte rejects throws to the
                // caller before sending.
                for (int iCounter = 0; iCounter < 30; iCounter++)
                {
                    if (iCounter < NameByteArray.Length)
                        RequestByte[iCounter + 7] = Convert.ToByte(NameByteArray[iCounter]);
                }
                RequestByte[37] = LenBarcode;
                for (int iCounter = 0; iCounter < 13; iCounter++)
                {
                    if (iCounter < BarcodeByteArray.Length)
                        RequestByte[iCounter + 38] = BarcodeByteArray[iCounter];
                }
                // The zero barcode, produced by normalisation or passed in directly, is sent as
                // length 0 with 0xFF in the last barcode slot at index 50.
                if (Barcode== "0000000000000")
                {
                    RequestByte[37] = 0;
                    RequestByte[50] = 0xff;
                    

                }
                // The remaining single-byte fields are written at fixed offsets unchanged, with
                // the price stored low byte first at 52 to 55.
                RequestByte[51] = Vaziat;
                RequestByte[52] = FiForooshLL;
                RequestByte[53] = FiForooshLH;
                RequestByte[54] = FiForooshHL;
                RequestByte[55] = FiForooshHH;
                RequestByte[56] = Gorooh;
                // Each date is stored as day, month, then the year low byte and year high byte.
                // The expiry date follows the same order at 61 to 64.
                RequestByte[57] = DayTarikhTolid;
                RequestByte[58] = MonthTarikhTolid;
                RequestByte[59] = YearTrhTolidLo;
                RequestByte[60] = YearTrhTolidHi;
                RequestByte[61] = DayTarikhEngheza;
                RequestByte[62] = MonthTarikhEngheza;
                RequestByte[63] = YearTrhEnghezaLo;
                RequestByte[64] = YearTrhEnghezaHi;
                RequestByte[65] = GoroohTakhfif;
                // The description loop runs only when the untrimmed Sharh is non-empty. It copies
                // up to 30 values into 66 through 95, the last slot of the frame.
                if (Sharh.Length > 0)
                    for (int iCounter = 0; iCounter < 30; iCounter++)
                    {
                        if (iCounter < SharhByteArray.Length)
                            RequestByte[iCounter + 66] = Convert.ToByte(SharhByteArray[iCounter]);
                    }
                // BSD runs only after the full 96-byte record, including the description, has been
                // written.
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetKalaActive
        /// <summary>
        /// Sends command 71 as a 7-byte frame: the item code low byte first at indices 4 and 5,
        /// then 0xAA for active or 0xFF for inactive at index 6.
        /// </summary>
        public bool _SetKalaActive(Int16 Code, bool Active)//64-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(71);
                Byte RequestLen = 7;
                Byte[] RequestByte = new Byte[7];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 7;
                RequestByte[3] = 71;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                RequestByte[6] = (Active == true) ? (byte)0xAA : (byte)0xff;
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #region SetKalaName
        /// <summary>
        /// Sends command 72 as a 36-byte frame with the item code at indices 4 and 5 and the name
        /// values from index 6 through index 35.
        /// </summary>
        public bool _SetKalaName(Int16 Code, string Name)//65-آ
        {
            bool Success = false;
            if (isReadyForSendCommand() == true)
            {
                _InitializForSendCommand(72);
                Byte RequestLen = (Byte)(36);
                Byte[] RequestByte = new Byte[RequestLen];
                Byte HiByte = (Byte)(Code / 256);
                Byte LoByte = (Byte)(Code % 256);
                byte[] NameByteArray = System.Text.Encoding.GetEncoding(1256).GetBytes(Name);
                string TmpStringN = Name.Trim();
                string OutPutString = "";
                FillConvertStringToCodeDesimal(TmpStringN, ref OutPutString);
                string[] ByteArrayStrings = OutPutString.Split(',');
                RequestByte[0] = UniqueCodePC;
                RequestByte[2] = 36;
                RequestByte[3] = 72;
                RequestByte[4] = LoByte;
                RequestByte[5] = HiByte;
                try
                {
                    // The break would allow iCounter 30, which maps to index 36, past the end. The
                    // catch below absorbs that, so at most 30 name values are stored and a
                    // conversion error leaves later slots 0 while still sending.
                    for (int iCounter = 0; iCounter < ByteArrayStrings.Length; iCounter++)
                    {
                        if (iCounter > 30) break;
                        RequestByte[iCounter + 6] = Convert.ToByte(ByteArrayStrings[iCounter]);
                    }
                }
                catch (Exception) { } //Invalide Cast From string to Byte[]
                RequestByte[1] = BSD(RequestByte);
                char[] RequestChar = System.Text.Encoding.GetEncoding(1256).GetChars(RequestByte);
                Success = sendTOcom(RequestLen, RequestChar);
                Success = TeminatingSendCommand(Success);
            }
            return Success;
        }
        #endregion
        #endregion
    }
}
