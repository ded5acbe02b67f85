/*
 * Minimal LiteDB record: an integer document id marked with BsonId plus a message string.
 */
namespace Calbevan.Feature.Base.Storage
{
    using LiteDB;

    public class DbMessageStringItem
    {
        [BsonId]
        public int ID { get; set; }

        public string Message { get; set; }
    }
}
