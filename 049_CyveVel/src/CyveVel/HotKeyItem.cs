/*
 * Holds one hot-key assignment: a PLU number placed at a page and key number, with a group and an
 * integer result.
 */
namespace CyveVel
{
    public class HotKeyItem
    {
        public int PluNo { get; set; }
        public int PageNo { get; set; }
        public int KeyNo { get; set; }
        public string Group { get; set; }
        public int Result { get; set; }

        public HotKeyItem()
        {
        }
    }
}
