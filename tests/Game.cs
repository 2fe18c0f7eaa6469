// A game started as the player starts it, with its own PlayerPrefs file, its console output
// caught, and the commands of the player's loop.
using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        public readonly string PrefsFile;
        public readonly GamePlayer Player;

        /// <summary>Stores the given record first (PlayerPrefs), then loads the scene.</summary>
        public Game(Action record = null, string prefsFile = null)
        {
            PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
            Engine.Reset();
            record?.Invoke();
            Console.SetOut(output);
            Player = new GamePlayer();
        }

        public Game Run(string commands)
        {
            foreach (string line in commands.Split('\n')) Player.Run(line);
            return this;
        }

        /// <summary>Starts a race and runs until the car is ready.</summary>
        public Game Race()
        {
            Run("click onClickPlay\nframes 15");
            Assert.Equal(5, State);
            return this;
        }

        public string Output { get { return output.ToString(); } }
        public GameManager Manager { get { return GameManager.GetSingleton(); } }
        public int State { get { return Manager.getGameState(); } }
        public InGameStatus InGame { get { return Manager.GetInGameWnd(); } }
        public CarControl_ Car { get { return Manager.GetCarMng().GetCarControl(); } }
        public RoadCar[] RoadCars
        {
            get { return Engine.Live().Select(g => g.GetComponent<RoadCar>()).Where(r => r != null && r.gameObject.active).ToArray(); }
        }

        /// <summary>The live active objects' components of a type, in the order the objects were made.</summary>
        public static T[] All<T>() where T : Component
        {
            return Engine.Live().Where(g => g.active).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
        }

        public static Transform[] Children(string path)
        {
            Transform t = GameObject.Find(path).transform;
            return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
        }

        /// <summary>A file of the game's source folder, src/.</summary>
        public static string Source(string name)
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", name))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "src", name);
        }

        /// <summary>Keeps the racing car from hitting anything, for tests of other rules.</summary>
        public void NoCrash() { Car.GetComponent<BoxCollider>().enabled = false; }

        /// <summary>Puts a road car at a place relative to the racing car.</summary>
        public void Place(RoadCar roadCar, float x, float dz)
        {
            roadCar.transform.position = new Vector3(x, 0, Car.transform.position.z + dz);
        }

        public void Dispose()
        {
            Player.Stop();
            Console.SetOut(console);
            File.Delete(PrefsFile);
            Assert.Equal(0, Engine.Exceptions);
        }
    }
}
