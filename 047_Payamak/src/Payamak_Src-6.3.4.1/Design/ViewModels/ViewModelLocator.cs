/*
 * Builds one shared Ninject kernel, registers it as the CommonServiceLocator provider, and binds
 * dialog services, view models and a configured FrameNavigationService into it. The constructor
 * must run before any property getter, because every getter resolves through
 * ServiceLocator.Current, which only works after SetLocatorProvider. Most view models are bound in
 * singleton scope, so repeated getter calls return one shared instance until Cleanup disposes the
 * kernel. Navigation events feed a static handler that passes the page name to
 * GoogleAnalytics.gaCore and appends a line to a local text file.
 */
using CommonServiceLocator.NinjectAdapter.Unofficial;
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using Ninject;
using Sms.Common.Utilities;
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using Sms.Design.ViewModels.FromDatabaseFile;
using System;
using System.Windows.Navigation;
using System.IO;

namespace Sms.Design.ViewModels
{
    using Views = Sms.Design.NavigationService.Views;
    /// <summary>
    /// Exposes view models as instance properties, while all real state lives in the static kernel,
    /// so every locator instance shares the same bindings and the same singletons.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Static and readonly, so it is created once per AppDomain and cannot be replaced; after
        /// Cleanup disposes it, no getter can resolve anything.
        /// </summary>
        private static readonly IKernel _ninjectKernel = new StandardKernel();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ViewModelLocator()
        {
            // Use Ninject ServiceLocator
            ServiceLocatorProvider locatorProvider;

            // The provider delegate is called on every ServiceLocator.Current access and wraps the
            // same static kernel each time, so singleton bindings still yield one instance.
            locatorProvider = delegate
            {
                return new NinjectServiceLocator(_ninjectKernel);
            };

            ServiceLocator.SetLocatorProvider(locatorProvider);

            #region "Define Service Locator (Ninject)"

            // The design-time bindings carry no scope and so default to transient, giving each
            // resolve a new service; at runtime both services are singletons.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                // Create design time view services and models
                _ninjectKernel.Bind<IMessageBoxService>().To<DesignMessageBoxService>();
                _ninjectKernel.Bind<IModalDialogService>().To<ModalDialogService>();
            }
            else
            {
                _ninjectKernel.Bind<IMessageBoxService>().To<MessageBoxService>().InSingletonScope();
                _ninjectKernel.Bind<IModalDialogService>().To<ModalDialogService>().InSingletonScope();
            }

            #endregion

            #region "Define View Models"

            // Because the kernel is static, each construction of ViewModelLocator adds these
            // bindings to the kernel again; the constructor is therefore expected to run once, for
            // example from a single application-level resource.
            _ninjectKernel.Bind<ShellViewModel>().ToSelf().InSingletonScope(); 
            _ninjectKernel.Bind<MainViewViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<SendMessageViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<SettingViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<HeaderBarViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<TemplateViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<StatusBarViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<InputMessagesViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<OutputMessagesViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<SendMessageSchedulingViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<MatchAndPollViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<AutoAnswerViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<ReminderViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<OperationMessageViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<RequestMessageViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<MoveMessageViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<SendVoiceMessageViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<FromTextFileViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<FromExcelFileViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<FromAccessFileViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<FromSqlFileViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<PersonListViewModel>().ToSelf().InSingletonScope();
            _ninjectKernel.Bind<TemplateGroupViewModel>().ToSelf().InSingletonScope();

            #endregion

            // Runs last, so the navigation binding is added after the view models; this is safe
            // because Ninject resolves lazily at GetInstance time, not at bind time.
            ConfigureNavigation();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ConfigureNavigation()
        {
            // Created eagerly and captured by the closure below, so every handler attached here
            // and every Configure call apply to the one instance handed out by the kernel.
            var navigationService = new FrameNavigationService();
            // Each Configure pairs a Views key with a relative URI whose text comes from the
            // SplashChar strings; a key not configured here has no route in this service.
            navigationService.Configure(Views.Main, new Uri(Calbevan.Sms.Language.SplashChar.Router_Main, UriKind.Relative));
            navigationService.Configure(Views.FromTextFile, new Uri(Calbevan.Sms.Language.SplashChar.Router_DocumentFromTextFile, UriKind.Relative));
            navigationService.Configure(Views.FromExcelFile, new Uri(Calbevan.Sms.Language.SplashChar.Router_DocumentFromExcelFile, UriKind.Relative));
            navigationService.Configure(Views.FromAccessFile, new Uri(Calbevan.Sms.Language.SplashChar.Router_DocumentFromAccessFile, UriKind.Relative));
            navigationService.Configure(Views.BuyCharge, new Uri(Calbevan.Sms.Language.SplashChar.Router_BuyCharge, UriKind.Relative));
            navigationService.Configure(Views.Test, new Uri(Calbevan.Sms.Language.SplashChar.Router_Test, UriKind.Relative));
            navigationService.Configure(Views.MoveMessage, new Uri(Calbevan.Sms.Language.SplashChar.Router_MoveMessage, UriKind.Relative));
            navigationService.Configure(Views.SendVoiceMessage, new Uri(Calbevan.Sms.Language.SplashChar.Router_SendVoiceMessage, UriKind.Relative));
            navigationService.Configure(Views.SendMessage, new Uri(Calbevan.Sms.Language.SplashChar.Router_SendMessage, UriKind.Relative));
            navigationService.Configure(Views.RequestMessage, new Uri(Calbevan.Sms.Language.SplashChar.Router_RequestMessage, UriKind.Relative));
            navigationService.Configure(Views.Template, new Uri(Calbevan.Sms.Language.SplashChar.Router_Template, UriKind.Relative));
            navigationService.Configure(Views.Setting, new Uri(Calbevan.Sms.Language.SplashChar.Router_Setting, UriKind.Relative));
            navigationService.Configure(Views.OutputMessages, new Uri(Calbevan.Sms.Language.SplashChar.Router_OutputMessages, UriKind.Relative));
            navigationService.Configure(Views.InputMessages, new Uri(Calbevan.Sms.Language.SplashChar.Router_InputMessages, UriKind.Relative));
            navigationService.Configure(Views.MatchAndPoll, new Uri(Calbevan.Sms.Language.SplashChar.Router_MatchAndPoll, UriKind.Relative));
            navigationService.Configure(Views.OperationMessage, new Uri(Calbevan.Sms.Language.SplashChar.Router_OperationMessage, UriKind.Relative));
            navigationService.Configure(Views.Reminder, new Uri(Calbevan.Sms.Language.SplashChar.Router_Reminder, UriKind.Relative));
            navigationService.Configure(Views.SendMessageScheduling, new Uri(Calbevan.Sms.Language.SplashChar.Router_SendMessageScheduling, UriKind.Relative));
            navigationService.Configure(Views.FromSqlFile, new Uri(Calbevan.Sms.Language.SplashChar.Router_DocumentFromSqlFile, UriKind.Relative));
            navigationService.Configure(Views.AutoAnswer, new Uri(Calbevan.Sms.Language.SplashChar.Router_AutoAnswer, UriKind.Relative));
            // The handler is static and never detached, so it stays attached for the life of the
            // process.
            navigationService.Navigating += NavigationHandler;

            // ToMethod always returns the captured instance, so the singleton scope adds no
            // further sharing; resolving FrameNavigationService yields this preconfigured object
            // rather than a new one.
            _ninjectKernel.Bind<FrameNavigationService>().ToMethod(x => navigationService).InSingletonScope();
        }

        /// <summary>
        /// Runs on every Navigating event of the service and does not touch e, so navigation is
        /// never cancelled here.
        /// </summary>
        private static void NavigationHandler(object sender, NavigatingCancelEventArgs e)
        {

            // A null sender would throw NullReferenceException here, before anything is logged.
            string pageName = sender.ToString();

            GoogleAnalytics.gaCore.hitScreen(pageName);

            // The relative path resolves against the process's current directory, not the
            // executable's folder. With a sender text of "Main" the line written is "MainPage
            // Called " followed by a newline, since no separator is inserted.
            LogWrite(@".\GoogleLog.txt", pageName + "Page Called ");
        }
        private static void LogWrite(string URL, string LogContents)
        {
            // Only IOException and UnauthorizedAccessException are swallowed, so a locked or
            // read-only log file does not break navigation; other exceptions, such as those for an
            // invalid path format, still propagate to the Navigating event.
            try
            {
                File.AppendAllText(@URL, LogContents + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Disposing the kernel ends its cached singleton instances; after this, every property
        /// getter fails because the provider still points at the disposed kernel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Cleanup()
        {
            // clear viewmodels
            _ninjectKernel.Dispose();


        }

        /// <summary>
        /// Each getter resolves on every access instead of caching; singleton scope makes repeated
        /// reads return the same view model, which is what lets XAML bindings in different views
        /// share state.
        /// </summary>
        public ShellViewModel Shell => ServiceLocator.Current.GetInstance<ShellViewModel>();

        public MainViewViewModel MainView => ServiceLocator.Current.GetInstance<MainViewViewModel>();

        public SettingViewModel Setting => ServiceLocator.Current.GetInstance<SettingViewModel>();

        public SendMessageViewModel SendMessage => ServiceLocator.Current.GetInstance<SendMessageViewModel>();

        public HeaderBarViewModel HeaderBar => ServiceLocator.Current.GetInstance<HeaderBarViewModel>();

        public TemplateViewModel Template => ServiceLocator.Current.GetInstance<TemplateViewModel>();

        public StatusBarViewModel StatusBar => ServiceLocator.Current.GetInstance<StatusBarViewModel>();

        public TemplateGroupViewModel TemplateGroup => ServiceLocator.Current.GetInstance<TemplateGroupViewModel>();

        /// <summary>
        /// Like all getters here, this one depends on the matching ToSelf binding in the
        /// constructor; removing a binding would not break the build, but Ninject would then try
        /// implicit self-binding, which is transient, so sharing would be lost.
        /// </summary>
        public InputMessagesViewModel InputMessages => ServiceLocator.Current.GetInstance<InputMessagesViewModel>();
        public OutputMessagesViewModel OutputMessages => ServiceLocator.Current.GetInstance<OutputMessagesViewModel>();
        public SendMessageSchedulingViewModel SendMessageScheduling => ServiceLocator.Current.GetInstance<SendMessageSchedulingViewModel>();
        public MatchAndPollViewModel MatchAndPoll => ServiceLocator.Current.GetInstance<MatchAndPollViewModel>();
        public AutoAnswerViewModel AutoAnswer => ServiceLocator.Current.GetInstance<AutoAnswerViewModel>();
        public ReminderViewModel Reminder => ServiceLocator.Current.GetInstance<ReminderViewModel>();
        public OperationMessageViewModel OperationMessage => ServiceLocator.Current.GetInstance<OperationMessageViewModel>();
        public RequestMessageViewModel RequestMessage => ServiceLocator.Current.GetInstance<RequestMessageViewModel>();
        public MoveMessageViewModel MoveMessage => ServiceLocator.Current.GetInstance<MoveMessageViewModel>();
        public SendVoiceMessageViewModel SendVoiceMessage => ServiceLocator.Current.GetInstance<SendVoiceMessageViewModel>();

        /// <summary>
        /// The From…File view models are also singletons, so values entered in one visit to these
        /// pages remain when the user navigates back.
        /// </summary>
        public FromTextFileViewModel FromTextFile => ServiceLocator.Current.GetInstance<FromTextFileViewModel>();
        public FromExcelFileViewModel FromExcelFile => ServiceLocator.Current.GetInstance<FromExcelFileViewModel>();
        public FromAccessFileViewModel FromAccessFile => ServiceLocator.Current.GetInstance<FromAccessFileViewModel>();
        public FromSqlFileViewModel FromSqlFile => ServiceLocator.Current.GetInstance<FromSqlFileViewModel>();
    }
}
