/*
 * Plain holder for a client's address, port, name, data and status.
 */
namespace DrabeRix
{
    public class ClientModel
    {
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Name { get; set; }
        public string Data { get; set; }
        public ClientStatus Status { get; set; }
    }
}
