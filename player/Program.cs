// The start: stands in for the Unity player. It builds the game's scene (Scene.cs), runs its
// frames through the stand-in engine of stubs/, relays the typed commands as input, and prints
// what the screen would show. One command a line on standard input:
//   frames N | click HANDLER [BUTTON] | touch on|off | tilt Y | key Escape|Home
//   message OBJECT METHOD [ARG] | show | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Keeps the running scene between commands. The handler field is the object that takes button
    /// messages, and once Stopped is true, Run, Frames and Stop do nothing more.
    /// </summary>
    public class GamePlayer
    {
        readonly GameObject handler;
        public bool Stopped { get; private set; }

        /// <summary>Loads the scene and runs its first frame, which shows the main menu.</summary>
        public GamePlayer()
        {
            // The scene is built only after Engine.Reset and is started only by Engine.Play. One
            // frame then runs, so the first typed command already meets a live scene.
            Engine.Reset();
            handler = GameScene.Build();
            Engine.Play();
            Frames(1);
        }

        public static void Main()
        {
            GamePlayer player = new GamePlayer();
            string line;
            // Reading ends at the end of input or once a command or a frame has stopped the
            // player. The closing Stop then returns at once if it has already run.
            while (!player.Stopped && (line = Console.ReadLine()) != null)
                player.Run(line);
            player.Stop();
        }

        public void Run(string line)
        {
            // Words are split on spaces and tabs with empty entries dropped, so "frames   5" gives
            // two words. Blank lines, lines starting with # and every line after a stop are
            // ignored.
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#") || Stopped) return;
            switch (w[0])
            {
                case "frames": Frames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
                case "click": Click(w[1], w.Length > 2 ? w[2] : null); break;
                // Any word other than on sets the touch count to zero.
                case "touch": Input.touchCount = w[1] == "on" ? 1 : 0; break;
                case "tilt":
                    // Only Y is set, and it is parsed with the invariant culture so 0.5 reads the
                    // same under any locale. The event count of one marks that a reading is there.
                    Input.acceleration = new Vector3(0, float.Parse(w[1], CultureInfo.InvariantCulture), 0);
                    Input.accelerationEventCount = 1;
                    break;
                case "key":
                    // The key name must match a KeyCode member exactly, because this Enum.Parse
                    // call is case-sensitive. One frame then runs so an Update sees the press.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    Frames(1);
                    break;
                case "message":
                    GameObject target = GameObject.Find(w[1]);
                    if (target == null) Console.WriteLine("no active object named " + w[1]);
                    else target.SendMessage(w[2], w.Length > 3 ? w[3] : "");
                    break;
                case "show": Show(); break;
                case "quit": Stop(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }

        void Frames(int count)
        {
            for (int i = 0; i < count && !Stopped; i++)
            {
                Engine.Frame();
                // Quitting is checked after every frame, so "frames 100" stops at the frame where
                // the game asked to quit and runs no further frames.
                if (Engine.QuitRequested) Stop();
            }
        }

        /// <summary>As an NGUI button does: sends the handler's name to the MenuItemHandler with the button.</summary>
        void Click(string handlerName, string buttonName)
        {
            // Without a button name the handler gets null. A name that finds no active object
            // prints an error and sends nothing.
            GameObject button = buttonName == null ? null : GameObject.Find(buttonName);
            if (buttonName != null && button == null) Console.WriteLine("no active object named " + buttonName);
            else handler.SendMessage(handlerName, button);
        }

        /// <summary>Quits as the application does: the scene is torn down.</summary>
        public void Stop()
        {
            // A second call returns here, so the shutdown and the quit line happen only once, even
            // when quit is followed by the end of input.
            if (Stopped) return;
            Stopped = true;
            Engine.Shutdown();
            Console.WriteLine("quit");
        }

        void Show()
        {
            GameManager manager = GameManager.GetSingleton();
            Console.WriteLine("state " + manager.getGameState());
            // Only active roots are printed, and below them only active children, so views that
            // are switched off do not appear.
            foreach (GameObject root in Engine.Roots().Where(g => g.active).ToArray())
                Show(root.transform, "");
            Console.WriteLine("gold " + RecordData.GoldCount(null) + " best " + RecordData.BestScorePoint(null));
        }

        static void Show(Transform t, string indent)
        {
            GameObject g = t.gameObject;
            // Each line is the indented name, the world position, then one piece per described
            // component. Children go two spaces deeper.
            string line = indent + g.name + " " + t.position;
            foreach (Component c in g.GetComponents(typeof(Component)))
                line += Describe(c);
            Console.WriteLine(line);
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.active) Show(t.GetChild(i), indent + "  ");
        }

        static string Describe(Component c)
        {
            // The off marker applies only to a Behaviour that is disabled, and only the cases that
            // append it show it.
            string off = c is Behaviour b && !b.enabled ? " off" : "";
            // Cases are tried in order and the first match wins. A component that matches none, or
            // fails its when test, adds nothing to the line.
            switch (c)
            {
                case UILabel label: return " | label \"" + label.text + "\"" + off;
                case UISprite sprite: return " | sprite " + sprite.spriteName + off;
                case UIPanel panel: return " | panel clip " + panel.clipRange + off;
                case GUIText text: return " | text \"" + text.text + "\"";
                case CarControl_ car when car.enabled: return " | speed " + car.GetVelocity().z.ToString("F1");
                case RoadCar road: return " | road car speed " + road.getSpeed().ToString("F1") + " lane " + road.getTrafficLane();
                case AudioSource audio when audio.isPlaying: return " | playing " + audio.clip.name;
                case ParticleEmitter emitter: return " | particles " + emitter.particles.Length + (emitter.emit ? " emitting" : "") + off;
                case Animation anim when anim.isPlaying: return " | animation playing";
                case MeshFilter filter when filter.sharedMesh != null && filter.sharedMesh.triangles.Length > 0:
                    // Each quad is two triangles of three indices, so 12 indices print "2 quads".
                    return " | mesh " + filter.sharedMesh.triangles.Length / 6 + " quads";
                // A material whose _Color alpha is zero prints no color.
                case Renderer r when r.sharedMaterial != null && r.sharedMaterial.GetColor("_Color").a > 0:
                    return " | color " + r.sharedMaterial.GetColor("_Color");
                default: return "";
            }
        }
    }
}
