/*
 * A WPF TextBlock subclass that looks up its default style by its own type and reports to UI
 * automation as a plain text block.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Sms.Controls.MyUserControl
{
    public class TextBlockBase : TextBlock
    {
        #region .ctor

        static TextBlockBase()
        {
            // The static constructor runs once per type, so every instance resolves its theme
            // style under the TextBlockBase key rather than TextBlock.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBlockBase),
                new FrameworkPropertyMetadata(typeof(TextBlockBase)));
        }

        #endregion .ctor

        #region Override

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The stock peer makes automation clients see an ordinary text block.
            return new TextBlockAutomationPeer(this);
        }

        #endregion Override
    }
}
