/*
 * Wraps one named collection in a LiteDB file. The constructor creates the file's folder first,
 * then opens the database in shared mode. Failed upserts are logged and rethrown, while failed
 * lookups by ID are logged and return the default value.
 */
using System;
using FarsiLibrary.Utils;
using LiteDB;
using Calbevan.Loger;
using Calbevan.Common.Exceptions;
using System.IO;

namespace Calbevan.Common.Storage
{
    public class LiteDbList<T>

    {
        private readonly string TableName;
        private string DatabasePath;
        public ILiteCollection<T> Collection;
        private readonly string section = "LiteDbList";
        public LiteDatabase Db {
            get;
            private set;
                
            
            }
        public LiteDbList(string DatabasePath,string tableName=null)
        {
            
            this.DatabasePath = DatabasePath;
            // With no tableName and T named Foo, the name becomes SettingFoo; a tableName of "a.b"
            // gives Settingab.
            TableName = "Setting" + (tableName ?? typeof(T).Name).Replace(".","");
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            }
            catch (Exception ex)
            {
                // The original error and the wrapper are both logged before the wrapper is thrown.
                var exception =new ExceptionCantCreateDirectory("Cant Create Directory for load Features Database Path = " + DatabasePath,ex);
                Log.Instance.WriteNew(ex);
                Log.Instance.WriteNew(exception);
                throw exception;
            }
            // The shared connection mode lets other LiteDatabase instances open the same file.
            Db = new LiteDatabase(new ConnectionString { Filename = DatabasePath, Connection = ConnectionType.Shared }); 
            Collection = Db.GetCollection<T>(TableName);
        }
       
        public bool UpsetItem(T item)
        {
            try
            {
                return Collection.Upsert(item);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw ex;
            }
        }

        public  virtual T GetItem(int ID)
        {
            try
            {
                return Collection.FindById(ID);
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            } 

            // Reached only after a logged failure, so callers cannot tell a failed lookup from an
            // ID with no record.
            return default(T);
        }
    }
}
