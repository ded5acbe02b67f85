/*
 * Loads a T from a JSON file when constructed and exposes it as Data. If reading or parsing fails
 * for any reason, Data falls back to a fresh T.
 */
using System;
using System.IO;
using System.Web.Script.Serialization;

namespace Calbevan.Common.Storage
{
    /// <summary>
    /// Serialise data into json
    /// </summary>
    public class ObjectSerialise<T>
        where T : new()
    {
        public T Data { get; set; }
        public ObjectSerialise(string Path)
        {
            var javaScriptSerializer = new JavaScriptSerializer();
            try
            {
                string jsonFile = File.ReadAllText(Path);
                Data = javaScriptSerializer.Deserialize<T>(jsonFile);
            }
            catch (Exception)
            {
                try
                {
                    Data = new T();
                    // An existing but unreadable file is left untouched; a default JSON copy is
                    // written only when the file is missing.
                    if (!File.Exists(Path))
                        File.WriteAllText(Path, javaScriptSerializer.Serialize(Data));
                }
                catch
                {
                    // If the write fails, the error is swallowed and Data stays as the new T.
                    return;
                }
            }
        }
    }
}
