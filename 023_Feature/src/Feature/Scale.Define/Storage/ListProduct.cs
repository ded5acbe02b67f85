/*
 * Stores scale products in a LiteDB file, one collection per scale type, with the same setup as
 * the factor store. BSON conversions for ScaleProductBase and ScaleHotKey are registered, the
 * folder is created, and the file is opened in shared mode. Products are looked up and deleted by
 * ScaleID and MemoryNumber. Errors are logged and returned as null, false or zero.
 */
using LiteDB;
using Calbevan.Common.Exceptions;
using Calbevan.Feature.Base;
using Calbevan.Loger;
using Calbevan.Tray.Defines.Enums.Scale;
using System;
using System.IO;
using System.Linq;

namespace Calbevan.Feature.Scale.Define.Storage
{
    public class ListProducts
    {
        private readonly string TableName;
        private readonly string DatabasePath;
        public ILiteCollection<ScaleProductBase> Collection;
        public LiteDatabase Db { get; private set; }
        readonly string section = "ListProducts";

        public ListProducts(string DatabasePath, EnScaleType type)
        {
            this.DatabasePath = DatabasePath;
            TableName = String.Format("Scale{0}", type);

            BsonMapper.Global.RegisterType
                (item => item.ToBson(),
                bson => new ScaleProductBase(bson));

            BsonMapper.Global.RegisterType
                 (item => item.ToBson(),
                 bson => new ScaleHotKey(bson));

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            }
            catch (Exception ex)
            {
                var ExceptionCantCreateDirectory = new ExceptionCantCreateDirectory("Cant Create Directory for load Features Database Path = " + DatabasePath, ex);
                // Both the underlying error and its wrapper are logged before the wrapper is
                // thrown from the constructor.
                Log.Instance.WriteNew(ex);
                Log.Instance.WriteNew(ExceptionCantCreateDirectory);
                throw ExceptionCantCreateDirectory;
            }

            Db = new LiteDatabase(new ConnectionString { Filename = DatabasePath, Connection = LiteDB.ConnectionType.Shared });
            Collection = Db.GetCollection<ScaleProductBase>(TableName);
            Collection.FindAll();
        }

        public bool UpsetProduct(ScaleProductBase item)
        {
            try
            {
                // The document id is the item's hash code, so an item whose hash code matches a
                // stored document replaces it; true means inserted, false means updated.
                return Collection.Upsert(item.GetHashCode(), item);
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
                return false;
            }
        }
        public ScaleProductBase GetProduct(string ScaleID, string number)
        {
            try
            {
                // Several matches give the last one enumerated; none gives null.
                return (Collection.Find(Query.And(Query.EQ("ScaleID", ScaleID), Query.EQ("MemoryNumber",
                            number))).LastOrDefault());
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
            }
            return null;
        }

        public int Clear(string ScaleID)
        {
            try
            {
                // Zero is returned both when nothing matched and after a logged error.
                return Collection.DeleteMany(Query.EQ("ScaleID", ScaleID));
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
            }
            return 0;
        }
        public int Remove(string ScaleID, int number)
        {
            try
            {
                // The number is turned into text, so it must match MemoryNumber as stored; for
                // example, 12 matches "12".
                return Collection.DeleteMany(Query.And(Query.EQ("ScaleID", ScaleID), Query.EQ("MemoryNumber",
                             number.ToString())));
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
            }
            return 0;
        }

    }
}
