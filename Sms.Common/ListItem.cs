// Sms.Common.ListItem (no first-commit file holds it): an entry of Sms.Design's combo boxes and lists: the text shown
// (Content), the key the view model reads back (Tag) and a value.
namespace Sms.Common
{
    public class ListItem
    {
        public object Content { get; set; }
        public object Tag { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Content == null ? "" : Content.ToString();
        }
    }
}
