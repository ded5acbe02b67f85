using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;

namespace Calbevan.Feature.CallerID.Tests
{
    /// <summary> The simulated caller-ID boxes: the device files the vendor stand-ins read, in a folder of this test run </summary>
    public static class Boxes
    {
        /// <summary>
        /// The folder is static, so every test in one run shares the same device files.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "CalbevanCallerIDTests", Guid.NewGuid().ToString("N"));

        static Boxes()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("CALBEVAN_CALLERID_DEVICES", Folder);
        }

        public static void Write(string device, params string[] messages)
        {
            // This appends, so later messages follow the ones already in the file. Each message
            // ends in "\n".
            File.AppendAllText(Path.Combine(Folder, device), string.Concat(messages.Select(m => m + "\n")));
        }

        public static void Replace(string device, params string[] messages)
        {
            // Unlike Write, this overwrites the device file, so only these messages remain.
            File.WriteAllText(Path.Combine(Folder, device), string.Concat(messages.Select(m => m + "\n")));
        }
    }

    /// <summary> The owner the router hands each engine method: a requester with the device's arguments </summary>
    public class Owner : DeviceBaseInfo
    {
        public Owner(params object[] arguments)
        {
            // The arguments become the device's unique parameters, in the order given.
            UniqueDeviceParameters = arguments.ToList();
        }
    }

    /// <summary> Records an engine's OnEvent: event name, the item it carries, the keys it is sent under </summary>
    public class EngineEvents
    {
        private readonly List<Tuple<string, object, List<object>>> events = new List<Tuple<string, object, List<object>>>();

        public EngineEvents(IFeatureBase engine)
        {
            engine.OnEvent += (sender, e) =>
            {
                // The casts require the argument to be a MessageParameterItem<MessageArgument>
                // holding a MessageArgumentEvent. Any other shape throws inside the engine's
                // handler.
                var argument = (MessageArgumentEvent)((MessageParameterItem<MessageArgument>)e.Argument).Item;
                // Item is read by reflection because the event type is generic over the item's
                // type.
                var item = argument.GetType().GetProperty("Item").GetValue(argument);
                lock (events)
                {
                    events.Add(Tuple.Create(argument.Name, item, e.UniqueItems));
                    // This wakes any WaitFor so it checks the new event.
                    Monitor.PulseAll(events);
                }
            };
        }

        /// <summary> Waits for an event of that name whose item matches, sent under keys that start with the first key </summary>
        public T WaitFor<T>(string name, Func<T, bool> match, int timeoutMs = 30000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (events)
                while (true)
                {
                    // The oldest matching event is taken and then removed. Waiting twice for the
                    // same event therefore needs it to have been raised twice.
                    var found = events.FirstOrDefault(e => e.Item1 == name && e.Item2 is T && match((T)e.Item2));
                    if (found != null)
                    {
                        events.Remove(found);
                        return (T)found.Item2;
                    }
                    var left = until - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                        throw new TimeoutException("No " + name + " event; seen: " + string.Join(", ", events.Select(e => e.Item1 + " " + e.Item2)));
                    // Monitor.Wait gives up the lock while it waits. Each new event wakes it
                    // early, and it checks the list again.
                    Monitor.Wait(events, left);
                }
        }
    }
}
