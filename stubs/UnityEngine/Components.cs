// Stand-in for Unity's physics, animation, audio and saved-settings parts: they keep what the game
// sets, with no simulation, rendering or sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

    public class Collider : Component {
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
        public bool useGravity;
    }

    public class Animator : Behaviour {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Kept so that a host can show the last trigger.
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    public class AudioClip : Object {
        public float length;
    }

    // Playing prints the clip's name.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        float playingUntil = -1f;

        /// <summary>
        /// Playback ends clip.length seconds after Play whatever the pitch, while Unity's playback
        /// time shrinks at a higher pitch.
        /// </summary>
        public bool isPlaying { get { return Time.time < playingUntil; } }

        public void Play() {
            playingUntil = Time.time + clip.length;
            Console.WriteLine("sound: " + clip.name);
        }
    }

    // Kept in a small file in the working folder, so that a later start reads what was saved.
    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values {
            get {
                if (values == null) {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName)) {
                        foreach (string line in File.ReadAllLines(FileName)) {
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void DeleteAll() {
            Values.Clear();
            File.Delete(FileName);
        }

        public static void Save() {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FileName, lines);
        }
    }

    public class SpaceAttribute : Attribute {
    }

    public class HeaderAttribute : Attribute {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    public class ContextMenu : Attribute {
        public readonly string menuItem;

        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
