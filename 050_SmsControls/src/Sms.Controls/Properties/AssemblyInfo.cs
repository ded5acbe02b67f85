// Missing from the first commit: the assembly attribute that makes WPF look up the default styles of the controls
// (DefaultStyleKey of BasicButton, TextBlockBase, TextBoxBase) in this assembly's Themes/Generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
