namespace Sms.Design.Views.MatchWizard
{
    /// <summary>
    /// Interaction logic for ParticipantMatchWizard.xaml
    /// </summary>
    public partial class ParticipantMatchWizard
    {
        /// <summary>
        /// Only loads the XAML; no view model close request is wired here.
        /// </summary>
        public ParticipantMatchWizard() => InitializeComponent();
    }
}
