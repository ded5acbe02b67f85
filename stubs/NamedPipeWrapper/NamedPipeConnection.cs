// Stand-in for NamedPipeWrapper (not served): one connected pipe. Messages travel as length-prefixed UTF-8 JSON
// (JavaScriptSerializer) over a byte-mode pipe; a reader thread raises ReceiveMessage, a writer thread sends the queue.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace NamedPipeWrapper
{
    public delegate void ConnectionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection)
        where TRead : class where TWrite : class;

    public delegate void ConnectionMessageEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead message)
        where TRead : class where TWrite : class;

    public delegate void PipeExceptionEventHandler(Exception exception);

    /// <summary>
    /// Messages cross the pipe as JSON from JavaScriptSerializer, where NamedPipeWrapper uses
    /// BinaryFormatter, so only public fields and public properties travel and a message type needs
    /// no Serializable attribute here.
    /// </summary>
    public class NamedPipeConnection<TRead, TWrite> where TRead : class where TWrite : class
    {
        private static int lastId;

        public readonly int Id;
        public string Name { get; }

        public event ConnectionEventHandler<TRead, TWrite> Disconnected;
        public event ConnectionMessageEventHandler<TRead, TWrite> ReceiveMessage;
        internal event PipeExceptionEventHandler Error;

        private readonly PipeStream stream;
        private readonly BlockingCollection<TWrite> writeQueue = new BlockingCollection<TWrite>();
        private int closed;

        internal NamedPipeConnection(string pipeName, PipeStream stream)
        {
            Id = Interlocked.Increment(ref lastId);
            Name = pipeName + "_" + Id;
            this.stream = stream;
        }

        internal void Open()
        {
            new Thread(ReadLoop) { IsBackground = true, Name = Name + " reader" }.Start();
            new Thread(WriteLoop) { IsBackground = true, Name = Name + " writer" }.Start();
        }

        public void PushMessage(TWrite message)
        {
            try
            {
                writeQueue.Add(message);
            }
            catch (InvalidOperationException)
            {
                // closed: the message is dropped, as on a broken pipe
            }
        }

        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) == 1)
                return;
            writeQueue.CompleteAdding();
            try { stream.Dispose(); } catch (Exception) { }
            Disconnected?.Invoke(this);
        }

        private void ReadLoop()
        {
            var length = new byte[4];
            try
            {
                while (ReadExactly(length))
                {
                    var body = new byte[(length[0] << 24) | (length[1] << 16) | (length[2] << 8) | length[3]];
                    if (!ReadExactly(body))
                        break;
                    TRead message;
                    try
                    {
                        message = Json.FromJson<TRead>(Encoding.UTF8.GetString(body));
                        ReceiveMessage?.Invoke(this, message);
                    }
                    catch (Exception e)
                    {
                        Error?.Invoke(e);
                    }
                }
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                if (closed == 0)
                    Error?.Invoke(e);
            }
            Close();
        }

        private bool ReadExactly(byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0)
                    return false;
                done += n;
            }
            return true;
        }

        private void WriteLoop()
        {
            try
            {
                foreach (var message in writeQueue.GetConsumingEnumerable())
                {
                    var body = Encoding.UTF8.GetBytes(Json.ToJson(message));
                    var length = new[] { (byte)(body.Length >> 24), (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length };
                    stream.Write(length, 0, 4);
                    stream.Write(body, 0, body.Length);
                    stream.Flush();
                }
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                if (closed == 0)
                    Error?.Invoke(e);
                Close();
            }
        }
    }

    /// <summary> JSON of the messages: an object arrives as Dictionary&lt;string, object&gt; (arrays as object[]), a typed message is filled member by member. </summary>
    internal static class Json
    {
        private static JavaScriptSerializer Serializer
        {
            get
            {
                var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                serializer.RegisterConverters(new[] { new IPAddressConverter() });
                return serializer;
            }
        }

        /// <summary> An IPAddress travels as its text, as the library's formatter carries it (its ScopeId getter throws for IPv4) </summary>
        private class IPAddressConverter : JavaScriptConverter
        {
            public override IEnumerable<Type> SupportedTypes => new[] { typeof(System.Net.IPAddress) };

            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) =>
                new Dictionary<string, object> { ["Address"] = obj.ToString() };

            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer) =>
                System.Net.IPAddress.Parse((string)dictionary["Address"]);
        }

        internal static string ToJson(object message) => Serializer.Serialize(message);

        /// <summary>
        /// A typed message is rebuilt without running any constructor, and only public fields and
        /// writable public properties found in the JSON are set; private state and read-only
        /// properties keep their default values, unlike a BinaryFormatter round trip, which
        /// restores every serializable field.
        /// </summary>
        internal static T FromJson<T>(string json) where T : class
        {
            var value = Serializer.DeserializeObject(json);
            // A TRead of object, or of a type the parsed value already fits, receives the value as
            // parsed (Dictionary<string, object> and object[]) rather than the sender's type.
            if (value == null || typeof(T).IsInstanceOfType(value))
                return (T)value;

            var dictionary = (Dictionary<string, object>)value;
            var result = FormatterServices.GetUninitializedObject(typeof(T));
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (dictionary.TryGetValue(field.Name, out var item))
                    field.SetValue(result, ConvertTo(item, field.FieldType));
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (property.CanWrite && dictionary.TryGetValue(property.Name, out var item))
                    property.SetValue(result, ConvertTo(item, property.PropertyType));
            return (T)result;
        }

        private static object ConvertTo(object item, Type type)
        {
            if (item == null || type.IsInstanceOfType(item))
                return item;
            if (item is object[] array && typeof(IList).IsAssignableFrom(type) && !type.IsArray)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in array)
                    list.Add(element);
                return list;
            }
            return Serializer.ConvertToType(item, type);
        }
    }
}
