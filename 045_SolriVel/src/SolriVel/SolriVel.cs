/*
 * Talks to a scale device over TCP or a serial port. A background loop watches whether the device
 * is still reporting, and a set of methods builds and sends request frames. Every send method
 * follows the same order: prepare shared command state through an Initializ helper, fill a byte
 * frame, turn it into chars with code page 1256, hand it to sendTOcom, then let
 * TeminatingSendCommand wait for the reply and clear OCXBusy. There are two frame formats: an
 * older five-byte one ending in a CRC, and a newer one headed by UniqueCodePC, a BSD checksum, the
 * frame length and the command number. NewVersion and isNewProtocol, set in _ModelName from the
 * reported model code, choose between them in several callers.
 */
using System;

namespace SolriVel
{
	public partial class SolriVel
	{
		/// <summary>
		/// Never returns, so calling it blocks that thread for good. Each pass waits about 5.5
		/// seconds. While isActive is true, a pass re-derives isActive, isAvailable and the
		/// transport flag, and during hour 2 it pushes the Persian-calendar date and time to the
		/// device. Once isActive becomes false, passes skip every check until other code sets it
		/// again.
		/// </summary>
		public void checkScaleAvailibility()
		{
			// Holds whole seconds since lastOnlineCheck. Any value above 80 counts as the device
			// having gone silent.
			int tempScaleOnlineCheckInterval = 0;
			while (true)
			{
				System.Threading.Thread.Sleep(1);
				if (isActive)
				{
					try
					{
						DateTime now = DateTime.Now;
						// Math.Min caps the double at int.MaxValue before the cast, so a very old
						// lastOnlineCheck cannot overflow the int. Example: a last check 95.7
						// seconds ago gives 95, which is above 80, so the device is marked
						// inactive.
						tempScaleOnlineCheckInterval = (int)Math.Min((now - lastOnlineCheck).TotalSeconds, int.MaxValue);
						// Seeds isAvailable from the stored flag of the current transport: TCP
						// when addressIP is non-empty, the serial port otherwise. The branches
						// below then overwrite it.
						if (addressIP.Length > 0)
							isAvailable = isActiveIPport;
						else
							isAvailable = isPortOpen;

						if (addressIP.Length > 0)
						{
							// A TcpClient whose Client socket is null clears all three flags, and
							// so does one that is no longer Connected. A connected client still
							// counts as offline once lastOnlineCheck is more than 80 seconds old.
							if (tcpClient.Client != null)
							{
								if (!tcpClient.Connected)
								{
									isActiveIPport = false;
									isAvailable = false;
									isActive = false;
								}
								else
								{
									if (tempScaleOnlineCheckInterval > 80)
									{
										isAvailable = false;
										isActive = false;
									}
									else
									{
										// Connected and heard from within 80 seconds, so every
										// flag goes back to true, including isActiveIPport.
										isActive = true;
										isActiveIPport = true;
										isAvailable = true;
									}
								}
							}
							else
							{
								isActiveIPport = false;
								isAvailable = false;
								isActive = false;
							}
						}
						else
						{
							// The serial transport has no socket state to inspect, so the
							// 80-second rule alone decides. Within that window isPortOpen is set
							// back to true.
							if (tempScaleOnlineCheckInterval > 80)
							{
								isAvailable = false;
								isActive = false;
							}
							else
							{
								isActive = true;
								isPortOpen = true;
								isAvailable = true;
							}
						}
						if (isActive)
						{
							// Runs on every pass during the 2 o'clock hour of local time. A write
							// that returns true sets flagWriteDateForScale, which stops repeats. A
							// failed write leaves the flag false, so the next pass about 5.5
							// seconds later tries again.
							if (System.DateTime.Now.Hour == 2)
							{
								if (!flagWriteDateForScale)
								{
									System.Globalization.PersianCalendar calendar = new System.Globalization.PersianCalendar();
									DateTime today = DateTime.Now;
									// Each part is formatted to digits and parsed back, which
									// yields the same number. The year fits a ushort, and month,
									// day, hour, minute and second each fit a byte.
									ushort CurrentYear = Convert.ToUInt16(calendar.GetYear(today).ToString("#0000"));
									byte CurrentMonth = Convert.ToByte(calendar.GetMonth(today).ToString("#00"));
									byte CurrentDay = Convert.ToByte(calendar.GetDayOfMonth(today).ToString("#00"));
									byte CurrentHour = Convert.ToByte(calendar.GetHour(today).ToString("#00"));
									byte CurrentMin = Convert.ToByte(calendar.GetMinute(today).ToString("#00"));
									byte CurrentSecond = Convert.ToByte(calendar.GetSecond(today).ToString("#00"));

									// isNewProtocol, set in _ModelName, picks the command.
									// _SetDateClock takes seconds and a mode of 1. WriteClockDate
									// takes the minute first and no seconds.
									if (isNewProtocol) flagWriteDateForScale = _SetDateClock(CurrentYear, CurrentMonth, CurrentDay, 1, CurrentHour, CurrentMin, CurrentSecond);
									else flagWriteDateForScale = WriteClockDate(CurrentMin, CurrentHour, CurrentDay, CurrentMonth, CurrentYear);
								}
							}
						}
					}
					catch (Exception)
					{
						// Any exception while checking or writing marks the device offline. From
						// then on, passes skip everything until isActive is set again elsewhere.
						isActiveIPport = false;
						isAvailable = false;
						isActive = false;
					}
				}
				try
				{
					// The 5.5-second wait sits outside the isActive test, so the loop keeps its
					// pace even while inactive. The empty catch keeps an interrupted sleep from
					// ending the loop.
					System.Threading.Thread.Sleep(5500);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Turns the model code reported by the device into ModelName, MemoryCapacity and the
		/// protocol flags. Every listed code returns true. Any other code returns false with
		/// ModelName cleared. Code 0 only sets NewVersion and leaves name, capacity and
		/// isNewProtocol untouched.
		/// </summary>
		private bool _ModelName(byte ScaleModelNumber)
		{
			bool functionReturnValue = false;
			// Scale Model Name

			switch (ScaleModelNumber)
			{
				// Capacity depends on the firmware value Version1 and, from 130 up, on the board
				// value VersionBord. Example: Version1 47 is above 46, outside 50–54 and below
				// 130, so it falls to the final else and gets 1015. Version1 130 with VersionBord
				// 5 gives 1050. VersionBord 3 matches neither branch and leaves MemoryCapacity as
				// it was.
				case 10:
					if (Version1 <= 46)
						MemoryCapacity = 350;
					else if (Version1 == 53 || Version1 == 54 || Version1 == 126 || Version1 == 127 || Version1 == 128)
						MemoryCapacity = 315;
					else if (Version1 == 50 || Version1 == 51 || Version1 == 52)
						MemoryCapacity = 1015;
					else if (Version1 >= 130)
					{
						if (VersionBord == 4)
							MemoryCapacity = 350;
						else if (VersionBord >= 5)
							MemoryCapacity = 1050;
					}
					else
						MemoryCapacity = 1015;

					ModelName = "MDS11000";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 12:
					// From Version1 131 up, only VersionBord 4 assigns a capacity (350); any other
					// board keeps the previous MemoryCapacity. Below 131 the capacity is 10.
					if (Version1 >= 131)
					{
						if (VersionBord == 4)
							MemoryCapacity = 350;
					}
					else
						MemoryCapacity = 10;
					ModelName = "MDS13000";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 13:
					if (Version1 >= 131)
					{
						if (VersionBord == 4)
							MemoryCapacity = 350;
					}
					else
						MemoryCapacity = 10; // با توجه به جدول
					ModelName = "MDS13000T";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 14:
					// Same pattern as code 10, but the 350 band runs up to Version1 52 and 125
					// joins the 315 list. So the 50–52 values that code 10 maps to 1015 get 350
					// here.
					if (Version1 <= 52)
						MemoryCapacity = 350;
					else if (Version1 == 53 || Version1 == 54 || Version1 == 125 || Version1 == 126 || Version1 == 127 || Version1 == 128)
						MemoryCapacity = 315;
					else if (Version1 >= 130)
					{
						if (VersionBord == 4)
							MemoryCapacity = 350;
						else if (VersionBord >= 5)
							MemoryCapacity = 1050;
					}
					else
						MemoryCapacity = 1015;
					ModelName = "MDS14000";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 16:
					// Like code 10 except the 350 band ends at Version1 27. Version1 28 through
					// 52, 55 through 125, and 129 all fall to 1015.
					if (Version1 <= 27)
						MemoryCapacity = 350;
					else if (Version1 == 53 || Version1 == 54 || Version1 == 126 || Version1 == 127 || Version1 == 128)
						MemoryCapacity = 315;
					else if (Version1 >= 130)
					{
						if (VersionBord == 4)
							MemoryCapacity = 350;
						else if (VersionBord >= 5)
							MemoryCapacity = 1050;
					}
					else
						MemoryCapacity = 1015;
					ModelName = "MDS15000A";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 17:
					if (Version1 <= 33)
						MemoryCapacity = 350;
					else if (Version1 == 53 || Version1 == 54 || Version1 == 125 || Version1 == 126 || Version1 == 127 || Version1 == 128)
						MemoryCapacity = 315;
					else if (Version1 >= 130)
					{
						if (VersionBord == 4)
							MemoryCapacity = 350;
						else if (VersionBord >= 5)
							MemoryCapacity = 1050;
					}
					else
						MemoryCapacity = 1015;
					ModelName = "MDS15000AP";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 18:
					// Uses the bands of code 16 but smaller capacities throughout: 180, 306, 342,
					// 1044 and 1008.
					if (Version1 <= 27)
						MemoryCapacity = 180;
					else if (Version1 == 53 || Version1 == 54 || Version1 == 126 || Version1 == 127 || Version1 == 128)
						MemoryCapacity = 306;
					else if (Version1 >= 130)
					{
						if (VersionBord == 4)
							MemoryCapacity = 342;
						else if (VersionBord >= 5)
							MemoryCapacity = 1044;
					}
					else
						MemoryCapacity = 1008;
					ModelName = "MDS15000B";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				case 19:
					// Adds a separate band for Version1 32 and 33 at 342, and the 306 list
					// includes 125.
					if (Version1 <= 31)
						MemoryCapacity = 180;
					else if (Version1 == 32 || Version1 == 33)
						MemoryCapacity = 342;
					else if (Version1 == 53 || Version1 == 54 || Version1 == 125 || Version1 == 126 || Version1 == 127 || Version1 == 128)
						MemoryCapacity = 306;
					else if (Version1 >= 130)
					{
						if (VersionBord == 4)
							MemoryCapacity = 342;
						else if (VersionBord >= 5)
							MemoryCapacity = 1044;
					}
					else
						MemoryCapacity = 1008;
					ModelName = "MDS15000BP";
					isNewProtocol = false;
					functionReturnValue = true;
					break;
				// Codes 20, 30 and 40 set isNewProtocol, clear NewVersion and use a fixed capacity
				// of 10000 whatever the version values are.
				case 20:
					MemoryCapacity = 10000;
					ModelName = "MDS14000 PLUS";
					isNewProtocol = true;
                    NewVersion = false;
					functionReturnValue = true;
					break;
				case 30:
					MemoryCapacity = 10000;
					ModelName = "MDS15000 PLUS";
					isNewProtocol = true;
                    NewVersion = false;
					functionReturnValue = true;
					break;
				case 40:
					MemoryCapacity = 10000;
					ModelName = "MDS20000";
					isNewProtocol = true;
                    NewVersion = false;
					functionReturnValue = true;
					break;
                // Reports success without naming the model, so ModelName, MemoryCapacity and
                // isNewProtocol keep whatever earlier calls set.
                case 0:
                    NewVersion = true;
                    functionReturnValue = true;
                    break;
				// Returns false and clears only ModelName. MemoryCapacity, isNewProtocol and
				// NewVersion stay as they were.
				default:
					ModelName = "";
					break;
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Converts one key code from the device to text through the Scale2ShopDir table, decoding
		/// the byte with code page 1256. Example: key 3 reads table byte 51 and yields "3". Codes
		/// with no entry of their own give a space, because FillScal2ShopDir first fills every slot
		/// with 32.
		/// </summary>
		public string ConvertScal2ShopDir(byte KeyID)
		{
			string converted = "";
			// Key 46 is the one code that expands to two characters, so it bypasses the one-byte
			// table.
			if (KeyID != 46)
			{
				byte[] x = new byte[1];
				// KeyID is a byte, so any value falls inside the 256 slots that FillScal2ShopDir
				// writes.
				x[0] = Scale2ShopDir[KeyID];
				converted = System.Text.Encoding.GetEncoding(1256).GetString(x);
			}
			else
			{
				byte[] x = new byte[2];
				//0xE1; //ل
				x[0] = 225;
				//0xC7; //ا
				x[1] = 199;
				converted = System.Text.Encoding.GetEncoding(1256).GetString(x);
			}
			return (converted);
		}

		/// <summary>
		/// Has an empty body, so the SaveLog calls in TrueSerial and ReadDisplay discard their
		/// messages.
		/// </summary>
		public void SaveLog(string logMessage)
		{
		}
		/// <summary>
		/// Supplies every byte that ConvertScal2ShopDir reads, so it has to run before any
		/// conversion. It writes indexes 0 to 255, so Scale2ShopDir must hold at least 256 entries.
		/// </summary>
		private void FillScal2ShopDir()
		{
			// Defaults every slot to 32, so codes above 45 map to a space.
			for (int i = 0; i < 256; i++)
				Scale2ShopDir[i] = 32;
			Scale2ShopDir[0] = 48; //0
			Scale2ShopDir[1] = 49; //1
			Scale2ShopDir[2] = 50; //2
			Scale2ShopDir[3] = 51; //3
			Scale2ShopDir[4] = 52; //4
			Scale2ShopDir[5] = 53; //5
			Scale2ShopDir[6] = 54; //6
			Scale2ShopDir[7] = 55; //7
			Scale2ShopDir[8] = 56; //8
			Scale2ShopDir[9] = 57; //9
			// Codes 10 to 45 hold code page 1256 byte values. Codes 42 and 43 share the same byte,
			// and 44 is a space.
			Scale2ShopDir[10] = 194;
			Scale2ShopDir[11] = 199;//ALEF
			if (Model == 3)
			{
				Scale2ShopDir[10] = 194;
				Scale2ShopDir[11] = 199;//ALEF
			}
			Scale2ShopDir[12] = 200;
			Scale2ShopDir[13] = 129;
			Scale2ShopDir[14] = 202;
			Scale2ShopDir[15] = 203;
			Scale2ShopDir[16] = 204;
			Scale2ShopDir[17] = 141;
			Scale2ShopDir[18] = 205;
			Scale2ShopDir[19] = 206;
			Scale2ShopDir[20] = 207;
			Scale2ShopDir[21] = 208;
			Scale2ShopDir[22] = 209;
			Scale2ShopDir[23] = 210;
			Scale2ShopDir[24] = 142;
			Scale2ShopDir[25] = 211;
			Scale2ShopDir[26] = 212;
			Scale2ShopDir[27] = 213;
			Scale2ShopDir[28] = 214;
			Scale2ShopDir[29] = 216;//TOAD
			Scale2ShopDir[30] = 217;//ZOAD
			Scale2ShopDir[31] = 218;//AYN
			Scale2ShopDir[32] = 219;//GHEYEN
			Scale2ShopDir[33] = 221;//FEH
			Scale2ShopDir[34] = 222;//GHAF
			Scale2ShopDir[35] = 152;
			Scale2ShopDir[36] = 144;
			Scale2ShopDir[37] = 225;
			Scale2ShopDir[38] = 227;
			Scale2ShopDir[39] = 228;
			Scale2ShopDir[40] = 230;
			Scale2ShopDir[41] = 229;
			Scale2ShopDir[42] = 237;
			Scale2ShopDir[43] = 237;
			Scale2ShopDir[44] = 32;//SPACE
			Scale2ShopDir[45] = 220;
		}

		/// <summary>
		/// Normalises a serial string. It trims the string, drops a leading PreBar, then accepts
		/// only six digits, or ten characters made of six digits, a hyphen and three digits. A
		/// six-digit serial is padded with "0000" to ten characters. Anything else gives an empty
		/// string. Example: "123456" gives "1234560000", "123456-789" comes back unchanged, and
		/// "1234567890" fails because index 6 is not a hyphen.
		/// </summary>
		public string TrueSerial(string SerialNo)
		{
			byte i;
			string strTmp;

			string truSer = "";
			string strRoleSerial = SerialNo;
			truSer = "";
			strRoleSerial = strRoleSerial.Trim();

			i = (byte) (PreBar.Length);
			// The prefix is removed only when the string starts with it; a later occurrence stays
			// in place.
			if (strRoleSerial.IndexOf(PreBar) == 0)
			{
				strRoleSerial = strRoleSerial.Substring(i);
			}

			i = (byte) (strRoleSerial.Length);
			// Only lengths 6 and 10 get through; the middle clause rejects 7 to 9.
			if ((i < 6) || (i > 10) || ((i > 6) && (i < 10)))
			{
				return "";
			}

			bool flag = true;
			// Any bad character sets flag to false, but the loop still runs to the end.
			if ((i == 6) || (i == 10))
			{
				for (int j = 0; j < i; j++)
				{
					strTmp = strRoleSerial.Substring(j, 1);
					// Index 6 exists only in the ten-character form, so a six-character serial is
					// checked for digits alone.
					if (j == 6)
					{
						if (strTmp != "-")
						{
							flag = false;
						}
					}
					else
					{
						if ("0123456789".IndexOf(strTmp) < 0)
						{
							flag = false;
						}
					}
				}
				if (flag)
				{

					truSer = strRoleSerial;
					if (i == 6)
					{
						truSer += "0000";
					}
				}
			}
			SaveLog("TrueSerial" + truSer);
			return truSer;
		}

		/// <summary>
		/// Requests the device description. With NewVersion it sends command 17 in the four-byte
		/// frame; otherwise it sends command 8 in the five-byte frame. The result is false if
		/// sending fails, and otherwise whatever waiting for the reply returns.
		/// </summary>
		public bool ReadDescription()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
                if (NewVersion)
                {
                    _InitializForSendCommand(17);
                    byte CommandLen = 4;
                    byte[] getDescription = new byte[4];
                    byte command = 17;
                    getDescription[0] = UniqueCodePC;
                    getDescription[2] = CommandLen;
                    getDescription[3] = command;
                    // BSD runs after the code, length and command bytes are set, while byte 1 is
                    // still zero. Writing byte 1 earlier would change the input BSD sees.
                    getDescription[1] = BSD(getDescription, "");
                    // Code page 1256 is single-byte, so the char array has as many elements as the
                    // frame passed as CommandLen.
                    char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(getDescription);
                    functionReturnValue = sendTOcom(CommandLen, str);
                    // TeminatingSendCommand waits for a reply only when the send succeeded, and it
                    // clears OCXBusy either way.
                    functionReturnValue = TeminatingSendCommand(functionReturnValue);
                }
                else
                {
                    InitializForSendCommand(8);
                    byte CommandLen = 5;
                    byte[] getDescription = new byte[5];
                    byte command = 8;
                    // Older frame layout: two zero bytes, the command, its length from the
                    // commands table, then the CRC of those four bytes.
                    getDescription[0] = 0;
                    getDescription[1] = 0;
                    getDescription[2] = command;
                    getDescription[3] = commands[command].commandLen;
                    getDescription[4] = CRC(getDescription[0], getDescription[1], getDescription[2], getDescription[3]);
                    char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(getDescription);
                    functionReturnValue = sendTOcom(CommandLen, str);
                    functionReturnValue = TeminatingSendCommand(functionReturnValue);
                }
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Same shape as ReadDescription, but both frame formats use command 15.
		/// </summary>
		public bool ReadScaleInfo()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
                if (NewVersion)
                {
                    _InitializForSendCommand(15);
                    byte CommandLen = 4;
                    byte[] getInfo = new byte[4];
                    byte command = 15;
                    getInfo[0] = UniqueCodePC;
                    getInfo[2] = CommandLen;
                    getInfo[3] = command;
                    getInfo[1] = BSD(getInfo, "");
                    char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(getInfo);
                    functionReturnValue = sendTOcom(CommandLen, str);
                    functionReturnValue = TeminatingSendCommand(functionReturnValue);
                }
                else
                {
                    InitializForSendCommand(15);
                    byte CommandLen = 5;
                    byte[] getInfo = new byte[5];
                    byte command = 15;
                    getInfo[0] = 0;
                    getInfo[1] = 0;
                    getInfo[2] = command;
                    getInfo[3] = commands[command].commandLen;
                    getInfo[4] = CRC(getInfo[0], getInfo[1], getInfo[2], getInfo[3]);
                    char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(getInfo);
                    functionReturnValue = sendTOcom(CommandLen, str);
                    functionReturnValue = TeminatingSendCommand(functionReturnValue);
                }
			}
			return functionReturnValue;
		}

		public bool isReadyForSendRDM()
		{
			return true;
		}

		/// <summary>
		/// Returns true unconditionally, so the readiness guard in every send method shown here
		/// always passes.
		/// </summary>
		public bool isReadyForSendCommand()
		{
			return true;
		}

		/// <summary>
		/// The local starts false and is immediately set true, so this also always returns true.
		/// </summary>
		public bool isReadyForSendCommand2()
		{
			bool isReadyForSendCommand = false;
			isReadyForSendCommand = true;
			return isReadyForSendCommand;
		}

		/// <summary>
		/// Prepares shared state for a table-driven command. It resets through
		/// ResetStatusForActivate, marks OCXBusy, and copies length, ack count, ack length and
		/// delay from commands into the Current fields. command must be a valid index into
		/// commands.
		/// </summary>
		private void InitializForSendRDMCommand(byte command)
		{
			ResetStatusForActivate(); // همه فرمان ها را پاک کو اعلام خالي ودن بافر ارسال
			OCXBusy = true;

			CurrentCommand = command;
			CurrentCommandLen = commands[CurrentCommand].commandLen;
			CurrentAckNo = commands[CurrentCommand].ackNo;
			CurrentAckLen = commands[CurrentCommand].ackPackLen;
			SpecialDelay = (ushort) (commands[CurrentCommand].specialDelay);
		}

		/// <summary>
		/// Same as InitializForSendRDMCommand except that it resets with ResetStatus. The five-byte
		/// frames use it, and so does _SetDivision.
		/// </summary>
		private void InitializForSendCommand(byte command)
		{
			ResetStatus(); // همه فرمان ها را پاک کو اعلام خالي ودن بافر ارسال
			OCXBusy = true;

			CurrentCommand = command;
			CurrentCommandLen = commands[CurrentCommand].commandLen;
			CurrentAckNo = commands[CurrentCommand].ackNo;
			CurrentAckLen = commands[CurrentCommand].ackPackLen;
			SpecialDelay = (ushort) (commands[CurrentCommand].specialDelay);
		}

        /// <summary>
        /// Preparation for newer frames sets only OCXBusy and CurrentCommand after the reset.
        /// CurrentCommandLen, CurrentAckNo, CurrentAckLen and SpecialDelay keep whatever the last
        /// table-driven command left.
        /// </summary>
        private void _InitializForSendCommand(byte command)
        {
            ResetStatus(); // همه فرمان ها را پاک کو اعلام خالي ودن بافر ارسال
            OCXBusy = true;
            CurrentCommand = command;
        }

		/// <summary>
		/// A failed send returns false without waiting; a good one returns what WaitForResponse
		/// reports. OCXBusy is cleared on every path, and the result is also stored in
		/// terminateCommand.
		/// </summary>
		private bool TeminatingSendCommand(bool flag)
		{
			bool _terminateCommand = flag;
			if (flag)
			{
				if (WaitForResponse())
				{
					_terminateCommand = true;
					OCXBusy = false;
				}
				else
				{
					_terminateCommand = false;
					OCXBusy = false;
				}
			}
			else
				OCXBusy = false;
			terminateCommand = _terminateCommand;
			return terminateCommand;
		}

        /// <summary>
        /// Marked non-browsable and sends only the older frame. When protectState is false it
        /// records error 41 under this method's name and returns false without sending.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public bool ReadLockTimer()
		{
			bool functionReturnValue = false;
			if (!protectState)
			{
				SetErrComment("ReadLockTimer", 41);
				return functionReturnValue;
			}

            if (isReadyForSendCommand())
            {
                InitializForSendCommand(2);

                byte CommandLen = 5;
                byte[] lockTimer = new byte[5];
                byte command = 2;
                lockTimer[0] = 0;
                lockTimer[1] = 0;
                lockTimer[2] = command;
                lockTimer[3] = commands[command].commandLen;
                lockTimer[4] = CRC(lockTimer[0], lockTimer[1], lockTimer[2], lockTimer[3]);

                char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(lockTimer);

                functionReturnValue = sendTOcom(CommandLen, str);
                functionReturnValue = TeminatingSendCommand(functionReturnValue);
            }
			return functionReturnValue;
		}

        /// <summary>
        /// With NewVersion it sends command 96 in the four-byte frame and skips the protectState
        /// check. Otherwise it acts like ReadLockTimer with command 5, including error 41 when
        /// protectState is false.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ReadLockTimerPass()
        {
            bool functionReturnValue = false;
            byte CommandLen = 5;

            if (NewVersion)
            {
                if (isReadyForSendCommand())
                {
                    _InitializForSendCommand(96);

                    CommandLen = 4;
                    byte[] lockTimer = new byte[CommandLen];
                    lockTimer = new byte[4];
                    byte command = 96;
                    lockTimer[0] = UniqueCodePC;
                    lockTimer[2] = CommandLen;
                    lockTimer[3] = command;
                    lockTimer[1] = BSD(lockTimer, "");

                    char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(lockTimer);

                    functionReturnValue = sendTOcom(CommandLen, str);
                    functionReturnValue = TeminatingSendCommand(functionReturnValue);
                }
            }
            else
            {
                if (!protectState)
                {
                    SetErrComment("ReadLockTimerPass", 41);
                    return functionReturnValue;
                }


                if (isReadyForSendCommand())
                {
                    InitializForSendCommand(5);
                    CommandLen = 5;
                    byte[] lockTimer = new byte[5];
                    byte command = 5;
                    lockTimer[0] = 0;
                    lockTimer[1] = 0;
                    lockTimer[2] = command;
                    lockTimer[3] = commands[command].commandLen;
                    lockTimer[4] = CRC(lockTimer[0], lockTimer[1], lockTimer[2], lockTimer[3]);

                    char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(lockTimer);

                    functionReturnValue = sendTOcom(CommandLen, str);
                    functionReturnValue = TeminatingSendCommand(functionReturnValue);
                }
            }
            return functionReturnValue;
        }

		/// <summary>
		/// Sends command 24 in the five-byte frame whatever NewVersion holds.
		/// </summary>
		public bool ReadDisplay()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				SaveLog("isReadyForSendCommand = true");
				InitializForSendCommand(24);

				byte CommandLen = 5;
				byte[] Display = new byte[5];
				byte command = 24;
				Display[0] = 0;
				Display[1] = 0;
				Display[2] = command;
				Display[3] = commands[command].commandLen;
				Display[4] = CRC(Display[0], Display[1], Display[2], Display[3]);

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(Display);

				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			else SaveLog("isReadyForSendCommand = false");
			return functionReturnValue;
		}

		/// <summary>
		/// The four-byte header is followed by seconds, minutes and hours in that order, and the
		/// checksum is filled last. The values go out as given, with no range check.
		/// </summary>
		public bool _SetClock(byte CurrentHour, byte CurrentMin, byte CurrentSecond)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(1);
				byte CommandLen = 7;
				byte[] SetClock = new byte[7];
				byte Code = UniqueCodePC;
				SetClock[0] = Code;
				SetClock[2] = CommandLen;
				SetClock[3] = 1;
				SetClock[4] = CurrentSecond;
				SetClock[5] = CurrentMin;
				SetClock[6] = CurrentHour;
				SetClock[1] = BSD(SetClock, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetClock);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _SetDate(ushort CurrentYear, byte CurrentMonth, byte CurrentDay, byte CurrentMode)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(2);
				byte CommandLen = 9;
				byte[] SetDate = new byte[9];

				// Splits the year into a high and a low byte. Example: 1000 gives high byte 3
				// (1000 / 256) and low byte 232 (1000 % 256), and the low byte goes first at index
				// 6. Any ushort fits, because 65535 / 256 is 255.
				byte YearCAG = Convert.ToByte(CurrentYear / 256);
				byte YearTAT = Convert.ToByte(CurrentYear % 256);

				SetDate[0] = UniqueCodePC;
				SetDate[2] = CommandLen;
				SetDate[3] = 2;
				SetDate[4] = CurrentDay;
				SetDate[5] = CurrentMonth;
				SetDate[6] = YearTAT;
				SetDate[7] = YearCAG;
				SetDate[8] = CurrentMode;
				SetDate[1] = BSD(SetDate, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetDate);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Combines _SetDate and _SetClock in one 12-byte frame: day, month, year low and high
		/// bytes, mode, then seconds, minutes and hours. checkScaleAvailibility calls it with mode
		/// 1 during hour 2.
		/// </summary>
		public bool _SetDateClock(ushort CurrentYear, byte CurrentMonth, byte CurrentDay, byte CurrentMode, byte CurrentHour, byte CurrentMin, byte CurrentSecond)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(3);

				byte CommandLen = 12;
				byte[] SetDateClock = new byte[12];
				byte YearCAG = Convert.ToByte(CurrentYear / 256);
				byte YearTAT = Convert.ToByte(CurrentYear % 256);

				SetDateClock[0] = UniqueCodePC;
				SetDateClock[2] = 12;
				SetDateClock[3] = 3;
				SetDateClock[4] = CurrentDay;
				SetDateClock[5] = CurrentMonth;
				SetDateClock[6] = YearTAT;
				SetDateClock[7] = YearCAG;
				SetDateClock[8] = CurrentMode;
				SetDateClock[9] = CurrentSecond;
				SetDateClock[10] = CurrentMin;
				SetDateClock[11] = CurrentHour;
				SetDateClock[1] = BSD(SetDateClock, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetDateClock);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Request-only frames like this carry just the header: code, checksum, length 4 and the
		/// command number, here 4.
		/// </summary>
		public bool _GetClock()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(4);

				byte CommandLen = 4;
				byte[] GetClock = new byte[4];
				GetClock[0] = UniqueCodePC;
				GetClock[2] = 4;
				GetClock[3] = 4;
				GetClock[1] = BSD(GetClock, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetClock);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Adds CurrentMode as a fifth byte, which is why the length byte is 5.
		/// </summary>
		public bool _GetDate(byte CurrentMode)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(5);

				byte CommandLen = 5;
				byte[] GetDate = new byte[5];
				GetDate[0] = UniqueCodePC;
				GetDate[2] = 5;
				GetDate[3] = 5;
				GetDate[4] = CurrentMode;
				GetDate[1] = BSD(GetDate, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetDate);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetDateClock(byte CurrentMode)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(6);
				byte CommandLen = 5;
				byte[] GetDateClock = new byte[5];
				GetDateClock[0] = UniqueCodePC;
				GetDateClock[2] = 5;
				GetDateClock[3] = 6;
				GetDateClock[4] = CurrentMode;
				GetDateClock[1] = BSD(GetDateClock, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetDateClock);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetWeight()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(7);

				byte CommandLen = 4;
				byte[] GetWeight = new byte[4];
				GetWeight[0] = UniqueCodePC;
				GetWeight[2] = 4;
				GetWeight[3] = 7;
				GetWeight[1] = BSD(GetWeight, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetWeight);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// EnterKey turns the key string into the single byte stored at index 4.
		/// </summary>
		public bool _SendKey(string key)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(8);

				byte CommandLen = 5;
				byte[] SendKey = new byte[5];
				SendKey[0] = UniqueCodePC;
				SendKey[2] = 5;
				SendKey[3] = 8;
				SendKey[4] = EnterKey(key);
				SendKey[1] = BSD(SendKey, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SendKey);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// This and the getters below, through _GetScaleCapacity, differ only in command number, 9
		/// to 14. Each sends a bare four-byte header.
		/// </summary>
		public bool _GetHardwareDescription()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(9);
				byte CommandLen = 4;
				byte[] GetDescription = new byte[4];
				GetDescription[0] = UniqueCodePC;
				GetDescription[2] = 4;
				GetDescription[3] = 9;
				GetDescription[1] = BSD(GetDescription, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetDescription);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetFirmwareDescription()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(10);
				byte CommandLen = 4;
				byte[] GetDescription = new byte[4];
				GetDescription[0] = UniqueCodePC;
				GetDescription[2] = 4;
				GetDescription[3] = 10;
				GetDescription[1] = BSD(GetDescription, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetDescription);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetHardwareVersion()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(11);
				byte CommandLen = 4;
				byte[] GetVersion = new byte[4];
				GetVersion[0] = UniqueCodePC;
				GetVersion[2] = 4;
				GetVersion[3] = 11;
				GetVersion[1] = BSD(GetVersion, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetVersion);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetFirmwareVersion()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(12);
				byte CommandLen = 4;
				byte[] GetVersion = new byte[4];
				GetVersion[0] = UniqueCodePC;
				GetVersion[2] = 4;
				GetVersion[3] = 12;
				GetVersion[1] = BSD(GetVersion, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetVersion);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetScaleModel()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(13);
				byte CommandLen = 4;
				byte[] GetModel = new byte[4];
				GetModel[0] = UniqueCodePC;
				GetModel[2] = 4;
				GetModel[3] = 13;
				GetModel[1] = BSD(GetModel, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetModel);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _GetScaleCapacity()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
                _InitializForSendCommand(14);
                byte CommandLen = 4;
                byte[] GetMemory = new byte[4];
                GetMemory[0] = UniqueCodePC;
                GetMemory[2] = 4;
                GetMemory[3] = 14;
                GetMemory[1] = BSD(GetMemory, "");
                char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetMemory);
                functionReturnValue = sendTOcom(CommandLen, str);
                functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		
		/// <summary>
		/// Unlike its neighbours, byte 0 carries UniqueCodeServer instead of UniqueCodePC. Apart
		/// from that byte, the frame matches the NewVersion branch of ReadScaleInfo.
		/// </summary>
		public bool _GetSerialNumber()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(15);
				byte CommandLen = 4;
				byte[] GetSerialNumber = new byte[4];
				GetSerialNumber[0] = UniqueCodeServer;
				GetSerialNumber[2] = 4;
				GetSerialNumber[3] = 15;
				GetSerialNumber[1] = BSD(GetSerialNumber, "");
				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetSerialNumber);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Sends the same frame as the NewVersion branch of ReadDescription (command 17), but
		/// without checking NewVersion.
		/// </summary>
		public bool _GetShopName()
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
                _InitializForSendCommand(17);
                byte CommandLen = 4;
                byte[] GetDescription = new byte[4];
                GetDescription[0] = UniqueCodePC;
                GetDescription[2] = 4;
                GetDescription[3] = 17;
                GetDescription[1] = BSD(GetDescription, "");
                char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(GetDescription);
                functionReturnValue = sendTOcom(CommandLen, str);
                functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Builds a fixed 52-byte frame. The trimmed name goes through
		/// FillConvertStringToCodeDesimal, and the result is read as comma-separated decimal byte
		/// values stored from index 4 on. Positions never written stay zero, so short names are
		/// zero-padded.
		/// </summary>
		public bool _SetShopName(string ShopName)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
                _InitializForSendCommand(18);
                byte CommandLen = 52;
                byte[] SetDescription = new byte[52];

                SetDescription[0] = UniqueCodePC;
                SetDescription[2] = 52;
                SetDescription[3] = 18;

                string shopNameConverted = ShopName.Trim();
                string str = "";
                FillConvertStringToCodeDesimal(shopNameConverted, ref str);
                string[] arr = str.Split(new[] { ',' });

                // Convert.ToByte throws on text that is not a number from 0 to 255. Any exception
                // ends the copy at that point, and the frame is still sent with the bytes stored
                // so far.
                try
                {
                    for (int i = 0; i < arr.Length; i++)
                        if (i <= 48)
                            SetDescription[i + 4] = Convert.ToByte(arr[i]);
                }
                catch (Exception)
                {
                }

                // The checksum is computed after the name bytes, so it covers them.
                SetDescription[1] = BSD(SetDescription, "");

                char[] str1 = System.Text.Encoding.GetEncoding(1256).GetChars(SetDescription);
                functionReturnValue = sendTOcom(CommandLen, str1);
                functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Single-value setters share one layout: header plus the value at index 4, length 5. Here
		/// it is command 19, with ContrastValue sent unchecked.
		/// </summary>
		public bool _SetGlcdContrast(byte ContrastValue)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(19);
				byte CommandLen = 5;
				byte[] SetGlcdContrast = new byte[5];
				SetGlcdContrast[0] = UniqueCodePC;
				SetGlcdContrast[2] = 5;
				SetGlcdContrast[3] = 19;
				SetGlcdContrast[4] = ContrastValue;
				SetGlcdContrast[1] = BSD(SetGlcdContrast, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetGlcdContrast);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _SetGlcdBackLight(byte BackLightValue)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(20);
				byte CommandLen = 5;
				byte[] SetGlcdBackLight = new byte[5];
				SetGlcdBackLight[0] = UniqueCodePC;
				SetGlcdBackLight[2] = 5;
				SetGlcdBackLight[3] = 20;
				SetGlcdBackLight[4] = BackLightValue;
				SetGlcdBackLight[1] = BSD(SetGlcdBackLight, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetGlcdBackLight);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _SetBuzzer(bool BuzzerValue)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(21);
				byte CommandLen = 5;
				byte[] SetBuzzer = new byte[5];
				SetBuzzer[0] = UniqueCodePC;
				SetBuzzer[2] = 5;
				SetBuzzer[3] = 21;
				// Convert.ToInt32 turns true into 1 and false into 0, so the value byte is always
				// 1 or 0.
				SetBuzzer[4] = (byte)Convert.ToInt32(BuzzerValue);
				SetBuzzer[1] = BSD(SetBuzzer, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetBuzzer);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _SetDivision(byte DivisionValue)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				// Unlike the other newer-frame setters, this loads command 22's entry from the
				// commands table, so the Current length, ack and delay fields are refreshed as
				// well.
				InitializForSendCommand(22);
				byte CommandLen = 5;
				byte[] SetDivision = new byte[5];
				SetDivision[0] = UniqueCodePC;
				SetDivision[2] = 5;
				SetDivision[3] = 22;
				SetDivision[4] = DivisionValue;
				SetDivision[1] = BSD(SetDivision, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetDivision);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		public bool _SetTareMode(bool TareModeValue)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
				_InitializForSendCommand(23);
				byte CommandLen = 5;
				byte[] SetTareMode = new byte[5];

				SetTareMode[0] = UniqueCodePC;
				SetTareMode[2] = 5;
				SetTareMode[3] = 23;
				// Same bool-to-byte conversion as _SetBuzzer: 1 for true, 0 for false.
				SetTareMode[4] = (byte)Convert.ToInt32(TareModeValue);
				SetTareMode[1] = BSD(SetTareMode, "");

				char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetTareMode);
				functionReturnValue = sendTOcom(CommandLen, str);
				functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Command 24 in the four-byte-header frame. ReadDisplay also uses 24, but in the older
		/// five-byte format.
		/// </summary>
		public bool _SetDateMode(byte DateMode)
		{
			bool functionReturnValue = false;
			if (isReadyForSendCommand())
			{
                _InitializForSendCommand(24);
                byte CommandLen = 5;
                byte[] SetDateMode = new byte[5];

                SetDateMode[0] = UniqueCodePC;
                SetDateMode[2] = 5;
                SetDateMode[3] = 24;
                SetDateMode[4] = DateMode;
                SetDateMode[1] = BSD(SetDateMode, "");

                char[] str = System.Text.Encoding.GetEncoding(1256).GetChars(SetDateMode);
                functionReturnValue = sendTOcom(CommandLen, str);
                functionReturnValue = TeminatingSendCommand(functionReturnValue);
			}
			return functionReturnValue;
		}
	}
}
