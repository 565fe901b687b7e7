using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on an empty scene, with no preferences or saved files, at time 0.</summary>
    public abstract class EngineTest : IDisposable
    {
        static readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        protected EngineTest()
        {
            Application.persistentDataPath = saveFolder;
            PlayerLoop.Reset();
            if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
            Directory.CreateDirectory(saveFolder);
            PlayerPrefs.DeleteAll();
        }

        public void Dispose() { PlayerLoop.Reset(); }

        protected static string SaveFolder { get { return saveFolder; } }

        /// <summary>Runs the action with the engine's log captured, and gives the log.</summary>
        protected static string Logged(Action action)
        {
            TextWriter was = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(was); }
            return log.ToString();
        }
    }
}
