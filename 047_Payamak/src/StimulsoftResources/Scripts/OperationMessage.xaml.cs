using System.Windows.Controls;
using Sms.DAL;
using Sms.Design.ViewModels;
using Sms.Common.Utilities;
using Calbevan.Loger;
using Sms.Controls;
using GalaSoft.MvvmLight.Command;
using Calbevan.UnhandledExceptionHandler;
using Calbevan.UnhandledExceptionHandler.Classes;
namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for OperationMessage.xaml
    /// </summary>
    public partial class OperationMessage 
    {
        public OperationMessage()
        {
            
            InitializeComponent();
            Loaded += (obj, e) => { comNewType.Focus(); };
        }      
    }
}
