/*
 * Drives the send-message screen: it holds one child view model that edits the message text and
 * another that holds the recipient numbers, and reads both through the Message and SendNumber
 * properties. The three send commands (web, modem, Telegram) share one validity check and one send
 * routine, which differ only in the device type passed. Each child raises an event back to this
 * class, which can raise a warning. When navigation lands on this screen, the navigation parameter
 * decides which children are rebuilt, and the event handlers are attached again to the new
 * instances.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Calbevan.Loger;
using Sms.Common;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Sms.Design.ViewModels
{
	public class SendMessageViewModel : ViewModelBase
	{
		private readonly FrameNavigationService _navigationService;

		private readonly IMessageBoxService _messageBoxService;

		private SmsCreatorViewModel _smsCreatorDataContext;

		private ShowNumberViewModel _showNumberDataContext;

		private RelayCommand<object> _sendCommandWithWeb;

		private RelayCommand<object> _sendCommandWithModem;

		private RelayCommand<object> _sendCommandWithTelegram;

		public SmsCreatorViewModel SmsCreatorDataContext
		{
			get
			{
				return this._smsCreatorDataContext;
			}
			set
			{
				bool flag = this._smsCreatorDataContext == value;
				if (!flag)
				{
					this._smsCreatorDataContext = value;
					base.RaisePropertyChanged("SmsCreatorDataContext");
				}
			}
		}

		public ShowNumberViewModel ShowNumberDataContext
		{
			get
			{
				return this._showNumberDataContext;
			}
			set
			{
				bool flag = this._showNumberDataContext == value;
				if (!flag)
				{
					this._showNumberDataContext = value;
					base.RaisePropertyChanged("ShowNumberDataContext");
				}
			}
		}

		/// <summary>
		/// Forwards to the message child, so it always reflects whichever child instance is
		/// current; no change notification is raised here.
		/// </summary>
		public string Message
		{
			get
			{
				return this._smsCreatorDataContext.Message;
			}
			set
			{
				bool flag = this._smsCreatorDataContext.Message == value;
				if (!flag)
				{
					this._smsCreatorDataContext.Message = value;
				}
			}
		}

		/// <summary>
		/// Read-only view of the current number child's list; it returns a new list when that child
		/// is replaced.
		/// </summary>
		public List<SmsNumber> SendNumber
		{
			get
			{
				return this._showNumberDataContext.SendNumber;
			}
		}

		public RelayCommand<object> SendCommandWithWeb
		{
			get
			{
				// Commands are created on first read and then reused; all three can run only when
				// PropertyIsValid passes.
				bool flag = this._sendCommandWithWeb == null;
				if (flag)
				{
					this._sendCommandWithWeb = new RelayCommand<object>(delegate(object m)
					{
						this.sendMessage(m, enumSendMessageDeviceType.Web);
					}, (object m) => this.PropertyIsValid(m));
				}
				return this._sendCommandWithWeb;
			}
		}

		public RelayCommand<object> SendCommandWithModem
		{
			get
			{
				bool flag = this._sendCommandWithModem == null;
				if (flag)
				{
					this._sendCommandWithModem = new RelayCommand<object>(delegate(object m)
					{
						this.sendMessage(m, enumSendMessageDeviceType.Modem);
					}, (object m) => this.PropertyIsValid(m));
				}
				return this._sendCommandWithModem;
			}
		}

		public RelayCommand<object> SendCommandWithTelegram
		{
			get
			{
				bool flag = this._sendCommandWithTelegram == null;
				if (flag)
				{
					this._sendCommandWithTelegram = new RelayCommand<object>(delegate(object m)
					{
						this.sendMessage(m, enumSendMessageDeviceType.Telegram);
					}, (object m) => this.PropertyIsValid(m));
				}
				return this._sendCommandWithTelegram;
			}
		}

		public SendMessageViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
		{
			this._navigationService = navigationService;
			this._messageBoxService = messageBoxService;
			this._smsCreatorDataContext = new SmsCreatorViewModel(this._messageBoxService, this._navigationService);
			this._showNumberDataContext = new ShowNumberViewModel(this._messageBoxService, this._navigationService);
			// These subscriptions belong to the first child instances; ParameterChanged attaches
			// them again whenever it replaces a child.
			this._showNumberDataContext.AddNumber += new ShowNumberViewModel.AddNumberHandler(this.AddedNumberHeandle);
			this._smsCreatorDataContext.PatternClick += new SmsCreatorViewModel.PatternClickHandler(this.SendMessageTemplateClick);
			this._navigationService.PropertyChanged += new PropertyChangedEventHandler(this.ParameterChanged);
		}

		/// <summary>
		/// Runs when the number child raises AddNumber: if the message still contains the
		/// DontReceiveParametr marker, it shows a warning and returns true, otherwise it returns
		/// false.
		/// </summary>
		private bool AddedNumberHeandle()
		{
			bool result = false;
			bool hasParameter = this.Message.Contains(Resources_farsi.DontReceiveParametr);
			if (hasParameter)
			{
				result = true;
				this._messageBoxService.Show(Resources_farsi.noMessageTextToSend, Resources_farsi.warning, GenericMessageBoxButton.Ok);
			}
			return result;
		}

		private bool SendMessageTemplateClick()
		{
			bool result = false;
			// Numbers with PersonId -1 belong to no stored person; any one of them makes this
			// return true after a warning.
			bool hasNumberWithoutPerson = this.SendNumber.Where((SmsNumber w) => w.PersonId == -1).Count<SmsNumber>() > 0;
			if (hasNumberWithoutPerson)
			{
				result = true;
				this._messageBoxService.Show(Resources_farsi.numberLessThanMessageText, Resources_farsi.warning, GenericMessageBoxButton.Ok);
			}
			return result;
		}

		/// <summary>
		/// Fires on every property change of the navigation service, but acts only while the
		/// current view is SendMessage; a null parameter becomes "" and so rebuilds both children.
		/// </summary>
		private void ParameterChanged(object sender, PropertyChangedEventArgs e)
		{
			bool notAssigned = this._navigationService.CurrentViewKey == Sms.Design.NavigationService.Views.SendMessage;
			if (notAssigned)
			{
				string result = (this._navigationService.Parameter == null) ? "" : this._navigationService.Parameter.ToString();
				// the inbox's forward ("1") keeps the message; its reply ("2") and the imports keep the numbers
				bool flag = result != "PerformValidation" && result != "1";
				if (flag)
				{
					this.SmsCreatorDataContext = new SmsCreatorViewModel(this._messageBoxService, this._navigationService);
					this._smsCreatorDataContext.PatternClick += new SmsCreatorViewModel.PatternClickHandler(this.SendMessageTemplateClick);
				}
				// Traced cases: "2" rebuilds the message child and keeps the numbers;
				// "PerformValidation" keeps the message and rebuilds the numbers; "ClearData"
				// rebuilds only the message child.
				bool flag2 = result != "ClearData" && result != "ClearViewModel" && result != "ClearList" && result != "GotoInbox" && result != "ClearNumberList"
					&& result != "2" && result != "MainWindow" && result != "EnterSMSText" && result != "FromAccessFile" && result != "FromExcelFile";
				if (flag2)
				{
					this.ShowNumberDataContext = new ShowNumberViewModel(this._messageBoxService, this._navigationService);
					this._showNumberDataContext.AddNumber += new ShowNumberViewModel.AddNumberHandler(this.AddedNumberHeandle);
				}
			}
		}

		private bool PropertyIsValid(object param)
		{
			// The parameter is expected as an object array; an unresolved binding value (null or
			// DependencyProperty.UnsetValue) in its first slot disables the commands.
			object[] values = (object[])param;
			bool isUnset = param == null || values[0] == null || values[0] == DependencyProperty.UnsetValue;
			if (isUnset)
			{
				return false;
			}
			// Sending also needs a non-empty message and at least one recipient, so clearing both
			// after a send disables the commands again.
			bool isEmpty = this.Message == string.Empty || this.SendNumber.Count<SmsNumber>() == 0;
			return !isEmpty;
		}

		private void sendMessage(object param, enumSendMessageDeviceType deviceType)
		{
			object[] values = (object[])param;
			// A first value of "confirm" makes the command do nothing.
			bool flag = values[0].ToString() == "confirm";
			if (flag)
			{
				return;
			}
			int costOfUnit = 0;
			int partOfSms = CommonFunc.PartOfSMS(this.Message);
			string stringSend = "";
			switch (deviceType)
			{
				case enumSendMessageDeviceType.Web:
					try
					{
						// The web service prices the whole message, so the web cost is not
						// multiplied by partOfSms; if the call throws, the error is logged and the
						// cost stays 0.
						costOfUnit = new WebServiceCalbevan().WebServiceGetSmsCost(this.Message);
					}
					catch (Exception e)
					{
						Log.Instance.WriteNew(LogMesssageType.Error, new object[]
						{
							e
						});
					}
					// Total is unit cost times recipient count, formatted with "N0" in the "en"
					// culture: for example, 150 × 10 recipients shows "1,500".
					stringSend = "تعداد گیرندگان : " + partOfSms.ToString() + " پیام" + Environment.NewLine + "هزینه : " + ((costOfUnit * this.SendNumber.Count).ToString("N0", CultureInfo.CreateSpecificCulture("en")) + " تومان");
					break;
				case enumSendMessageDeviceType.Modem:
					// For example, an offline unit cost of 50 and a 2-part message give 100 per
					// recipient, so 10 recipients show "1,000".
					costOfUnit = CommonFunc.GetCostOfUnitMessageOffline() * partOfSms;
					stringSend = "تعداد گیرندگان : " + partOfSms.ToString() + " پیام" + Environment.NewLine + "هزینه : " + ((costOfUnit * this.SendNumber.Count).ToString("N0", CultureInfo.CreateSpecificCulture("en")) + " تومان");
					break;
				case enumSendMessageDeviceType.Telegram:
					stringSend = "رایگان (پیام‌های تبلیغاتی)";
					break;
			}
			bool flag5 = this._messageBoxService.Show(stringSend, Resources_farsi.warning, GenericMessageBoxButton.OkCancel) == GenericMessageBoxResult.Ok;
			// Cancel returns before anything is queued.
			if (!flag5)
			{
				return;
			}
			CursorService.SetBusyState();
			// Messages are queued as text for the chosen device, not sent here.
			TextAndVoiceMessage.SaveMessageInQueue(this.SendNumber, this.Message, deviceType, enumSendMessageMode.Text, 0);
			CursorService.SetBusyState();
			this._messageBoxService.Show("پیام‌ها در صف ارسال قرار گرفتند", Resources_farsi.warning, GenericMessageBoxButton.Ok);
			// Clearing the text through the message child and emptying the number list leaves the
			// screen ready for a new message.
			this.Message = "";
			this.ShowNumberDataContext.ClearNumberList();
		}
	}
}
