/*
 * Builds the view model behind an SMS composer screen. It turns the pattern parameters for a send
 * mode into clickable buttons, inserts a pattern token at the text box caret when one is clicked,
 * and recomputes a derived plain message and its part count after each insertion. Template dialogs
 * can replace the message. The caret position comes from MsgSelectionChangedCommand, which the
 * view must route to TextBoxSelectionChanged so insertions land where the user is typing.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Sms.Common;
using Sms.Controls.MyUserControl;
using Sms.DAL;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.Views;
using Sms.Design.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.ViewModels
{
	public class SmsCreatorViewModel : ViewModelBase
	{
		/// <summary>
		/// Subscribers return true to cancel the insertion a pattern button would make; with no
		/// subscriber the click proceeds.
		/// </summary>
		public delegate bool PatternClickHandler();

		public event PatternClickHandler PatternClick;

		private List<Parameter> sendSMSGetParamList;
		/// <summary>
		/// Manual-mode parameters are loaded once in the constructor and reused on every switch
		/// back to Manual; other modes are queried again on each call.
		/// </summary>
		private List<Parameter> myTempParamList;
		private List<BasicButton> paramList;

		private BasicButton p;

		private Random rnd;

		private ModalDialogService modalService;

		private readonly FrameNavigationService navigationService;
		private readonly IMessageBoxService messageBoxService;
		/// <summary>
		/// Caret index in the message text box, updated by TextBoxSelectionChanged and advanced
		/// after each pattern insertion.
		/// </summary>
		private int edtPos;

		private string edtMsg;
		private string edtSimpleMessage;
		private string currentLanguageKeyBoard;
		private string partOfMessage;

		private RelayCommand<RoutedEventArgs> msgSelectionChangedCommand;
		private RelayCommand messageChangeCommand;
		private RelayCommand showTemplateCommand;
		private RelayCommand showAndNewTemplateCommand;

		public SmsCreatorViewModel(IMessageBoxService messageBoxService, FrameNavigationService navigationService)
		{
			this.messageBoxService = messageBoxService;
			myTempParamList = DataAccess.GetPatternMessage(enumPatternMode.Manual);
			Message = "";
			this.navigationService = navigationService;
			SimpleMessage = "";
			rnd = new Random(Guid.NewGuid().ToString().GetHashCode());

			SetPatternList(enumPatternMode.Manual);
		}

		/// <summary>
		/// Rebuilds PatternList for the given mode. Assigning through the PatternList setter first
		/// makes paramList a fresh empty list, which the loop then fills. A null or empty parameter
		/// list therefore leaves an empty PatternList rather than a null one.
		/// </summary>
		public void SetPatternList(enumPatternMode pSendMessageMode)
		{
            bool isManual = pSendMessageMode == enumPatternMode.Manual;
            sendSMSGetParamList = isManual ? myTempParamList : DataAccess.GetPatternMessage(pSendMessageMode);
				
			Style addButtonStyle = (Style)Application.Current.FindResource("addButton");
			Thickness m = new Thickness(0, 2.5, 0, 0);
			PatternList = new List<BasicButton>();
			if (sendSMSGetParamList == null || sendSMSGetParamList.Count == 0)
				return;
			foreach (Parameter param in sendSMSGetParamList)
			{
				// به علت داینامیک بودن چند باینینگ قابل استفاده نداشتیم
				p = new BasicButton();
				// Names use a random number below 1000 from the GUID-seeded generator.
				p.Name = "btnPattern"+rnd.Next(1000).ToString(); 
				// Width grows with the label, e.g. a three-character name gives 3*6+40 = 58.
				p.Width= (param.Name.Length*6)+40;
				p.Height=40;
				p.Content = param.Name;
				p.HiddenValueMe=param.ParameterID.ToString()+"";
				p.IsSelected=false;
				p.Style = addButtonStyle;
				p.Margin = m;
				p.IsTabStop=false;
				p.Tag = param.ForSample;

				p.Click += new RoutedEventHandler((e, o) =>{
					bool b = PatternClick?.Invoke() ?? false;
					if (b)
						return;

					// The caret is copied to a local before Message changes, so the advance below
					// uses the pre-edit position.
					Message = Message ?? "";
					int positionToInsert = edtPos;
					// Token is the button label passed through CommonFunc.EditCharacters and
					// wrapped in colons.
					string pattern = ":" + CommonFunc.EditCharacters(((BasicButton)e).Content.ToString()) + ":";
					// Inserts at the caret when it lies inside the text, otherwise appends; e.g.
					// "Hello world" with caret 5 and token ":Name:" gives "Hello:Name: world" and
					// a new caret of 11.
					if (Message.Length > edtPos)
					{
						Message = Message.Substring(0, positionToInsert) + pattern + Message.Substring(positionToInsert, Message.Length - positionToInsert);
					}
					else
					{
						Message = Message + pattern;
					}
					MessageChangeCommand.Execute(Message);
					edtPos = positionToInsert + pattern.Length;
				}

				);
				paramList.Add(p);
			}
			// Republishing as a new list instance makes the setter see a different reference and
			// raise the change notification.
			PatternList = new List<BasicButton>(paramList);
		}

		protected virtual void TextBoxSelectionChanged(RoutedEventArgs _args)
		{
			// Assumes the event came from a TextBox; SelectionStart is the caret index.
			edtPos = (_args.OriginalSource as TextBox).SelectionStart;
		}

		/// <summary>
		/// Like the other properties here, the setter raises a change notification only when the
		/// value actually differs.
		/// </summary>
		public List<BasicButton> PatternList
		{
			get { return paramList; }
			set
			{
				if (paramList != value)
				{
					paramList = value;
					this.RaisePropertyChanged("PatternList");
				}
			}
		}

		public string Message
		{
			get { return edtMsg;}

			set
			{
				var initialize=(edtMsg != value);
				if (initialize == true)
				{
					edtMsg = value;
					this.RaisePropertyChanged("Message");
				}
			}
		}

		public string SimpleMessage {
			get { return edtSimpleMessage; }	
			set
			{
				var initialize= (edtSimpleMessage != value);
				if (initialize == true)
				{
					edtSimpleMessage = value;
					this.RaisePropertyChanged("SimpleMessage");
				}
			}
		}

		public string CurrentLanguageKeyBoard {
			get { return currentLanguageKeyBoard; }			
			set
			{
				var initialize = (currentLanguageKeyBoard != value);
				if (initialize == true)
				{
					currentLanguageKeyBoard = value;
					this.RaisePropertyChanged("CurrentLanguageKeyBoard");
				}
			}
		}

		public string PartOfMessage {
			get { return partOfMessage; }
			set
			{
				var initialize = (partOfMessage != value);
				if (initialize == true)
				{
					partOfMessage = value;
					this.RaisePropertyChanged("PartOfMessage");
				}
			}
		}

		public RelayCommand<RoutedEventArgs> MsgSelectionChangedCommand
		{
			get
			{
				return msgSelectionChangedCommand ?? (msgSelectionChangedCommand = new RelayCommand<RoutedEventArgs>((e) => TextBoxSelectionChanged(e), (e) => true));
			}
		}

		public RelayCommand MessageChangeCommand{
			get { return messageChangeCommand ?? (messageChangeCommand = new RelayCommand(() =>
			{
                // Empty or null text clears the derived fields without querying DataAccess.
                if (Message == null || Message.Equals(""))
                {
                    SimpleMessage = "";
                    PartOfMessage = "";
                    return;
                }

                // The plain message is built against the current mode's parameters, so it depends
                // on SetPatternList having run.
                SimpleMessage = DataAccess.CreateSimpleMessage(Message, sendSMSGetParamList);
                CurrentLanguageKeyBoard = System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.Name;
                // PartOfMessage holds the part count from CommonFunc.PartOfSMS as a string.
                PartOfMessage = CommonFunc.PartOfSMS(SimpleMessage).ToString();
            })); }
		}

		public RelayCommand ShowTemplateCommand
		{
			get
			{
				// Opens the template picker as a 698x623 modal dialog. Only when DialogResult is
				// true is the grid's selected template taken, replacing the whole message; false
				// or null leaves it unchanged.
				return showTemplateCommand ?? (showTemplateCommand = new RelayCommand(() =>
				{
					Templates view = new Templates();
					view.HeaderBar1.DialogWindow = true;
					view.Height = 623;
					view.Width = 698;
					TemplateViewModel vm = new TemplateViewModel(messageBoxService, navigationService);
					DialogViewBase dialog = new DialogViewBase(view);
					modalService = new ModalDialogService();
					modalService.ShowDialog<TemplateViewModel>(dialog, vm, vRow => {
						var result = dialog.DialogResult;
						if (!result.Equals(true))
						{
							return;
						}
						SMSTemplate template = (SMSTemplate)(view.grdTemplateList.SelectedItem);

						Message = template.Text;
					}, true);
				}));
			}
		}

		public RelayCommand ShowAndNewTemplateCommand
		{
			get
			{
				return showAndNewTemplateCommand ?? (showAndNewTemplateCommand = new RelayCommand(() =>
				{
					Templates view = new Templates();
					view.HeaderBar1.DialogWindow = true;
					view.Height = 623;
					view.Width = 698;
					TemplateViewModel vm = new TemplateViewModel(messageBoxService, navigationService);
					// Seeds the dialog with the current text, and unlike ShowTemplateCommand sets
					// the view's DataContext explicitly.
					vm.Message = Message;

					view.DataContext = vm;

					DialogViewBase dialog = new DialogViewBase(view);
					modalService = new ModalDialogService();
					modalService.ShowDialog<TemplateViewModel>(dialog, vm, vRow => {
						var result = dialog.DialogResult;
						if (!result.Equals(true))
						{
							return;
						}
						SMSTemplate template = (SMSTemplate)(view.grdTemplateList.SelectedItem);
						Message = template.Text;
					}, true);
				}, () =>
				{
					// Enabled only while the message is non-empty.
					return !(Message == null || Message.Equals(""));
				}));
			}
		}
	}
}
