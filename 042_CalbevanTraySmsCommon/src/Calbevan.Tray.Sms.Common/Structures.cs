/*
 * A mutable value pair naming a section and a key within it.
 */
namespace Calbevan.Tray.Sms.Common.Utilities
{
    public struct SectionPair
    {
        public string Section;
        public string Key;
    }
}
