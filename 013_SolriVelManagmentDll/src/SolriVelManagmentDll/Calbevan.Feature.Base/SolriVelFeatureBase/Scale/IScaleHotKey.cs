/*
 * Ties a scale memory slot to a key by page and key number, with a group string.
 */
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base
{
    [ComVisible(true)]
    public interface IScaleHotKey
    {
        int MemoryNumber { get; set; }
        int PageNumber { get; set; }
        int KeyNumber { get; set; }
        string Group { get; set; }
    }
}
