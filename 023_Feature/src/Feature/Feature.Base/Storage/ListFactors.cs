/*
 * Stores scale factor records in a LiteDB file, one collection per scale type. The constructor
 * registers BSON conversions for ScaleFactorBase and FactorItemBase, creates the database folder
 * and opens the file in shared mode. The other methods then filter Collection on ScaleMac,
 * MemoryNumber and Date. Read and delete errors are logged and returned as null, an empty list,
 * false or zero rather than thrown.
 */
using LiteDB;
using Calbevan.Common.Exceptions;
using Calbevan.Feature.Base;
using Calbevan.Loger;
using Calbevan.Tray.Defines.Enums.Scale;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Calbevan.Feature.Scale.Define.Storage
{
    public class ListFactores
    {
        private readonly string TableName;
        private string DatabasePath;
        public ILiteCollection<ScaleFactorBase> Collection;
        public LiteDatabase Db { get; private set; }
        readonly string section = "ListFactors";

        public ListFactores(string DatabasePath, EnScaleType type)
        {
            this.DatabasePath = DatabasePath;

            // The enum value is formatted into the name, so each scale type gets its own
            // collection in the same file.
            TableName = String.Format("Scale{0}", type);
            // These registrations go on the global mapper, so they affect every database in the
            // process that uses it, and they are repeated on each construction.
            BsonMapper.Global.RegisterType
                (factor => factor.ToBson(),
                bson => new ScaleFactorBase(bson));
            BsonMapper.Global.RegisterType
                (item => item.ToBson(),
                bson => new FactorItemBase(bson));
            try
            {
                // A folder that cannot be created is logged and rethrown as
                // ExceptionCantCreateDirectory, so the constructor fails before opening the
                // database.
                Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            }
            catch (Exception ex)
            {
                var ExceptionCantCreateDirectory = new ExceptionCantCreateDirectory("Cant Create Directory for load Features Database Path = " + DatabasePath, ex);
                Log.Instance.WriteNew(ExceptionCantCreateDirectory);
                throw ExceptionCantCreateDirectory;
            }

            // Shared mode opens and closes the file around each operation, so other instances can
            // use the same file.
            Db = new LiteDatabase(new ConnectionString { Filename = DatabasePath, Connection = LiteDB.ConnectionType.Shared });
            Collection = Db.GetCollection<ScaleFactorBase>(TableName);
            Collection.FindAll();

        }

        public bool UpsetFactor(ScaleFactorBase factor)
        {
            try
            {
                // Upsert returns true on insert and false on update, so false alone does not mean
                // an error.
                return Collection.Upsert(factor);
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
                return false;
            }
        }

        public ScaleFactorBase GetFactor(string ScaleMac, string number, string date)
        {
            try
            {
                // When several records match all three fields, the last one enumerated is
                // returned; no match gives null.
                return (Collection.Find(Query.And(Query.EQ("ScaleMac", ScaleMac), Query.EQ("MemoryNumber",
                            number), Query.EQ("Date", date))).LastOrDefault());
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
            }
            return null;
        }

        public List<ScaleFactorBase> GetFactor(string ScaleMac, string number)
        {
            try
            {
                return Collection.Find(Query.And(Query.EQ("ScaleMac", ScaleMac), Query.EQ("MemoryNumber",
                             number))).ToList();
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
            }
            return new List<ScaleFactorBase>();
        }
        public int Clear(string ScaleMac)
        {
            try
            {
                // Zero covers both no match and a logged error.
                return Collection.DeleteMany(Query.EQ("ScaleMac", ScaleMac));
            }
            catch (Exception exp)
            {
                Log.Instance.WriteNew(exp);
            }
            return 0;
        }
        public int Remove(string ScaleMac, int number)
        {
            try
            {
                // The number is compared as text, so 7 matches only a MemoryNumber stored as "7".
                return Collection.DeleteMany(Query.And(Query.EQ("ScaleMac", ScaleMac), Query.EQ("MemoryNumber",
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
