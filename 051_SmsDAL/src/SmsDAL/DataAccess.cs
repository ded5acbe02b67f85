/*
 * Loads the SMS configuration from the SMSSettings table into static properties on
 * Common.Share.UI.SMS and Common.Share.UI.IpPanel. LoadSmsSetting reads every row in one query.
 * For each setting, it then finds the first row whose Ident equals the name of a SmsSetting.Ident
 * enum member and copies one typed column (Value, IntValue, DateValue, CurrencyValue, FloatValue
 * or BoolValue) into the matching property. When a row is missing, the property is reset to a
 * default instead of being left alone, so one call rewrites every property it reaches. Exceptions
 * are logged, not thrown, so a caller cannot tell whether loading finished.
 */
using Calbevan.Loger;
using Sms.Common.Logic.Loger;
using Sms.Common.Loger;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Sms.DAL
{
    /// <summary>
    /// Holds only the static loader; it has no instance state, and its results live in the shared
    /// static settings classes.
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// The JIT will not inline this method, so it always runs as its own frame and shows up
        /// under its own name in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadSmsSetting()
        {
            // The outer try catches failures the inner one cannot reach: building the entity
            // context and disposing it when the using block ends.
            try
            {
                // One variable is reused for every lookup; each step overwrites it before reading
                // it, so no row carries over from one setting to the next.
                SMSSetting Obj = null;
                // The context is used for a single query and is disposed when the block ends,
                // after all assignments are done.
                using (CalbevanEntities calbevanEntity = new CalbevanEntities())
                {
                // An exception here stops all remaining steps. Properties assigned before the
                // failure keep their new values, and those after it keep whatever they held before
                // the call. Moving a setting earlier or later therefore changes whether it
                // survives a bad row.
                try
                {
                    // The whole table is loaded into a list in one round trip, and every later
                    // lookup runs in memory. No ordering is applied, so if two rows share an
                    // Ident, FirstOrDefault takes whichever one the database returned first.
                    var SMSSetting = (from x in calbevanEntity.SMSSettings select x).ToList();
                    // Ident is matched by ordinal, case-sensitive equality against the enum
                    // member's name, so renaming an enum member changes which row is read.
                    // IntValue is nullable, and a null compares unequal to 1. Example: IntValue 1
                    // gives true; 0, 2 or null give false; but no row at all gives true.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.Enable.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SmsEnable = Obj.IntValue == 1; }
                    else { Common.Share.UI.SMS.SmsEnable = true; }

                    // Text settings copy Value directly. A present row with a null Value therefore
                    // leaves the property null, while a missing row gives an empty string.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.ApiIdentifier.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.ApiId = Obj.Value;
                    else { Common.Share.UI.SMS.ApiId = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.Identifier.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.Username = Obj.Value;
                    else { Common.Share.UI.SMS.Username = ""; }

                    // Follows the same Value-or-empty rule as the other text settings; the target
                    // property name is used exactly as declared.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.Password.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.Passwor = Obj.Value;
                    else { Common.Share.UI.SMS.Passwor = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PhoneNumber.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.FromNumber = Obj.Value;
                    else { Common.Share.UI.SMS.FromNumber = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BirthDayMessage.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.BirthDayMessage = Obj.Value;
                    else { Common.Share.UI.SMS.BirthDayMessage = ""; }

                    // DateValue is copied with no conversion, so both a null column and a missing
                    // row leave the property null.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BirthDayTimeSms.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.BirthDayTimeSMS = Obj.DateValue;
                    else { Common.Share.UI.SMS.BirthDayTimeSMS = null; }

                    // As with Enable, only an IntValue of exactly 1 turns the flag on. Here,
                    // though, a missing row gives false, not true.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.IsBirthDaySms.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.IsBirthDaySMS = Obj.IntValue == 1; }
                    else { Common.Share.UI.SMS.IsBirthDaySMS = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.StockInFactorMessage.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.StockInFactorMessage = Obj.Value;
                    else { Common.Share.UI.SMS.StockInFactorMessage = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.StockInFactorTimeSMS.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.StockInFactorTimeSMS = Obj.DateValue;
                    else { Common.Share.UI.SMS.StockInFactorTimeSMS = null; }

                    // The enum member name IsStockInFactor, not the property name, is the key
                    // stored in the Ident column.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.IsStockInFactor.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.IsStockInFactorMessage = Obj.IntValue == 1; }
                    else { Common.Share.UI.SMS.IsStockInFactorMessage = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.StockOutFactorMessage.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.StockOutFactorMessage = Obj.Value;
                    else { Common.Share.UI.SMS.StockOutFactorMessage = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.StockOutFactorTimeSMS.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.StockOutFactorTimeSMS = Obj.DateValue;
                    else { Common.Share.UI.SMS.StockOutFactorTimeSMS = null; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.IsStockOutFactorMessage.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.IsStockOutFactorMessage = Obj.IntValue == 1; }
                    else { Common.Share.UI.SMS.IsStockOutFactorMessage = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.IsPatternMessage.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.IsPatternMessage = Obj.IntValue == 1;
                    else { Common.Share.UI.SMS.IsPatternMessage = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PatternMessage.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.PatternMessage = Obj.Value;
                    else { Common.Share.UI.SMS.PatternMessage = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PatternTimeSMS.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.PatternTimeSMS = Obj.DateValue;
                    else { Common.Share.UI.SMS.PatternTimeSMS = null; }


                    // CurrencyValue is turned into a float by formatting it to a string and
                    // parsing it back. Both calls use the current culture, so the round trip
                    // succeeds. Float keeps about seven significant digits, so 1500.5 stays
                    // 1500.5, but 123456789.12 becomes 123456792.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BarginSendCost.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.BarginSendCost = Obj.CurrencyValue.HasValue ? float.Parse(Obj.CurrencyValue.Value.ToString()) : 0;
                    else { Common.Share.UI.SMS.BarginSendCost = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PeopleSendCost.ToString()).FirstOrDefault();
                    // Same string round trip as the cost above; a null CurrencyValue and a missing
                    // row both give 0.
                    if (Obj != null) Common.Share.UI.SMS.PeopleSendCost = Obj.CurrencyValue.HasValue ? float.Parse(Obj.CurrencyValue.Value.ToString()) : 0;
                    else { Common.Share.UI.SMS.PeopleSendCost = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendMessageOption.ToString()).FirstOrDefault();
                    // Unlike the other integer settings, IntValue is assigned without a fallback,
                    // so a null column is passed through unchanged; only a missing row gives 0.
                    if (Obj != null) Common.Share.UI.SMS.SendMessageOption = Obj.IntValue;
                    else { Common.Share.UI.SMS.SendMessageOption = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.CountAllowSend.ToString()).FirstOrDefault();
                    // A null IntValue passes through here too; 0 is used only when the row is
                    // absent.
                    if (Obj != null) Common.Share.UI.SMS.CountAllowSend = Obj.IntValue;
                    else { Common.Share.UI.SMS.CountAllowSend = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.CountSetting.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.CountSetting = Obj.IntValue;
                    else { Common.Share.UI.SMS.CountSetting = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PayedCredit.ToString()).FirstOrDefault();
                    // FloatValue is already a floating-point column, so it needs no string
                    // conversion; null becomes 0 through the null-coalescing operator.
                    if (Obj != null) Common.Share.UI.SMS.PayedCredit = Obj.FloatValue ?? 0;
                    else { Common.Share.UI.SMS.PayedCredit = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendBarginGroup.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.SendBarginGroup = Obj.Value;
                    else { Common.Share.UI.SMS.SendBarginGroup = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendPeopleGroup.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.SendPeopleGroup = Obj.Value;
                    else { Common.Share.UI.SMS.SendPeopleGroup = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.CustomerReceiveLink.ToString()).FirstOrDefault();
                    // Boolean settings read BoolValue. A null column and a missing row both give
                    // false.
                    if (Obj != null) Common.Share.UI.SMS.CustomerReceiveLink = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false;
                    else { Common.Share.UI.SMS.CustomerReceiveLink = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.RemaindSms.ToString()).FirstOrDefault();
                    // Uses the same culture-based string round trip from CurrencyValue to float as
                    // the cost settings.
                    if (Obj != null) Common.Share.UI.SMS.RemaindSms = Obj.CurrencyValue.HasValue ? float.Parse(Obj.CurrencyValue.Value.ToString()) : 0;
                    else { Common.Share.UI.SMS.RemaindSms = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSmsOnAddVisitor.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.SendSmsOnAddVisitor = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false;
                    else { Common.Share.UI.SMS.SendSmsOnAddVisitor = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.VisitorMessage.ToString()).FirstOrDefault();
                    if (Obj != null) Common.Share.UI.SMS.VisitorMessage = Obj.Value;
                    else { Common.Share.UI.SMS.VisitorMessage = ""; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSmsOnBarginEntry.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendSmsOnBarginEntry = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendSmsOnBarginEntry = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BarginReceiveMessageFrom.ToString()).FirstOrDefault();
                    // From here on, some settings go to Common.Share.UI.IpPanel instead of
                    // Common.Share.UI.SMS. The table and lookup are the same; only the target
                    // class differs. A null IntValue becomes 0.
                    if (Obj != null) { Common.Share.UI.IpPanel.BarginReceiveMessageFrom = Obj.IntValue.HasValue ? Obj.IntValue.Value : 0; }
                    else { Common.Share.UI.IpPanel.BarginReceiveMessageFrom = 0; }


                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendAppLink.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.SendAppLink = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.SendAppLink = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendLinkOnVisitorAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.SendLinkOnVisitorAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.SendLinkOnVisitorAdded = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PhoneNumberOnVisitorAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.PhoneNumberOnVisitorAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.PhoneNumberOnVisitorAdded = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendLinkOnBarginAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.SendLinkOnBarginAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.SendLinkOnBarginAdded = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PhoneNumberOnBarginAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.PhoneNumberOnBarginAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.PhoneNumberOnBarginAdded = false; }
                    
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendLinkOnStockInFactorAdded.ToString()).FirstOrDefault();
                    // The extra HasValue test sends a row with a null BoolValue to the else
                    // branch, which gives the same false the ternary would.
                    if (Obj != null && Obj.BoolValue.HasValue) { Common.Share.UI.IpPanel.SendLinkOnStockInFactorAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.SendLinkOnStockInFactorAdded = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PhoneNumberOnStockInFactorAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.PhoneNumberOnStockInFactorAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.PhoneNumberOnStockInFactorAdded = false; }

                    // The enum key is spelled SendLinkOnStockoutFactorAdded with a lowercase o,
                    // while the property uses StockOut. The lookup depends on the enum spelling,
                    // so the stored Ident must match it exactly.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendLinkOnStockoutFactorAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.SendLinkOnStockOutFactorAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.SendLinkOnStockOutFactorAdded = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PhoneNumberOnStockOutFactorAdded.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.PhoneNumberOnStockOutFactorAdded = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.PhoneNumberOnStockOutFactorAdded = false; }



                    // Enum member and property share the name SendPiritNumbre, so the stored Ident
                    // must use that exact spelling.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendPiritNumbre.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendPiritNumbre = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendPiritNumbre = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendFactorFirstChar.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendFactorFirstChar = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendFactorFirstChar = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PaymentSendLink.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.PaymentSendLink = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.PaymentSendLink = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PaymentSendMessage.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.PaymentSendMessage = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.PaymentSendMessage = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PaymentMessage.ToString()).FirstOrDefault();
                    // string.Empty and the "" used by earlier text settings are the same value, so
                    // every missing text setting ends up as an empty string.
                    if (Obj != null) { Common.Share.UI.SMS.PaymentMessage = Obj.Value; }
                    else { Common.Share.UI.SMS.PaymentMessage = string.Empty; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSupportPhoneOnSendLink.ToString()).FirstOrDefault();
                    // One of only two settings that default to on. Both a null BoolValue and a
                    // missing row give true; only an explicit false in the row turns it off.
                    if (Obj != null) { Common.Share.UI.SMS.SendSupportPhoneOnSendLink = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : true; }
                    else { Common.Share.UI.SMS.SendSupportPhoneOnSendLink = true; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PeopleShowPriceWithNewPrice.ToString()).FirstOrDefault();
                    // The People and Bargin price options below are independent flags; nothing
                    // here stops the new-price and old-price flags from both being true.
                    if (Obj != null) { Common.Share.UI.SMS.PeopleShowPriceWithNewPrice = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.PeopleShowPriceWithNewPrice = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PeopleTotalInLinkSMS.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.PeopleTotalInLinkSMS = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.PeopleTotalInLinkSMS = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PeopleShowPriceWithOldPrice.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.PeopleShowPriceWithOldPrice = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.PeopleShowPriceWithOldPrice = false; }


                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BarginShowPriceWithNewPrice.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.BarginShowPriceWithNewPrice = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.BarginShowPriceWithNewPrice = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BarginShowPriceWithOldPrice.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.BarginShowPriceWithOldPrice = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.BarginShowPriceWithOldPrice = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BarginTotalInLinkSMS.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.BarginTotalInLinkSMS = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.BarginTotalInLinkSMS = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.BarginShowVisitor.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.BarginShowVisitor = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.BarginShowVisitor = false; }


                    // The enum members carry an SMS prefix that the properties drop, so
                    // SMSAdvertisingMessage feeds AdvertisingMessage and the numbered ones pair
                    // the same way.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SMSAdvertisingMessage.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.AdvertisingMessage = Obj.Value; }
                    else { Common.Share.UI.SMS.AdvertisingMessage = string.Empty; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SMSAdvertisingMessage2.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.AdvertisingMessage2 = Obj.Value; }
                    else { Common.Share.UI.SMS.AdvertisingMessage2 = string.Empty; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SMSAdvertisingMessage3.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.AdvertisingMessage3 = Obj.Value; }
                    else { Common.Share.UI.SMS.AdvertisingMessage3 = string.Empty; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SMSAdvertisingMessage4.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.AdvertisingMessage4 = Obj.Value; }
                    else { Common.Share.UI.SMS.AdvertisingMessage4 = string.Empty; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SMSAdvertisingMessage5.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.AdvertisingMessage5 = Obj.Value; }
                    else { Common.Share.UI.SMS.AdvertisingMessage5 = string.Empty; }

                    // Each numbered send flag is read separately from its numbered message text,
                    // so a flag can be on while its message is empty.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSMSAdvertisingMessage.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendAdvertisingMessage = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendAdvertisingMessage = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSMSAdvertisingMessage2.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendAdvertisingMessage2 = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendAdvertisingMessage2 = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSMSAdvertisingMessage3.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendAdvertisingMessage3 = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendAdvertisingMessage3 = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSMSAdvertisingMessage4.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendAdvertisingMessage4 = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendAdvertisingMessage4 = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SendSMSAdvertisingMessage5.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.SMS.SendAdvertisingMessage5 = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.SMS.SendAdvertisingMessage5 = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.SmsAdvertisingsendCost.ToString()).FirstOrDefault();
                    // Uses the same culture-based string round trip as the other costs; null gives
                    // 0.
                    if (Obj != null) { Common.Share.UI.SMS.SmsAdvertisingsendCost = Obj.CurrencyValue.HasValue ? float.Parse(Obj.CurrencyValue.Value.ToString()) : 0; }
                    else { Common.Share.UI.SMS.SmsAdvertisingsendCost = 0; }


                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PanelSendAboutUsStockIn.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.PanelSendAboutUsStockIn = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.PanelSendAboutUsStockIn = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.PanelSendAboutUsStockOut.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.PanelSendAboutUsStockOut = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.PanelSendAboutUsStockOut = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.AdminSendLinkStockInFactorMessage.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.AdminSendLinkStockInFactorMessage = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.AdminSendLinkStockInFactorMessage = false; }


                    // A null IntValue becomes 0, the same value as a missing row.
                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.AdminCustomeJournalReceiveMessageRule.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.AdminCustomeJournalReceiveMessageRule = Obj.IntValue.HasValue ? Obj.IntValue.Value : 0; }
                    else { Common.Share.UI.IpPanel.AdminCustomeJournalReceiveMessageRule = 0; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.AdminCustomeJournalAllowSendMessage.ToString()).FirstOrDefault();
                    if (Obj != null) { Common.Share.UI.IpPanel.AdminCustomeJournalAllowSendMessage = Obj.BoolValue.HasValue ? Obj.BoolValue.Value : false; }
                    else { Common.Share.UI.IpPanel.AdminCustomeJournalAllowSendMessage = false; }

                    Obj = SMSSetting.Where(x => x.Ident == SmsSetting.Ident.AdminCustomeJournalReceiveMessagePhoneNumber.ToString()).FirstOrDefault();
                    // This text setting goes to IpPanel. A null Value passes through, while a
                    // missing row gives string.Empty.
                    if (Obj != null) { Common.Share.UI.IpPanel.AdminCustomeJournalReceiveMessagePhoneNumber = Obj.Value; }
                    else { Common.Share.UI.IpPanel.AdminCustomeJournalReceiveMessagePhoneNumber = string.Empty; }
                }
                catch (Exception ex)
                {
                    // Errors from the query or from any conversion, such as float.Parse, end up
                    // here. They are logged and the method returns normally, leaving the
                    // properties partly updated.
                    LogHelper.Current.Error(LogMesssageType.Exception, ex);
                }
                }
            }
            catch (Exception ex)
            {
                // Catches failures creating or disposing the context. Like the inner handler, it
                // logs the error and returns without rethrowing.
                LogHelper.Current.Error(LogMesssageType.Exception, ex);
            }
        }
    }
}
