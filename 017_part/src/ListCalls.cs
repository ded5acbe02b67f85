/*
 * Stores caller ID calls in a LiteDB file, in one collection per device type, and queries them by
 * device serial number and start date. The constructor registers the BSON mapping for
 * CallerIDCallBase, creates the folder if needed and opens the database before any insert or query
 * can run.
 */
using LiteDB;
using Calbevan.Common.Exceptions;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.CallerID;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.IO;

namespace Calbevan.Feature.CallerID.Define.Storage
{
    public class ListCalls
    {
        public LiteDatabase Db { get; private set; }
        readonly string TableName;
        readonly string DatabasePath;
        public ILiteCollection<CallerIDCallBase> Collection;
        readonly string section = "ListCalls";

        public ListCalls(string DatabasePath, enDeviceType type)
        {
            this.DatabasePath = DatabasePath;
            // The enum member's name is appended, so each device type gets its own collection,
            // named CallerID followed by that name.
            TableName = string.Format("CallerID{0}", type);

            // The registration is made on the global mapper, so it applies to every LiteDB use in
            // the process. Each new instance repeats it.
            BsonMapper.Global.RegisterType<CallerIDCallBase>
                (
                    serialize: (item) => item.ToBson(),
                    deserialize: (bson) => new CallerIDCallBase(bson)
                );
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            }
            catch (System.Exception e)
            {
                Exception exp = new ExceptionCantCreateDirectory("Cant Create Directory for load Features Database Path = " + DatabasePath, e);
                Log.Instance.WriteNew(exp);
                throw exp;
            }
            Db = new LiteDatabase(new ConnectionString { Filename = DatabasePath, Connection = LiteDB.ConnectionType.Shared });
            Collection = Db.GetCollection<CallerIDCallBase>(TableName);
            Collection.FindAll();

        }

        /// <summary>
        /// Keys the document by the item's GetHashCode value. LiteDB returns true for an insert and
        /// false when it replaces an existing document. Errors are logged and also give false.
        /// </summary>
        public bool UpsetCall(CallerIDCallBase item)
        {
            try
            {
                return Collection.Upsert(item.GetHashCode(), item);
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }
            return false;
        }
        /// <summary>
        /// Matches calls with this serial number dated at or after fromDate. Returns null, not an
        /// empty sequence, when the query fails.
        /// </summary>
        public IEnumerable<CallerIDCallBase> Getcalls(string DeviceID, DateTime fromDate)
        {

            try
            {
                return Collection.Find(Query.And(Query.EQ("SerialNumber", DeviceID), Query.GTE("Date", fromDate)));
            }
            catch (Exception e)
            {
                Log.Instance.WriteNew(e);
            }

            return null;
        }
    }
}
