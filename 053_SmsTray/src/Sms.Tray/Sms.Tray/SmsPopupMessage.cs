/*
 * Holds one SMS popup's text, optional image and display time; creating an instance plays the
 * system exclamation sound.
 */
using System.Windows.Media;
using System.Windows;
using System.Media;

namespace Sms.Tray
{
    public class SmsPopupMessageItem
    {
        #region Members

        public string Text;

        public ImageSource Image;

        public double ShowTime;

        #endregion

        #region Constructor

        public SmsPopupMessageItem()
        {

            ShowTime = 8;
            // The sound plays on every construction, even if the item is never displayed.
            SystemSounds.Exclamation.Play();
            this.Image = null;
        }

        #endregion
    }
}
