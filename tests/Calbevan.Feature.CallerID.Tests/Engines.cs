using System;
using System.Collections.Generic;
using Calbevan.Feature.CallerID.Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calbevan.Feature.CallerID.Tests
{
    /// <summary> One engine per driver in this process, created as the feature host creates it (each adapter is a singleton) </summary>
    public static class Engines
    {
        /// <summary>
        /// The engine map is keyed by driver type, so each driver has one engine and one
        /// EngineEvents for the whole test run.
        /// </summary>
        private static readonly string folder = Boxes.Folder;
        private static readonly Dictionary<Type, Tuple<CallerIDEngine, EngineEvents>> engines = new Dictionary<Type, Tuple<CallerIDEngine, EngineEvents>>();

        public static T Get<T>(out EngineEvents events) where T : CallerIDEngine, new()
        {
            // The lock keeps two tests from creating a second engine for the same driver at once.
            lock (engines)
            {
                // Only the first caller creates the engine. Later callers share it and its events,
                // so a test can see events raised for another test.
                if (!engines.ContainsKey(typeof(T)))
                {
                    var engine = new T();
                    engines[typeof(T)] = Tuple.Create((CallerIDEngine)engine, new EngineEvents(engine));
                }
                events = engines[typeof(T)].Item2;
                return (T)engines[typeof(T)].Item1;
            }
        }
    }
}
