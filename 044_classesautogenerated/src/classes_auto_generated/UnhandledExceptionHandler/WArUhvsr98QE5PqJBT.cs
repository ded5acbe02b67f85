// Missing from the first commit: the obfuscator's string table BindingListener reads its three strings from (the table
// itself was lost). Recovered from their use: the "name=value" separator of the trace options DefaultTraceListener writes
// after a binding error, and the two well-known harmless WPF binding errors that are not thrown (upper case, as compared):
// (Validation.Errors)[0] after the errors are cleared, and Horizontal/VerticalContentAlignment of items looking for
// their ItemsControl.
namespace j37Kw0hotbK1sCbhlG
{
    internal static class WArUhvsr98QE5PqJBT
    {
        internal static string Afacbihixx(int offset)
        {
            switch (offset)
            {
                case 0: return "=";
                case 6: return "VALIDATION.ERRORS";
                case 44: return "CONTENTALIGNMENT";
                default: return null;
            }
        }
    }
}
