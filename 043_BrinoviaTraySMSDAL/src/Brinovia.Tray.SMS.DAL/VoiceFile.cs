/*
 * Describes one voice file by its long Id, a name and two address strings.
 */
namespace Calbevan.Tray.Sms.DAL
{
    public class VoiceFile
    {
        public long Id { get; set; }

        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
    }
}
