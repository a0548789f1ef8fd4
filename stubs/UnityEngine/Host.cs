// Stand-in for the Unity engine's player loop and scene loading: not Unity's code. Host is the
// host side that the example and the tests drive: scenes, frames, and the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frameCount;
        public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();

        // One frame: Start for new behaviours, every Update, then due coroutines; then time moves on.
        public static void Frame()
        {
            frameCount++;
            var behaviours = GameObject.live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.started && Runs(b)))
            {
                b.Call("Update");
            }
            foreach (var co in routines.ToList())
            {
                if (!co.Done && (!co.owner || !co.owner.gameObject.activeInHierarchy))
                {
                    co.stack.Clear();
                }
                if (!co.Done && co.Ready)
                {
                    co.Step();
                }
            }
            routines.RemoveAll(co => co.Done);
            // Time moves by a fixed 1/60 s each frame here, while Unity's deltaTime follows the
            // real frame time.
            Time.time += Time.deltaTime;
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        // Back to an empty world at time zero, as a fresh start of the player.
        public static void Reset()
        {
            GameObject.live.ToList().ForEach(g => g.kept = false);
            SceneManagement.SceneManager.Unload();
            routines.Clear();
            Time.time = 0f;
            Input.mouseHeld = false;
            Input.EndFrame();
            Application.quitRequested = false;
        }

        // Each visible graphic in draw order, then the animators' triggers and what plays.
        public static string Screen()
        {
            var sb = new StringBuilder(F("time {0:0.00}s\n", Time.time));
            var shown = Transform.roots.ToList().SelectMany(t => t.Walk()).Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).ToList();
            foreach (var g in shown.OfType<Graphic>().Where(g => g.enabled && g.color.a > 0f))
            {
                Rect r = g.rectTransform.rect;
                sb.Append(F("{0} @({1:0.#},{2:0.#}) {3:0.#}x{4:0.#}", g.name, r.x + r.width / 2, r.y + r.height / 2, r.width, r.height));
                string text = g is Text t ? t.text : g is TextMeshProUGUI tmp ? tmp.text : null;
                if (!string.IsNullOrEmpty(text))
                {
                    sb.Append(" \"" + text.Replace("\n", "\\n") + "\"");
                }
                if (g is Image img && img.sprite != null)
                {
                    sb.Append(" sprite " + img.sprite.name);
                }
                if (g.transform.eulerAngles.z != 0f)
                {
                    sb.Append(F(" turned {0:0}deg", g.transform.eulerAngles.z));
                }
                sb.Append('\n');
            }
            foreach (var a in shown.OfType<Animator>().Where(a => a.lastTrigger != null || !a.enabled))
            {
                sb.Append(a.name + " animation: " + (a.lastTrigger ?? "idle") + (a.enabled ? "\n" : ", paused\n"));
            }
            foreach (var s in shown.OfType<AudioSource>())
            {
                if (AudioSource.Sounding(s.clip, s.playedAt, s.loop))
                {
                    sb.Append(F("playing {0} on {1}, volume {2:0.##}, pitch {3:0.##}{4}\n", s.clip.name, s.name, s.volume, s.pitch, s.loop ? ", looped" : ""));
                }
                if (AudioSource.Sounding(s.oneShot, s.oneShotAt, false))
                {
                    sb.Append(F("sound {0} on {1}, volume {2:0.##}\n", s.oneShot.name, s.name, s.oneShotVolume));
                }
            }
            foreach (var v in shown.OfType<VideoPlayer>().Where(v => v.playing && v.clip != null))
            {
                sb.Append("movie " + v.clip.name + "\n");
            }
            return sb.ToString();
        }

        static string F(string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.
        public static void LoadScene(string sceneName)
        {
            if (!Host.scenes.TryGetValue(sceneName, out var build))
            {
                // A missing scene is reported on standard error here; Unity logs the error to its
                // own console.
                System.Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Teardown and build happen during this call, while Unity carries out the load on the
            // next frame.
            Unload();
            build();
        }

        internal static void Unload() =>
            Transform.roots.Where(t => !t.gameObject.kept).ToList().ForEach(t => Object.Destroy(t.gameObject));
    }
}
