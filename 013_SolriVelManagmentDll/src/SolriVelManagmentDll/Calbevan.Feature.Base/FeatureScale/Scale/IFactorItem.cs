/*
 * Defines one line of a sales factor as a late-bound COM dispatch interface whose five fields are
 * all strings.
 */
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base
{
    /// <summary>
    /// The fixed Guid and DispIds make up the COM identity. Each property uses a multiple of ten,
    /// and its get and set add one and two to it, so changing any of them breaks existing COM
    /// clients.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [Guid("62D9F3CD-2511-4A5A-8258-D1D57F76C097")]
    public interface IFactorItem
    {
        [DispId(210010)]
        string MemoryNumber
        {
            [DispId(210011)]
            get;
            [DispId(210012)]
            set;
        }

        [DispId(210020)]
        string WeightOrCount
        {
            [DispId(210021)]
            get;
            [DispId(210022)]
            set;
        }

        [DispId(210030)]
        string UnitPrice
        {
            [DispId(210031)]
            get;
            [DispId(210032)]
            set;
        }

        [DispId(210040)]
        string Price
        {
            [DispId(210041)]
            get;
            [DispId(210042)]
            set;
        }

        [DispId(210050)]
        string ProductCode
        {
            [DispId(210051)]
            get;
            [DispId(210052)]
            set;
        }
    }
}
