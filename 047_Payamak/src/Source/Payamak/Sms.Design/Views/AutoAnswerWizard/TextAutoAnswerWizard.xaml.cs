using System.Windows;
using System.Windows.Controls;

namespace Sms.Design.Views.AutoAnswerWizard;

/// <summary>
/// Interaction logic for TextAutoAnswerWizard.xaml
/// </summary>
public partial class TextAutoAnswerWizard : UserControl
{
	/// <summary>
	/// Interaction logic for TextAutoAnswerWizard.xaml
	/// </summary>
	public TextAutoAnswerWizard()
	{
		// Builds the controls declared in the XAML; nothing may touch them, or expect their event
		// handlers to fire, before this call returns.
		InitializeComponent();
		this.Loaded += Control_Loaded;
	}

	private void Control_Loaded(object sender, RoutedEventArgs e)
	{
	}

	// The keyboard's language and the parts of the text are shown as it is typed.
	private void txtText_TextChanged(object sender, TextChangedEventArgs e)
	{
		(DataContext as ViewModels.AutoAnswerWizard.TextAutoAnswerWizardViewModel)?.MessageChangeCommand.Execute(null);
	}
}
