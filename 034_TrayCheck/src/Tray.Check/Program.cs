/*
 * Runs three steps in a fixed order: ActiveX registration, registry keys, then services. It then
 * waits for input.
 */
namespace Calbevan.Tray.Check
{
    class Program
    {
        static void Main(string[] args)
        {
            Register.ActiveXs.Run();
            Register.Register.Run();
            Register.Services.Run();            
            System.Console.WriteLine("[END]=======================================================================");
            // Waits for Enter so the console window stays open and the printed results can be
            // read.
            System.Console.ReadLine();
        }
    }
}
