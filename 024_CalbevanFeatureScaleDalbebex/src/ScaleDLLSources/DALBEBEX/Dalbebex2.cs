/*
 * Defines the data shapes and helpers for exchanging data with a weighing scale through native
 * code. Managed structs for connection settings, items and configuration are paired with
 * sequential-layout twins that marshal strings as BSTR and numbers as I4 or R8. ConfigToRegister
 * flattens a DalbebexConfig into one fixed-order text register, and ManageRegister inspects
 * register text by a two-character type code. _ScaleFactors and _FactorItem hold a factor read
 * back from a scale, which FactorItem and FactArgs wrap for other code. The static members
 * readRegisterItems and oExportScaleThread are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using System.Runtime.InteropServices;
using System.IO;

using Calbevan.Loger;


using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Windows.Forms;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    /// <summary>
    /// Mostly a container of nested types. An instance holds only a few flags and readonly
    /// settings, plus the two private helpers that build and check register text.
    /// </summary>
    public class Dalbebex
    {
        #region Constants

        public const string Model500Range = "500RANGE";
        public const string Modellseries = "LSERIES";

        #endregion

        #region Fields

        /// <summary>
        /// These are readonly and the empty constructor never assigns them, so PcIp and pathLogs
        /// stay empty and exportContinuous stays true for the object's whole lifetime.
        /// </summary>
        private readonly string PcIp = string.Empty;
        /// <summary>
        /// Public mutable flags that start false; no lock or volatile access guards them.
        /// </summary>
        public bool cancel;
        public bool finish;
        private readonly bool exportContinuous = true;
        private readonly string pathLogs = string.Empty;
        /// <summary>
        /// Because this is static, one array is shared by every Dalbebex instance and every thread.
        /// It stays null until some code assigns it.
        /// </summary>
        public static _ReadRegisterItems[] readRegisterItems;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its initializer; no connection, thread or register state is set up
        /// here.
        /// </summary>
        public Dalbebex()
        {
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Concatenates the config into one register text in a fixed field order, so where each
        /// value lands depends on the lengths of everything before it. Group is left-padded to two
        /// digits (5 gives "05", but 123 stays three characters) and LimitationOf to six with zeros
        /// ("250" gives "000250"). The two EAN13 texts are right-padded with spaces to 12 and
        /// ScanLoadClass to 2. PadLeft and PadRight never truncate. The time is the PC clock in
        /// 24-hour HHmm at the moment of the call, and 25 zero characters close the text.
        /// </summary>
        private string ConfigToRegister(DalbebexConfig scaleConf)
        {
            // Each int switch is appended as its plain decimal text, so a value from 0 to 9 takes
            // exactly one character, while 10 or a negative value takes more and shifts every
            // later field. Date is appended as given, and a null Date adds nothing. A null
            // LimitationOf, Ean13Ticket, Ean13Label or ScanLoadClass throws NullReferenceException
            // when it is converted or padded.
            return ("ZH" + scaleConf.Group.ToString().PadLeft(2, '0') + scaleConf.Date + DateTime.Now.ToString("HHmm")+ 
                scaleConf.LimitationOf.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0') +
                scaleConf.DayMovement.ToString() + scaleConf.EndOfDay.ToString() + scaleConf.MessageLabel.ToString() + 
                scaleConf.PcTicketRegister.ToString() + scaleConf.PcComReport.ToString() + scaleConf.WeightRefund.ToString() + 
                scaleConf.FixPrice.ToString() + scaleConf.FreePrice.ToString() + scaleConf.DirectPrice.ToString() + 
                scaleConf.Multiplication.ToString() + scaleConf.Subtraction.ToString() + scaleConf.Addition.ToString() + 
                scaleConf.Subtotal.ToString() + scaleConf.Exchange.ToString() + scaleConf.CustomerNumber.ToString() + 
                scaleConf.CodeInTicket.ToString() + scaleConf.TareInTicket.ToString() + scaleConf.DiscountInTicket.ToString() + 
                scaleConf.DiscountInLine.ToString() + scaleConf.VatInTicket.ToString() + scaleConf.TicketConfiguration.ToString() + 
                scaleConf.CancelledLines.ToString() + scaleConf.TicketRounding.ToString() + scaleConf.OneArticle.ToString() + 
                scaleConf.AdhesivePaper.ToString() + scaleConf.AutomaticWeighing.ToString() + scaleConf.LabelForWeighing.ToString() + 
                scaleConf.TextsCentering.ToString() + scaleConf.AccumulateIn.ToString() + scaleConf.PrintGText.ToString() + 
                scaleConf.RegisterVoucher.ToString() + scaleConf.RegisterVoucher2.ToString() + scaleConf.TicketCopy.ToString() + 
                scaleConf.Reopening.ToString() + scaleConf.TwoPaymentModes.ToString() + scaleConf.BarcodeSection.ToString() + 
                scaleConf.BarcodeTicket.ToString() + scaleConf.BarcodeLabel.ToString() + scaleConf.InterpretationLine.ToString() + 
                scaleConf.FormatEan13Ticket.ToString() + scaleConf.Ean13Ticket.PadRight(12, ' ') + scaleConf.Ean13FormatLabel.ToString() + 
                scaleConf.Ean13Label.PadRight(12, ' ') + scaleConf.Ean128Format.ToString() + scaleConf.ScannerSale.ToString() + 
                scaleConf.Ean128Reading.ToString() + scaleConf.Analysis.ToString() + scaleConf.Units1000.ToString() + 
                scaleConf.CodeNumbers.ToString() + scaleConf.BestBefore.ToString() + scaleConf.Publicity.ToString() + 
                scaleConf.CashDrawer.ToString() + scaleConf.PricePorcentaje.ToString() + scaleConf.AutomaticMode.ToString() + 
                scaleConf.CodeTimeout.ToString() + scaleConf.MemorizationAmount.ToString() + scaleConf.MemorizationWeight.ToString() + 
                scaleConf.HeadersLineList.ToString() + scaleConf.ScanLoadClass.PadRight(2, ' ') + scaleConf.ZeroDrawer.ToString() + "0000000000000000000000000");
            
        }

        /// <summary>
        /// Reads the characters at index 2 and 3 as the register type. For "HV" the result is true
        /// only when the character at index 14 is 'N'; every other type gives false. Example: text
        /// whose characters 2-3 are "HV" and whose 15th character is N returns true. A register
        /// shorter than 4 characters, or an HV register shorter than 15, makes Substring throw
        /// ArgumentOutOfRangeException, and a null register throws NullReferenceException; both
        /// exceptions leave through the catch block.
        /// </summary>
        private bool ManageRegister(string register)
        {
            try
            {
                bool result = false;
                switch (register.Substring(2, 2))
                {
                    case "HV":
                        {
                            if (register.Substring(14, 1) == "N")
                                result = true;
                        }
                        break;

                    default:
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Low Level Costum Arguments

        /// <summary>
        /// This static list is shared across all instances. List&lt;T&gt; takes no locks of its
        /// own, so adding or removing threads from more than one thread needs outside
        /// synchronization.
        /// </summary>
        public static List<Thread> oExportScaleThread = new List<Thread>();

        #region ValnoRen

        /// <summary>
        /// Managed form of the connection settings. It has the same ten values in the same order as
        /// _ValnoRen, which adds the marshaling attributes.
        /// </summary>
        public struct ValnoRen
        {

            public ValnoRen(int masterAddress, string ipAddress, int txPort, int rxPort, string model, string display, string section, int group, string logsPath, string pcIpAddress)
            {
                MasterAddress = masterAddress;
                IpAddress = ipAddress;
                TxPort = txPort;
                RxPort = rxPort;
                Model = model;
                Display = display;
                Section = section;
                Group = group;
                LogsPath = logsPath;
                PcIpAddrress = pcIpAddress;

            }

            public int MasterAddress;  // شماره دستگاهی که با پی سی ارتباط دارد.
            public string IpAddress;
            public int TxPort;
            public int RxPort;
            public string Model; // 500 یا 500 RANGE و یا  ایل سری

            public string Display;
            public string Section;
            public int Group;
            public string LogsPath;
            public string PcIpAddrress;

        }

        /// <summary>
        /// With sequential layout, the field order here is the memory order seen by native code, so
        /// a field must not be reordered, added or removed unless the native side changes the same
        /// way. BSTR strings are length-prefixed and allocated by the marshaler, and I4 is a 32-bit
        /// integer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct _ValnoRen
        {
            [MarshalAs(UnmanagedType.I4)]
            public int masterAddress;

            [MarshalAs(UnmanagedType.BStr)]
            public string IpAddress;

            [MarshalAs(UnmanagedType.I4)]
            public int txPort;

            [MarshalAs(UnmanagedType.I4)]
            public int rxPort;

            [MarshalAs(UnmanagedType.BStr)]
            public string model;//500 یا 500 RANGE و یا  ایل سری

            [MarshalAs(UnmanagedType.BStr)]
            public string display;

            [MarshalAs(UnmanagedType.BStr)]
            public string section;

            [MarshalAs(UnmanagedType.I4)]
            public int group;

            [MarshalAs(UnmanagedType.BStr)]
            public string logsPath;


            [MarshalAs(UnmanagedType.BStr)]
            public string pcIpAddress;

            /// <summary>
            /// The constructor only copies its arguments into the fields. How the struct crosses
            /// into native code is set by the attributes on the field declarations above.
            /// </summary>
            public _ValnoRen([MarshalAs(UnmanagedType.I4)] int _masterAddress, [MarshalAs(UnmanagedType.BStr)] string _IpAddress, [MarshalAs(UnmanagedType.I4)] int _txPort, [MarshalAs(UnmanagedType.I4)] int _rxPort, [MarshalAs(UnmanagedType.BStr)] string _model, [MarshalAs(UnmanagedType.BStr)] string _display, [MarshalAs(UnmanagedType.BStr)] string _section, [MarshalAs(UnmanagedType.I4)] int _group, [MarshalAs(UnmanagedType.BStr)] string _logsPath, [MarshalAs(UnmanagedType.BStr)]string _pcIpAddress)
            {
                masterAddress = _masterAddress;
                IpAddress = _IpAddress;
                txPort = _txPort;
                rxPort = _rxPort;
                model = _model;
                display = _display;
                section = _section;
                group = _group;
                logsPath = _logsPath;
                pcIpAddress = _pcIpAddress;
            }
        }

        #endregion

        #region DalbebexItem

        /// <summary>
        /// Managed item record. _DalbebexItem below holds the same eleven values in the same order,
        /// with marshaling attributes.
        /// </summary>
        public struct DalbebexItem
        {
            public int Code;
            public int DirectKey;
            public double Price;
            public string ItemName;
            public int Type;
            public int Section;
            public string ExpiryDate;
            public int AlterPrice;
            public int Number;
            public int PriceFactor;
            public string TextG;

            public DalbebexItem(int code, int directKey, double price, string name, int type, int section, string expiryDate, int alterPrice, int number, int priceFactor, string textG)
            {
                Code = code;
                DirectKey = directKey;
                Price = price;
                ItemName = name;
                Type = type;
                Section = section;
                ExpiryDate = expiryDate;
                AlterPrice = alterPrice;
                Number = number;
                PriceFactor = priceFactor;
                TextG = textG;
            }
        }
        /// <summary>
        /// Price is marshaled as R8, an 8-byte double, and the three text fields as BSTR. The order
        /// of the eleven fields is the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct _DalbebexItem
        {
            [MarshalAs(UnmanagedType.I4)]
            public int code;
            [MarshalAs(UnmanagedType.I4)]
            public int directKey;
            [MarshalAs(UnmanagedType.R8)]
            public double price;

            [MarshalAs(UnmanagedType.BStr)]
            public string itemName;

            [MarshalAs(UnmanagedType.I4)]
            public int type;
            [MarshalAs(UnmanagedType.I4)]
            public int section;

            [MarshalAs(UnmanagedType.BStr)]
            public string expiryDate;

            [MarshalAs(UnmanagedType.I4)]
            public int alterPrice;
            [MarshalAs(UnmanagedType.I4)]
            public int number;
            [MarshalAs(UnmanagedType.I4)]
            public int priceFactor;

            [MarshalAs(UnmanagedType.BStr)]
            public string textG;

            public _DalbebexItem([MarshalAs(UnmanagedType.I4)] int _code, [MarshalAs(UnmanagedType.I4)] int _directKey, [MarshalAs(UnmanagedType.R8)] double _price, [MarshalAs(UnmanagedType.BStr)] string _name, [MarshalAs(UnmanagedType.I4)] int _type, [MarshalAs(UnmanagedType.I4)] int _section, [MarshalAs(UnmanagedType.BStr)] string _expiryDate, [MarshalAs(UnmanagedType.I4)] int _alterPrice, [MarshalAs(UnmanagedType.I4)] int _number, [MarshalAs(UnmanagedType.I4)] int _priceFactor, [MarshalAs(UnmanagedType.BStr)] string _textG)
            {
                code = _code;
                directKey = _directKey;
                price = _price;
                itemName = _name;
                type = _type;
                section = _section;
                expiryDate = _expiryDate;
                alterPrice = _alterPrice;
                number = _number;
                priceFactor = _priceFactor;
                textG = _textG;
            }

        }

        #endregion

        #region DalbebexItem2

        /// <summary>
        /// Extended item record that adds an Action character, a second name, label, EAN13, VAT,
        /// offer price, two dates, tare and scanner fields. Its 20 values follow the same order as
        /// _DalbebexItem2, where ItemCode is named code.
        /// </summary>
        public struct DalbebexItem2
        {
            public char Action;
            public int ItemCode;
            public int DirectKey;
            public double Price;
            public string ItemName;
            public string ItemName2;


            public int Type;
            public int Section;
            public int LabelFormat;
            public int Ean13Format;
            public int VatType;
            public double OfferPrice;
            public string ExpiryDate;
            public string ExtraDate;
            public double Tare;
            public string EanScanner;

            public int ProductClass;
            public int ProductDirectNumber;
            public int AlterPrice;
            public string TextG;



            public DalbebexItem2(char action, int itemCode, int directKey, double price, string name, string name2, int type,
                              int section, int labelFormat, int ean13Format, int vatType, double offerPrice,
                              string expiryDate, string extraDate, double tare, string eanScanner, int productClass,
                              int productDirectNumber, int alterPrice, string textG)
            {
                Action = action;
                ItemCode = itemCode;
                DirectKey = directKey;
                Price = price;
                ItemName = name;
                ItemName2 = name2;
                Type = type;
                Section = section;
                LabelFormat = labelFormat;
                Ean13Format = ean13Format;
                VatType = vatType;
                OfferPrice = offerPrice;
                ExpiryDate = expiryDate;
                ExtraDate = extraDate;
                Tare = tare;
                EanScanner = eanScanner;
                ProductClass = productClass;
                ProductDirectNumber = productDirectNumber;
                AlterPrice = alterPrice;
                TextG = textG;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct _DalbebexItem2
        {
            /// <summary>
            /// action has no MarshalAs attribute, so it takes the struct's CharSet.Unicode and
            /// marshals as a 2-byte UTF-16 character, unlike the BSTR and numeric fields around it.
            /// </summary>
            public char action;
            [MarshalAs(UnmanagedType.I4)]
            public int code;
            [MarshalAs(UnmanagedType.I4)]
            public int directKey;
            [MarshalAs(UnmanagedType.R8)]
            public double price;

            [MarshalAs(UnmanagedType.BStr)]
            public string itemName;
            [MarshalAs(UnmanagedType.BStr)]
            public string itemName2;

            [MarshalAs(UnmanagedType.I4)]
            public int type;
            [MarshalAs(UnmanagedType.I4)]
            public int section;
            [MarshalAs(UnmanagedType.I4)]
            public int labelFormat;
            [MarshalAs(UnmanagedType.I4)]
            public int EAN13Format;
            [MarshalAs(UnmanagedType.I4)]
            public int VATType;
            [MarshalAs(UnmanagedType.R8)]
            public double offerPrice;

            [MarshalAs(UnmanagedType.BStr)]
            public string expiryDate;

            [MarshalAs(UnmanagedType.BStr)]
            public string extraDate;

            [MarshalAs(UnmanagedType.R8)]
            public double tare;

            [MarshalAs(UnmanagedType.BStr)]
            public string EANScanner;

            [MarshalAs(UnmanagedType.I4)]
            public int productClass;
            [MarshalAs(UnmanagedType.I4)]
            public int productDirectNumber;
            [MarshalAs(UnmanagedType.I4)]
            public int alterPrice;
            [MarshalAs(UnmanagedType.BStr)]
            public string textG;

            public _DalbebexItem2(char _action, [MarshalAs(UnmanagedType.I4)] int _code, [MarshalAs(UnmanagedType.I4)] int _directKey, [MarshalAs(UnmanagedType.R8)] double _price, [MarshalAs(UnmanagedType.BStr)] string _name, [MarshalAs(UnmanagedType.BStr)] string _name2, [MarshalAs(UnmanagedType.I4)] int _type, [MarshalAs(UnmanagedType.I4)] int _section, [MarshalAs(UnmanagedType.I4)] int _labelFormat, [MarshalAs(UnmanagedType.I4)] int _EAN13Format, [MarshalAs(UnmanagedType.I4)] int _VATType, [MarshalAs(UnmanagedType.R8)] double _offerPrice, [MarshalAs(UnmanagedType.BStr)] string _expiryDate, [MarshalAs(UnmanagedType.BStr)] string _extraDate, [MarshalAs(UnmanagedType.R8)] double _tare, [MarshalAs(UnmanagedType.BStr)] string _EANScanner, [MarshalAs(UnmanagedType.I4)] int _productClass, [MarshalAs(UnmanagedType.I4)] int _productDirectNumber, [MarshalAs(UnmanagedType.I4)] int _alterPrice, [MarshalAs(UnmanagedType.BStr)] string _textG)
            {
                action = _action;
                code = _code;
                directKey = _directKey;
                price = _price;
                itemName = _name;
                itemName2 = _name2;

                type = _type;
                section = _section;
                labelFormat = _labelFormat;
                EAN13Format = _EAN13Format;
                VATType = _VATType;
                offerPrice = _offerPrice;
                expiryDate = _expiryDate;
                extraDate = _extraDate;
                tare = _tare;
                EANScanner = _EANScanner;
                productClass = _productClass;
                productDirectNumber = _productDirectNumber;
                alterPrice = _alterPrice;
                textG = _textG;
            }
        }


        #endregion

        #region DalbebexRegister

        /// <summary>
        /// Pairs a register text with a send-completed value. _sendCompleted is private and
        /// readonly, so only the constructor sets it.
        /// </summary>
        public struct DalbebexRegister
        {
            public string Register;

            private readonly int _sendCompleted;

            public DalbebexRegister(string register, int sendCompleted)
            {
                Register = register;
                _sendCompleted = sendCompleted;
            }
        }

        #endregion

        #region DalbebexImageStruct

        /// <summary>
        /// Holds an image path with three integer settings; nothing here checks that the path
        /// exists.
        /// </summary>
        public struct DalbebexImageStruct
        {
            public string Path;
            public int Type;
            public int Id;
            public int AssignPlu;

            public DalbebexImageStruct(string path, int type, int id, int assignPlu)
            {
                Path = path;
                Type = type;
                Id = id;
                AssignPlu = assignPlu;
            }
        }

        #endregion

        #region DalbebexVendor

        /// <summary>
        /// A value type, so assigning or passing it copies Code, Name and Memory, and changes to a
        /// copy never reach the original.
        /// </summary>
        public struct DalbebexVendor
        {
            public string Code;
            public string Name;
            public int Memory;

            public DalbebexVendor(string code, string name, int memory)
            {
                Code = code;
                Name = name;
                Memory = memory;
            }
        }

        #endregion

        #region DalbebexFactor

        /// <summary>
        /// Has the same three fields as DalbebexVendor but is a class, so every assignment shares
        /// one object and a change made through any reference is seen by all holders.
        /// </summary>
        public class DalbebexFactor
        {
            public string Code;
            public string Name;
            public int Memory;

            public DalbebexFactor(string code, string name, int memory)
            {
                Code = code;
                Name = name;
                Memory = memory;
            }
        }

        #endregion

        #region DalbebexConfig

        /// <summary>
        /// Input to ConfigToRegister, which places each field's text in the register in the order
        /// it lists them. An int field keeps the register layout fixed only while its value is a
        /// single digit.
        /// </summary>
        public struct DalbebexConfig
        {

            public int Group;
            public string Date;
            public string Hour;
            public string LimitationOf;
            public int DayMovement;
            public int EndOfDay;
            public int MessageLabel;
            public int PcTicketRegister;
            public int PcComReport;
            public int WeightRefund;
            public int FixPrice;
            public int FreePrice;
            public int DirectPrice;
            public int Multiplication;
            public int Subtraction;
            public int Addition;
            public int Subtotal;
            public int Exchange;
            public int CustomerNumber;
            public int CodeInTicket;
            public int TareInTicket;
            public int DiscountInTicket;
            public int DiscountInLine;
            public int VatInTicket;
            public int TicketConfiguration;
            public int CancelledLines;
            public int TicketRounding;
            public int OneArticle;
            public int AdhesivePaper;
            public int AutomaticWeighing;
            public int LabelForWeighing;
            public int TextsCentering;
            public int AccumulateIn;
            public int PrintGText;
            public int RegisterVoucher;
            public int RegisterVoucher2;
            public int TicketCopy;
            public int Reopening;
            public int TwoPaymentModes;
            public int BarcodeSection;
            public int BarcodeTicket;
            public int BarcodeLabel;
            public int InterpretationLine;
            public int FormatEan13Ticket;
            public string Ean13Ticket;
            public int Ean13FormatLabel;
            public string Ean13Label;
            public int Ean128Format;
            public int ScannerSale;
            public int Ean128Reading;
            public int Analysis;
            public int Units1000;
            public int CodeNumbers;
            public int BestBefore;
            public int Publicity;
            public int CashDrawer;
            public int PricePorcentaje;
            public int AutomaticMode;
            public int CodeTimeout;
            public int MemorizationAmount;
            public int MemorizationWeight;
            public int HeadersLineList;
            public string ScanLoadClass;
            public int ZeroDrawer;

            /// <summary>
            /// Takes all 64 values by position in field order. Most of them are ints, so the
            /// compiler cannot catch two swapped arguments.
            /// </summary>
            public DalbebexConfig(int group, string date, string hour, string limitationOf, int dayMovement, int endOfDay, int messageLabel, int pcTicketRegister, int pcComReport, int weightRefund, int fixPrice, int freePrice, int directPrice, int multiplication, int subtraction, int addition, int subtotal, int exchange, int customerNumber, int codeInTicket, int tareInTicket, int discountInTicket, int discountInLine, int vatInTicket, int ticketConfiguration, int cancelledLines, int ticketRounding, int oneArticle, int adhesivePaper, int automaticWeighing, int labelForWeighing, int textsCentering, int accumulateIn, int printGText, int registerVoucher, int registerVoucher2, int ticketCopy, int reopening, int twoPaymentModes, int barcodeSection, int barcodeTicket, int barcodeLabel, int interpretationLine, int formatEan13Ticket, string ean13Ticket, int ean13FormatLabel, string ean13Label, int ean128Format, int scannerSale, int ean128Reading, int analysis, int units1000, int codeNumbers, int bestBefore, int publicity, int cashDrawer, int pricePorcentaje, int automaticMode, int codeTimeout, int memorizationAmount, int memorizationWeight, int headersLineList, string scanLoadClass, int zeroDrawer)
            {
                Group = group;
                Date = date;
                Hour = hour;
                LimitationOf = limitationOf;
                DayMovement = dayMovement;
                EndOfDay = endOfDay;
                MessageLabel = messageLabel;
                PcTicketRegister = pcTicketRegister;
                PcComReport = pcComReport;
                WeightRefund = weightRefund;
                FixPrice = fixPrice;
                FreePrice = freePrice;
                DirectPrice = directPrice;
                Multiplication = multiplication;
                Subtraction = subtraction;
                Addition = addition;
                Subtotal = subtotal;
                Exchange = exchange;
                CustomerNumber = customerNumber;
                CodeInTicket = codeInTicket;
                TareInTicket = tareInTicket;
                DiscountInTicket = discountInTicket;
                DiscountInLine = discountInLine;
                VatInTicket = vatInTicket;
                TicketConfiguration = ticketConfiguration;
                CancelledLines = cancelledLines;
                TicketRounding = ticketRounding;
                OneArticle = oneArticle;
                AdhesivePaper = adhesivePaper;
                AutomaticWeighing = automaticWeighing;
                LabelForWeighing = labelForWeighing;
                TextsCentering = textsCentering;
                AccumulateIn = accumulateIn;
                PrintGText = printGText;
                RegisterVoucher = registerVoucher;
                RegisterVoucher2 = registerVoucher2;
                TicketCopy = ticketCopy;
                Reopening = reopening;
                TwoPaymentModes = twoPaymentModes;
                BarcodeSection = barcodeSection;
                BarcodeTicket = barcodeTicket;
                BarcodeLabel = barcodeLabel;
                InterpretationLine = interpretationLine;
                FormatEan13Ticket = formatEan13Ticket;
                Ean13Ticket = ean13Ticket;
                Ean13FormatLabel = ean13FormatLabel;
                Ean13Label = ean13Label;
                Ean128Format = ean128Format;
                ScannerSale = scannerSale;
                Ean128Reading = ean128Reading;
                Analysis = analysis;
                Units1000 = units1000;
                CodeNumbers = codeNumbers;
                BestBefore = bestBefore;
                Publicity = publicity;
                CashDrawer = cashDrawer;
                PricePorcentaje = pricePorcentaje;
                AutomaticMode = automaticMode;
                CodeTimeout = codeTimeout;
                MemorizationAmount = memorizationAmount;
                MemorizationWeight = memorizationWeight;
                HeadersLineList = headersLineList;
                ScanLoadClass = scanLoadClass;
                ZeroDrawer = zeroDrawer;
            }

        }
        #endregion

        #region ReadRegisterItems
        /// <summary>
        /// Element type of the static readRegisterItems array. Holds the scale address and transmit
        /// port, the PC address, an integer server handle and the scale number as text.
        /// </summary>
        public class _ReadRegisterItems
        {
            public string ScaleIpAddress;
            public int ScalePortTx;
            public string PcIpAddress;
            public int ServerHandle;
            public string ScaleNumber;

            public _ReadRegisterItems(string _ScaleIpAddress, int _ScalePortTx, string _PcIpAddress,int _ServerHandle, string _ScaleNumber)
            {
                ScaleIpAddress = _ScaleIpAddress;
                ScalePortTx = _ScalePortTx;
                PcIpAddress = _PcIpAddress;
                ServerHandle = _ServerHandle;
                ScaleNumber = _ScaleNumber;
            }
        }
        #endregion

        #region ValnoRenFactors

        /// <summary>
        /// One factor read back from a scale: serial, factor number, line index and total price,
        /// with the date and time texts stored as given.
        /// </summary>
        public class _ScaleFactors
        {
            public string scaleSerial;
            public int factorNumber;
            public int lineIndex;
            public double factorTotalPrice;

            /// <summary>
            /// Starts as an empty list at declaration; after the constructor it holds zero, one or
            /// two entries.
            /// </summary>
            public List<_FactorItem> Items = new List<_FactorItem>();

            public string factorTime;
            public string factorDate;


            public _ScaleFactors(string _scaleSerial, int _factorNumber, int _lineIndex, double _factorTotalPrice,
                                 int _good1Code, double _good1WeightOrCount, double _good1Price, double _good1UnitPrice, int _good1WeightOrCountType,
                                 int _good2Code, double _good2WeightOrCount, double _good2Price, double _good2UnitPrice, int _good2WeightOrCountType,
                                 string _unknownField, string _factorTime, string _factorDate)
            {
                scaleSerial = _scaleSerial;
                factorNumber = _factorNumber;
                lineIndex = _lineIndex;
                factorTotalPrice = _factorTotalPrice;

                factorDate = _factorDate;
                factorTime = _factorTime;

                // Each of the two good slots becomes a _FactorItem only if its code or its
                // weight-or-count is positive, so empty slots are dropped. Example: good1Code 12
                // with weight 500 and good2Code 0 with weight 0 give one entry, while a slot with
                // code 0 and weight 0.3 is still kept. Slot 1 is added before slot 2.
                if ((_good1Code > 0) || (_good1WeightOrCount > 0))
                {
                    Items.Add(new _FactorItem(_good1Code, _good1WeightOrCount, _good1Price, _good1UnitPrice, _good1WeightOrCountType));
                }
                if ((_good2Code > 0) || (_good2WeightOrCount > 0))
                {
                    Items.Add(new _FactorItem(_good2Code, _good2WeightOrCount, _good2Price, _good2UnitPrice, _good2WeightOrCountType));
                }
            }

        }
        #endregion

        #region _FactorItem

        /// <summary>
        /// A struct, so a copy is taken whenever it is read out of a list or handed to FactorItem,
        /// and changing that copy leaves the original untouched.
        /// </summary>
        public struct _FactorItem
        {
            public int goodCode;
            public double goodWeightOrCount;
            public double goodPrice;
            public double goodUnitPrice;
            /// <summary>
            /// FactorItem.WeightOrCount divides goodWeightOrCount by 1000 when this is 0 and leaves
            /// it unchanged for any other value, so with type 0 a stored 1250 reads as "1.25".
            /// </summary>
            public int goodWeightOrCountType;

            public _FactorItem(int _goodCode, double _goodWeightOrCount, double _goodPrice, double _goodUnitPrice, int _goodWeightOrCountType)
            {
                goodCode = _goodCode;
                goodWeightOrCount = _goodWeightOrCount;
                goodPrice = _goodPrice;
                goodUnitPrice = _goodUnitPrice;
                goodWeightOrCountType = _goodWeightOrCountType;
            }
        }

        #endregion

        #region UDP_SERVER

        /// <summary>
        /// Private delegate signatures: an int and two strings, a string and an int, and a single
        /// string. Because they are private, only code inside Dalbebex can use them.
        /// </summary>
        private delegate void SetRegisterDs(int a, string b, string c);

        private delegate void SetResultDs(string a, int b);

        private delegate void SetText(string text);
        /// <summary>
        /// Public callback shape that carries a sender, the scale IP text and a _ScaleFactors, the
        /// same IP and factor pair that FactArgs holds for event-style handlers.
        /// </summary>
        public delegate void FactHandler(object myObject, string ScaleIP, _ScaleFactors factor);

        #endregion

        #endregion

    }
}
