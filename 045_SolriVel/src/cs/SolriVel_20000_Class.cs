/*
 * Builds the commandsFor20000 lookup table. The table is indexed by members of
 * NewProtocolCommandNumber, and for each of 33 commands it stores seven values: a number, an
 * outgoing payload length and total length, a number and payload and total length expected back,
 * and a delay value. The one method first places a fresh Command in slots 1 to 82. It then reaches
 * each command's slot through Convert.ToInt32 on the enum member and writes its fields. Two rules
 * hold across every entry: each total length is its payload length plus 4, and each ackNo equals
 * its commandNo. The method returns nothing, so code reading commandsFor20000 sees these values
 * only after it has run.
 */
using System;

namespace SolriVel {
	public partial class SolriVel {
		/// <summary>
		/// Expects commandsFor20000 to exist already with room for index 82, that is at least 83
		/// elements. A null array throws NullReferenceException, and a shorter one throws
		/// IndexOutOfRangeException inside the loop. Every slot from 1 to 82 is replaced before any
		/// field is written, so a second call leaves the table with the same values as a single
		/// call rather than building on earlier ones.
		/// </summary>
		private void FillcommandsFor20000() {
			// The loop starts at 1, so index 0 is left as it was. Each enum member used below must
			// convert to a value from 1 to 82 to land on a Command created here. Slots that no
			// member below maps to keep the Command as its constructor made it, with none of the
			// seven fields written by this method.
			for (int i = 1; i <= 82; i++)
				commandsFor20000[i] = new Command();

			// Convert.ToInt32 turns the enum member into its underlying integer, and that integer
			// is the array index. The commandNo written here is a separate explicit value and is
			// not derived from the index. The same conversion is repeated on every line, so
			// renumbering an enum member moves the whole entry to another slot.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].commandNo = 1;
			// SetClock carries a payload of 3. By the table-wide rule packLen = commandLen + 4,
			// that gives 3 + 4 = 7. Any change to commandLen needs the matching change to packLen.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].commandLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].packLen = 7;
			// ackNo is set equal to commandNo here and in every other entry; keeping the pair
			// equal preserves the table's pattern when a number is changed.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].ackNo = 1;
			// A reply payload of 1 gives ackPackLen = 1 + 4 = 5, the same +4 rule as on the
			// sending side.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].ackPackLen = 5;
			// Sixteen entries get specialDelay 100: SetClock, SetDate, SetDateClock,
			// SetSerialNumber, SetGlcdContrast, SetBuzzer, SetDivision, SetTareMode, SetDateMode,
			// SetCurrency, SetIdleText, SetIdleTime, SetIdleMode, SetIdleTextSpeed,
			// SetIdleTextDisplayType and SetBankPOS. The other seventeen get 30, including the
			// setters SetShopName and SetGlcdBackLight. A name starting with Set therefore does
			// not by itself decide the delay.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetClock)].specialDelay = 100;

			// SetDate sends a payload of 5 and expects 1 back, so packLen = 5 + 4 = 9 and
			// ackPackLen = 1 + 4 = 5.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].commandNo = 2;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].commandLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].packLen = 9;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].ackNo = 2;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDate)].specialDelay = 100;

			// SetDateClock's payload of 8 equals SetClock's 3 plus SetDate's 5. Its packLen is 8 +
			// 4 = 12.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandLen = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].packLen = 12;
			// Every entry whose name starts with Set expects a reply payload of 1 and so an
			// ackPackLen of 5. Only commandNo, ackNo and the outgoing lengths tell their replies
			// apart in this table.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].specialDelay = 100;

			// GetClock sends no payload (commandLen 0), so packLen is 4, the smallest total length
			// anywhere in the table. Its reply length of 3 matches SetClock's commandLen of 3.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackNo = 4;
			// With ackLen 3 the expected total reply is 3 + 4 = 7.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackPackLen = 7;
			// Like every query in the table, GetClock uses specialDelay 30 rather than 100.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].specialDelay = 30;

			// Unlike GetClock, GetDate sends a payload of 1, so its packLen is 5 and not 4.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].commandNo = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].ackNo = 5;
			// GetDate's reply payload is 6, one more than SetDate's commandLen of 5. The read and
			// write date layouts in this table are therefore not the same length, and ackPackLen
			// comes to 6 + 4 = 10.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].ackLen = 6;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].ackPackLen = 10;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDate)].specialDelay = 30;

			// GetDateClock also sends a payload of 1, giving packLen 5.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].commandNo = 6;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].ackNo = 6;
			// Its reply payload of 9 equals GetClock's 3 plus GetDate's 6. The expected total is 9
			// + 4 = 13.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].ackLen = 9;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].ackPackLen = 13;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetDateClock)].specialDelay = 30;

			// GetWeight sends nothing and expects a payload of 4, so packLen is 4 and ackPackLen
			// is 4 + 4 = 8.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].commandNo = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].ackNo = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].ackLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].ackPackLen = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetWeight)].specialDelay = 30;

			// SendKey sends and receives a payload of 1 (totals 5 and 5). It still gets
			// specialDelay 30, although it sends data like the commands that get 100.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].commandNo = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].ackNo = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendKey)].specialDelay = 30;

			// GetHardwareDescription and GetFirmwareDescription below share the same shape: no
			// payload out, a reply of 36, so ackPackLen = 36 + 4 = 40.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].commandNo = 9;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].ackNo = 9;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].ackLen = 36;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].ackPackLen = 40;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareDescription)].specialDelay = 30;

			// Same lengths as GetHardwareDescription above; only commandNo and ackNo (10 instead
			// of 9) differ.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].commandNo = 10;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].ackNo = 10;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].ackLen = 36;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].ackPackLen = 40;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareDescription)].specialDelay = 30;

			// GetHardwareVersion, GetFirmwareVersion and GetScaleModel all send nothing and expect
			// a payload of 2. That gives ackPackLen 2 + 4 = 6, and their commandNo values 11, 12
			// and 13 are what separate them.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].commandNo = 11;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].ackNo = 11;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].ackLen = 2;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].ackPackLen = 6;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetHardwareVersion)].specialDelay = 30;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].commandNo = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].ackNo = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].ackLen = 2;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].ackPackLen = 6;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetFirmwareVersion)].specialDelay = 30;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].commandNo = 13;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].ackNo = 13;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].ackLen = 2;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].ackPackLen = 6;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleModel)].specialDelay = 30;

			// GetScaleCapacity expects a reply payload of 1 (total 5). That is the same length as
			// every Set acknowledgement, so in this table only ackNo 14 distinguishes its reply
			// from one of those.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].commandNo = 14;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].ackNo = 14;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetScaleCapacity)].specialDelay = 30;

			// GetSerialNumber's reply payload of 12 (total 16) matches the commandLen of
			// SetSerialNumber just below.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].commandNo = 15;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].ackNo = 15;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].ackLen = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].ackPackLen = 16;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetSerialNumber)].specialDelay = 30;

			// SetSerialNumber sends a payload of 12, so packLen = 12 + 4 = 16. It is one of the
			// sixteen entries with specialDelay 100.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].commandNo = 16;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].commandLen = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].packLen = 16;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].ackNo = 16;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetSerialNumber)].specialDelay = 100;

			// GetShopName expects a reply payload of 48, so ackPackLen = 48 + 4 = 52.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].commandNo = 17;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].ackNo = 17;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].ackLen = 48;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].ackPackLen = 52;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetShopName)].specialDelay = 30;

			// SetShopName sends the same 48-length payload (packLen 52) that GetShopName returns.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].commandNo = 18;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].commandLen = 48;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].packLen = 52;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].ackNo = 18;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].ackPackLen = 5;
			// Although it is a setter with the second-largest outgoing payload, SetShopName gets
			// specialDelay 30, not 100.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetShopName)].specialDelay = 30;

			// SetGlcdContrast and SetGlcdBackLight below have identical lengths, 1 out and 1 back.
			// Their delays differ, 100 here and 30 below.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].commandNo = 19;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].ackNo = 19;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdContrast)].specialDelay = 100;

			// SetGlcdBackLight is the other Set entry with specialDelay 30.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].commandNo = 20;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].ackNo = 20;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetGlcdBackLight)].specialDelay = 30;

			// SetBuzzer, SetDivision, SetTareMode, SetDateMode and SetCurrency (numbers 21 to 25)
			// all use the same shape: payload 1 out, 1 back, totals 5 and 5, delay 100.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].commandNo = 21;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].ackNo = 21;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBuzzer)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].commandNo = 22;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].ackNo = 22;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDivision)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].commandNo = 23;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].ackNo = 23;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetTareMode)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].commandNo = 24;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].ackNo = 24;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateMode)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].commandNo = 25;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].ackNo = 25;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetCurrency)].specialDelay = 100;

			// GetIdleText expects a reply payload of 196, the largest in the table, so ackPackLen
			// = 196 + 4 = 200.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].commandNo = 26;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].ackNo = 26;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].ackLen = 196;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].ackPackLen = 200;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetIdleText)].specialDelay = 30;

			// SetIdleText sends the same 196-length payload, giving the largest packLen in the
			// table, 200. The reply is still the single-length acknowledgement shared by every Set
			// entry.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].commandNo = 27;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].commandLen = 196;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].packLen = 200;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].ackNo = 27;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleText)].specialDelay = 100;

			// SetIdleTime, SetIdleMode, SetIdleTextSpeed and SetIdleTextDisplayType (28 to 31)
			// repeat the one-out, one-back shape with delay 100.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].commandNo = 28;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].ackNo = 28;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTime)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].commandNo = 29;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].ackNo = 29;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleMode)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].commandNo = 30;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].ackNo = 30;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextSpeed)].specialDelay = 100;

			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].commandNo = 31;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].ackNo = 31;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetIdleTextDisplayType)].specialDelay = 100;

			// SendWeightDataToPC has the same lengths as the Set entries, 1 out and 1 back, but
			// specialDelay 30.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].commandNo = 32;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].ackNo = 32;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SendWeightDataToPC)].specialDelay = 30;

			// SetBankPOS takes commandNo 33, the last of the numbers 1 to 33. Those numbers are
			// assigned without gaps in the order the entries appear above.
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].commandNo = 33;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].commandLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].packLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].ackNo = 33;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetBankPOS)].specialDelay = 100;

#region PCCmd_GetClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackPackLen = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].specialDelay = 30;
#endregion PCCmd_GetClock

#region PCCmd_SetDateClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandLen = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].packLen = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].specialDelay = 100;
#endregion PCCmd_SetDateClock

#region PCCmd_GetClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackPackLen = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].specialDelay = 30;
#endregion PCCmd_GetClock

#region PCCmd_SetDateClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandLen = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].packLen = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].specialDelay = 100;
#endregion PCCmd_SetDateClock

#region PCCmd_GetClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackPackLen = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].specialDelay = 30;
#endregion PCCmd_GetClock

#region PCCmd_SetDateClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandLen = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].packLen = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].specialDelay = 100;
#endregion PCCmd_SetDateClock

#region PCCmd_GetClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackPackLen = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].specialDelay = 30;
#endregion PCCmd_GetClock

#region PCCmd_SetDateClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].commandLen = 8;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].packLen = 12;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackNo = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackLen = 1;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].ackPackLen = 5;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_SetDateClock)].specialDelay = 100;
#endregion PCCmd_SetDateClock

#region PCCmd_GetClock
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].commandLen = 0;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].packLen = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackNo = 4;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackLen = 3;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].ackPackLen = 7;
			commandsFor20000[Convert.ToInt32(NewProtocolCommandNumber._PCCmd_GetClock)].specialDelay = 30;
#endregion PCCmd_GetClock
		}
	}
}
