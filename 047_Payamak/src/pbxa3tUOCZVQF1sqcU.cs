/*
 * Partial ModuleHelper whose static Initialize does nothing, whose static constructor is empty,
 * and whose instance constructor delegates to InitializeInstance; NoInlining keeps each member
 * from being inlined.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Payamak.Internal
{
    internal partial class ModuleHelper
    {
        private static bool isInitialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
            // no implementation
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleHelper()
        {
            this.InitializeInstance();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ModuleHelper()
        {
        }
    }
}
