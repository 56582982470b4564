/*
 * Builds a level in code and drives it from text commands. Load resets the engine and creates one
 * object that holds GameManager and PlayerController. It wires the horse, its trigger children,
 * the UI pieces, the task zone, Sounder, the ads and the ally into the controller, then plays one
 * physics step so that every Awake and Start runs before the first command. Do turns a command
 * into joystick input, a controller call or a simulated trigger contact. Contacts are kept in
 * inFront and inBehind, which Stand replaces and Play resends on every step, and Status reads the
 * result into one line, so Load must come before any other call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the example and the tests: builds the level scene in code as Unity would
/// load it, runs frames, and turns typed commands into joystick, button and trigger input.
/// </summary>
public class Scene {
    /// <summary>
    /// Do returns this for an unknown word, a wrong word count or an argument that does not parse.
    /// </summary>
    public const string Usage = "commands: stick X Y | wait S | run | jump | attack | swipe | back | heal | use"
        + " | front NAME TAG [HEALTH] | behind NAME TAG [HEALTH] | leave | zone in|out | xp N | testbreed";

    /// <summary>
    /// Indexed by level, so the 16 entries cover levels 0 to 15, the range Program accepts; the
    /// length also sizes zonePositions below.
    /// </summary>
    static readonly string[] specialNames = { "Hay", "Hay", "RedFlower", "Fox", "Ball", "Plank", "Wolf", "AppleTree",
        "Children", "Field", "Torch", "Deer", "GiantWolf", "Honey", "Treasure", "GiantBear" };
    /// <summary>
    /// Each name becomes a 0.5 second clip, and Sounder.Play picks a clip by matching one of these
    /// names.
    /// </summary>
    static readonly string[] sounds = { "horse_attack", "horse_eat", "drink", "fart", "event", "horse_hit", "horse_jump" };

    public GameManager gm;
    public PlayerController pc;
    /// <summary>
    /// The collider standing in the front or back trigger, or null when none is there; Play resends
    /// it every step and Status reports inFront.
    /// </summary>
    public Collider inFront, inBehind;

    public static Scene Load(int level, int mode) {
        // Clears objects from an earlier Load so that they are not stepped together with this
        // scene.
        Engine.Reset();
        Scene scene = new Scene();
        GameObject manager = new GameObject("GameManager");
        // Everything set on gm and pc below is in place before any Awake or Start, which run only
        // on the step that Load plays at its end.
        GameManager gm = scene.gm = manager.AddComponent<GameManager>();
        PlayerController pc = scene.pc = manager.AddComponent<PlayerController>();
        gm.playerInfo.LevelCurrent = level;
        gm.playerInfo.GameMode = mode;

        // The Player tag is what TaskAuxScript checks when the zone command sends this object's
        // collider.
        GameObject horse = pc.player = new GameObject("Horse") { tag = "Player" };
        horse.AddComponent<Rigidbody>();
        horse.AddComponent<Collider>();
        pc.animator = horse.AddComponent<Animator>();
        pc.move = horse.AddComponent<AudioSource>();
        // The front trigger sits 2 units ahead of the horse and the back trigger 2 units behind;
        // both positions are relative to the horse.
        pc.PTC = Child("Front", horse, new Vector3(0, 1, 2)).AddComponent<PlayerTriggerCollider>();
        pc.trForward = pc.PTC.transform;
        pc.PTCBack = Child("Back", horse, new Vector3(0, 1, -2)).AddComponent<PlayerTriggerCollider>();
        pc.trJump = Child("Jump", horse, new Vector3(0, 2, 3)).transform;
        pc.trCenter = Child("Center", horse, new Vector3(0, 1, 0)).transform;
        pc.playerBottom = Child("Bottom", horse, Vector3.zero);
        pc.stPos = new GameObject("StartPos").transform;
        pc.level13StartPos = new GameObject("Level13StartPos").transform;
        pc.level13StartPos.position = new Vector3(40, 0, -60);

        pc.runSpeed = pc.base_runSpeed = 6;
        pc.Damage = 10;
        pc.jumpSpeed = 2;
        pc.turnSpeed = 1.5f;
        pc.attackSpeed = 4;
        pc.healthMax = pc.energyMax = pc.foodMax = pc.waterMax = 100;

        pc.barHealth = UI<Image>("BarHealth");
        pc.barEnergy = UI<Image>("BarEnergy");
        pc.barFood = UI<Image>("BarFood");
        pc.barWater = UI<Image>("BarWater");
        pc.inHp = UI<Animator>("IndicatorHealth");
        pc.ibEn = UI<Animator>("IndicatorEnergy");
        pc.inFd = UI<Animator>("IndicatorFood");
        pc.inWt = UI<Animator>("IndicatorWater");
        // FadeRed's Awake looks up the Image that UI<Image> put on the same object.
        pc.FadeDeath = UI<Image>("FadeDeath").gameObject;
        pc.FadeDeath.AddComponent<FadeRed>();
        UI<Image>("FadeRed").gameObject.AddComponent<FadeRed>();
        pc.counterLEVEL = UI<Text>("CounterLEVEL");
        pc.btnFood = new GameObject("BtnFood");
        // Status reads the button's caption from this child through GetComponentInChildren<Text>.
        Child("Label", pc.btnFood, Vector3.zero).AddComponent<Text>();
        pc.btnHeal = UI<Button>("BtnHeal");
        pc.btnSwipe = UI<Button>("BtnSwipe");
        pc.btnBeckAttack = UI<Button>("BtnBeckAttack");
        pc.TEXTMISS = UI<Text>("TEXTMISS");
        pc.TEXTMISS2 = UI<Text>("TEXTMISS2");
        pc.TEXTINFO = UI<Text>("TEXTINFO");
        new GameObject("GameMenu");

        pc.task_aux = UI<TaskAuxScript>("TaskZone");
        pc.task_aux.special_names = specialNames;
        // One zone per level at x = 10 * level, so level 3 gives (30, 0, 30);
        // TaskAuxScript.SetMission moves the zone there.
        pc.task_aux.zonePositions = new Vector3[specialNames.Length];
        for (int i = 0; i < specialNames.Length; i++) {
            pc.task_aux.zonePositions[i] = new Vector3(10 * i, 0, 30);
        }
        Sounder sounder = UI<Sounder>("Sounder");
        sounder.source = sounder.gameObject.AddComponent<AudioSource>();
        // With a length of 0.5 seconds, Sounder.IsPlaying stays true for 25 steps of 0.02 seconds
        // after a clip starts.
        sounder.clips = Array.ConvertAll(sounds, name => new AudioClip { name = name, length = 0.5f });
        UI<GMHZ_Show>("Ads");
        pc.poopTile = new GameObject("PoopTile");
        UI<allyScript>("Ally").transform.position = new Vector3(-20, 0, 10);

        // This step runs Awake and Start on every component added above, so the Instance fields
        // are set before the first command.
        scene.Play(Time.fixedDeltaTime);
        return scene;
    }

    /// <summary>
    /// The parent is set while localPosition is still zero, so the offset assigned next is taken
    /// relative to the parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// Each UI element gets its own root object.
    /// </summary>
    static T UI<T>(string name) where T : Component, new() {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Plays the given seconds; what stands in a trigger is reported every physics step.
    /// </summary>
    public void Play(float seconds) {
        // The step count is rounded to even: 1 second gives 50 steps, but 0.01 seconds gives 0.5,
        // which rounds to 0, so nothing is played.
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) {
            // The stay message goes out before each step, so a contact stays seen for as long as
            // it is stored.
            if (inFront != null) pc.PTC.gameObject.SendMessage("OnTriggerStay", inFront);
            if (inBehind != null) pc.PTCBack.gameObject.SendMessage("OnTriggerStay", inBehind);
            Engine.Step(Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Runs one command; returns what it has to say beside the status line, or null.
    /// </summary>
    public string Do(string line) {
        // Empty entries are removed, so repeated spaces are harmless; an empty line leaves no
        // words and falls to the default, which returns Usage.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0, y = 0;
        // The health a bot gets when front or behind has no fourth word.
        int n = 10;
        switch (w.Length == 0 ? "" : w[0]) {
            // If the guard fails, the case is skipped and the default returns Usage.
            case "stick" when w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y):
                gm.JoyPos = new Vector2(x, y);
                break;
            // A negative duration is rejected as a malformed command.
            case "wait" when w.Length == 2 && float.TryParse(w[1], out x) && x >= 0:
                Play(x);
                break;
            case "run": pc.PlayerRun(); break;
            case "jump": pc.PlayerJump(); break;
            case "attack": pc.PlayerAttack(); break;
            case "swipe": pc.SpellSwipe(); break;
            case "back": pc.SpellBeckAttack(); break;
            case "heal": pc.SpellHeal(); break;
            case "testbreed": pc.TestBreed(); break;
            case "use":
                // Returns a message instead of acting; Program still prints the status line
                // afterwards.
                if (!pc.btnFood.activeSelf) return "the interact button is hidden";
                pc.PlayerFood();
                break;
            // && binds tighter than ||, so the case takes either 3 words or 4 words whose last is
            // an integer; "front Wolf Bot 30" gives health 30.
            case "front" when w.Length == 3 || w.Length == 4 && int.TryParse(w[3], out n):
                inFront = Stand(inFront, pc.PTC, w[1], w[2], n);
                Play(Time.fixedDeltaTime);
                break;
            case "behind" when w.Length == 3 || w.Length == 4 && int.TryParse(w[3], out n):
                inBehind = Stand(inBehind, pc.PTCBack, w[1], w[2], n);
                Play(Time.fixedDeltaTime);
                break;
            case "leave":
                // A null name only sends the exit message, so both triggers end up empty.
                inFront = Stand(inFront, pc.PTC, null, null, 0);
                inBehind = Stand(inBehind, pc.PTCBack, null, null, 0);
                Play(Time.fixedDeltaTime);
                break;
            case "zone" when w.Length == 2 && (w[1] == "in" || w[1] == "out"):
                // "in" sends OnTriggerEnter and "out" sends OnTriggerExit, each with the horse's
                // collider, which sets or clears correct_zone.
                pc.task_aux.gameObject.SendMessage(w[1] == "in" ? "OnTriggerEnter" : "OnTriggerExit", pc.player.GetComponent<Collider>());
                Play(Time.fixedDeltaTime);
                break;
            case "xp" when w.Length == 2 && int.TryParse(w[1], out n):
                pc.SetXP(n);
                break;
            default:
                return Usage;
        }
        return null;
    }

    /// <summary>
    /// What stood in the trigger leaves it, and a new object NAME tagged TAG stands there, unless
    /// NAME is null. Contacts are seen on the next physics step, which the command plays.
    /// </summary>
    Collider Stand(Collider before, PlayerTriggerCollider trigger, string name, string tag, int health) {
        // Only the exit message is sent; the earlier object stays in the scene.
        if (before != null) trigger.gameObject.SendMessage("OnTriggerExit", before);
        Collider now = null;
        if (name != null) {
            GameObject go = new GameObject(name) { tag = tag };
            now = go.AddComponent<Collider>();
            // When the name contains several type names, the last one in enum order wins, so
            // "FoxWolf" gives Wolf; with no match the type stays Deer, the default value.
            if (tag == "Bot") {
                Bot bot = go.AddComponent<Bot>();
                bot.Health = health;
                foreach (NPCType type in Enum.GetValues<NPCType>()) {
                    if (name.Contains(type.ToString())) bot.type = type;
                }
            } else if (tag == "water" && !name.Contains("RIVER")) {
                go.AddComponent<water_barrel>();
            } else if (tag == "interactionQuest") {
                // The flame starts hidden, and TurnOnLight.LightTorch shows it.
                GameObject flame = Child("Flame", go, Vector3.zero);
                flame.SetActive(false);
                go.AddComponent<TurnOnLight>().flame = flame;
            }
        }
        return now;
    }

    public string Status() {
        Transform t = pc.player.transform;
        // Yaw in degrees from the forward vector: (0, 0, 1) gives 0 and (1, 0, 0) gives 90.
        Vector3 f = t.forward;
        string front = "nothing";
        if (inFront != null) {
            Bot bot = inFront.GetComponent<Bot>();
            // Once Bot.Update destroys a bot, inFront compares equal to null, so the line shows
            // nothing rather than the dead bot.
            front = inFront.gameObject.name + (bot != null ? " health " + bot.Health : "");
        }
        return $"health {pc.healthCurrent}/{pc.healthMax} energy {pc.energyCurrent}/{pc.energyMax}"
            + $" food {pc.foodCurrent}/{pc.foodMax} water {pc.waterCurrent}/{pc.waterMax}"
            + $" | XP {pc.GetXP()} level {pc.counterLEVEL.text} | allies {gm.playerInfo.allyAmount} children {gm.playerInfo.childAmount}"
            + $" | anim {pc.animstate} {pc.animator.lastTrigger} | pos {t.position} yaw {Math.Atan2(f.x, f.z) * 180 / Math.PI:F0}"
            + $" vel {pc.player.GetComponent<Rigidbody>().velocity}"
            + $" | button {(pc.btnFood.activeSelf ? pc.btnFood.GetComponentInChildren<Text>().text : "hidden")}"
            + $" | front {front} | {pc.TEXTMISS2.text} | {pc.TEXTINFO.text} | {gm.gameState}";
    }
}
