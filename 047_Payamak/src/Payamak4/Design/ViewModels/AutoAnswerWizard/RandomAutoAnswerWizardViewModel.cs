/*
 * Holds the free-text parameter for the random auto-answer wizard step. When an existing secretary
 * record is given, its Parameter is copied in for editing; otherwise the parameter starts as null.
 */
using Sms.Controls.MyUserControl; 
using Sms.Design.DialogService;
using Sms.Design.NavigationService;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using Sms.DAL;

namespace Sms.Design.ViewModels.AutoAnswerWizard
{
    public class RandomAutoAnswerWizardViewModel : ViewModelBase
    {        
        private SMSSecretary objSmsSecretary;
        private string _param; 
        public RandomAutoAnswerWizardViewModel( SMSSecretary objSmsSecretary)
        {
            // The record is kept and its Parameter is cast to string only when a record is given.
            if (objSmsSecretary != null) { this.objSmsSecretary = objSmsSecretary; this._param = (string)objSmsSecretary.Parameter; }                                           
        }
 
        public string Parameter
        {
            get
            {
                return _param;
            }
            set
            {
                // Change notification is raised only when the value really changes.
                if (_param == value)
                    return;
                _param = value;
                this.RaisePropertyChanged("Parameter");
            }
        }
    }
}
