/*
 * Keeps the known features both in memory and in a LiteDB collection named RunedFeatures inside
 * the given file. The constructor makes sure the folder exists, opens the database and reads every
 * stored feature. It calls Init on each one and keeps only those that come up without error.
 * GetFeature returns an existing feature by name, or creates, stores and starts a new one, using
 * Items as the lock.
 */
using LiteDB;
using Calbevan.Common.Exceptions;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using static System.IO.Path;

namespace Calbevan.Tray.Service.Provider.Features.Storage
{
    internal class ListFeatures
    {
        private string DatabasePath;
        ILiteCollection<FeatureProviderItem> CollectionOfFeatures;
        LiteDatabase Db;
        public List<FeatureProviderItem> Items { get; private set; }

        private readonly string TableName = "RunedFeatures";
        private readonly string section = "ListFeatures";

        public ListFeatures(string DatabasePath)
        {
            this.DatabasePath = DatabasePath;
            try
            {
                // Succeeds when the folder already exists; any failure is logged as both the
                // original and the wrapper and then thrown, so the provider fails to build.
                Directory.CreateDirectory(GetDirectoryName(DatabasePath));
            }
            catch (Exception ex)
            {
                var newEx = new ExceptionCantCreateDirectory("Cant Create Directory for load Features Database Path = " + DatabasePath, ex);
                Log.Instance.WriteNew(ex);
                Log.Instance.WriteNew(newEx);
                throw newEx;
            }
            Db = new LiteDatabase(new ConnectionString { Filename = DatabasePath, Connection = ConnectionType.Shared }); // as LiteDbList: each write reaches the file
            CollectionOfFeatures = Db.GetCollection<FeatureProviderItem>(TableName);

            var collection = CollectionOfFeatures.FindAll();

            Items = new List<FeatureProviderItem>();

            //Load Exist Features From Database
            foreach (var item in collection)
            {
                // A stored item that fails Init is logged and left out of Items, but it stays in
                // the database.
                if (item.FeatureEngine == null || item.Status != global::Calbevan.Tray.Defines.Enums.enFeatureStatus.Running)
                {
                    try
                    {
                        item.Init();
                        Items.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                    }
                }
            }
        }

        private FeatureProviderItem AddFeature(string featureName, string assembalyName)
        {
            // GetFeature already holds this lock; C# locks are re-entrant on the same thread, so
            // taking it again does not block.
            lock (Items)
            {
                var newItem = new FeatureProviderItem(featureName, assembalyName);

                try
                {
                    // Keyed by the name-based hash, so storing the same names again replaces the
                    // record instead of adding a new one; if this fails, the item is still
                    // returned but not kept in Items, and the next lookup creates it again.
                    CollectionOfFeatures.Upsert(newItem.GetHashCode(), newItem);

                    // Add to ListOfFeatures
                    Items.Add(newItem);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }

                return newItem;
            }
        }

        public FeatureProviderItem GetFeature(string name)
        {
            lock (Items)
            {
                // Passes a string to Equals(object), so the match ignores case.
                var feature = Items.FirstOrDefault(item => item.Equals(name));
                if (feature != null)
                    return feature;

                try
                {
                    // Run Process and attach to Features;
                    return AddFeature(name, name);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }

            // Reached only when creating the new item threw, for example because its engine could
            // not be loaded.
            return null;

        }
    }
}
