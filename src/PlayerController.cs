/*
 * Drives a player-controlled animal. FixedUpdate moves and turns the body from the joystick in
 * gm.JoyPos. Update drains and caps survival stats, fills the bars, handles death and level-ups,
 * turns animstate into Animator triggers, labels the action button and checks each level's goal.
 * The public action methods (attacks, heal, run, jump, eat/drink/collect) spend energy and water,
 * start timers such as attackf, eatf and jumpf, and write animstate for AnimUpdate to read.
 * Targets come from two PlayerTriggerCollider components, PTC in front and PTCBack behind. Start
 * relies on gm and the loaded player data that Awake sets up first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static PlayerController Instance;

    /// <summary>
    /// Keeps Update from starting the death coroutine more than once per death; death() clears it
    /// after the respawn.
    /// </summary>
    bool oneDeath = false;

    /// <summary>
    /// The body that is moved, rotated and given Rigidbody velocity. MovePlayer takes its direction
    /// from this component's own transform but translates this object.
    /// </summary>
    public GameObject player;

    [Space]
    public float runSpeed;
    [Header("Motion")]
    public float base_runSpeed = 6;
    /// <summary>
    /// Speed multiplier: PlayerRun sets it to 2 for speedTimer seconds, and Update puts it back to
    /// 1 once the timer has run out.
    /// </summary>
    public float speedFocus;

    /// <summary>
    /// Degrees per physics step at full sideways stick, doubled in RotatePlayer.
    /// </summary>
    public float turnSpeed;
    /// <summary>
    /// Speed given to the body along its forward axis when an attack starts, negated for the back
    /// attack.
    /// </summary>
    public float attackSpeed;

    /// <summary>
    /// UpdateStats restores its scale every frame and flattens its z to 0.01 once a second, so it
    /// is thin for a single frame.
    /// </summary>
    public Transform trForward;
    public Transform trCenter;

    /// <summary>
    /// Damage per plain attack; swipe and back attack deal twice this.
    /// </summary>
    public int Damage;
    /// <summary>
    /// Set by PlayerJump and cleared when jumpf runs out in AnimUpdate. While it is set, the eat
    /// and attack timers and the animation triggers are paused.
    /// </summary>
    public bool isJump;
    public float jumptimer;
    /// <summary>
    /// While true, AnimUpdate stops counting down eatf and attackf.
    /// </summary>
    public bool inair;
    /// <summary>
    /// The jump velocity is the offset from the body to this transform, times jumpSpeed, so this
    /// offset sets both the direction and the strength of the jump.
    /// </summary>
    public Transform trJump;
    public float jumpSpeed;
    /// <summary>
    /// Seconds left of the PlayerRun boost; while above zero, running uses the Galloping trigger
    /// instead of Run.
    /// </summary>
    public float speedTimer;

    [Space]
    [Header("Stats")]
    public int healthMax;           //Max health
    public int healthCurrent;       //Current health

    public int energyMax;     //Max energy
    public int energyCurrent; //Current energy

    public int foodMax; 
    public int foodCurrent;

    public int waterMax;
    public int waterCurrent;

    [Space]
    [Header("UI")]
    public Image barHealth;       //Healthbar
    public Image barEnergy;       //Energybar
    public Image barFood;
    public Image barWater;
    /// <summary>
    /// Each indicator gets a LOW bool: food and water when they are below 2, and health when it
    /// drops while at or under 25%.
    /// </summary>
    public Animator inHp;        //Health indicator
    public Animator ibEn;         //Energy indicator
    public Animator inFd;
    public Animator inWt;        //Water indicator
    /// <summary>
    /// Needs both an Image, which is shown and hidden around death, and a FadeRed component, which
    /// the death coroutine starts.
    /// </summary>
    public GameObject FadeDeath; // Death color
    /// <summary>
    /// Shows PLEVEL; UpdateStats refreshes it on every playing frame.
    /// </summary>
    public Text counterLEVEL;
    /// <summary>
    /// AnimalEvents shows, hides and relabels this button through its child Text, depending on what
    /// the front trigger touches.
    /// </summary>
    public GameObject btnFood;     //Food button
    public Button btnHeal;     //Heal player button
    public Button btnSwipe;     //Swipe attack button
    public Button btnBeckAttack;     //Back attack button

    [Space]
    [Header("General")]
    public GameObject[] animals;

    /// <summary>
    /// Used both for the first placement in Awake and for the respawn after death.
    /// </summary>
    public Transform stPos; // Default position (Spawnpoint)
    /// <summary>
    /// Replaces stPos as the starting spot when LevelCurrent is 13; the death respawn still uses
    /// stPos.
    /// </summary>
    public Transform level13StartPos;
    /// <summary>
    /// Front trigger: eating, drinking, collecting and forward attacks read its coltag and colobj.
    /// </summary>
    public PlayerTriggerCollider PTC; //Trigger collider
    /// <summary>
    /// Rear trigger, read only by SpellBeckAttack.
    /// </summary>
    public PlayerTriggerCollider PTCBack;

    [Space]
    [Header("Quest")]
    private int currentQuestItem;
    /// <summary>
    /// IncrementKilledBots raises the kill counters, and PlayerFood raises currentEat and
    /// currentQuestItem. This class never resets them.
    /// </summary>
    public int currentWofs;
    public int currentEat;
    public int currentLevel;
    public int currentHair, currentBear, currentColor, currentHorse, currentChild, currentFox, currentDeer;

    /// <summary>
    /// Provides correct_zone and special_names, indexed by LevelCurrent; together they decide
    /// whether a touched object counts toward the mission.
    /// </summary>
    public TaskAuxScript task_aux;
    public MissionBox missions;
    /// <summary>
    /// Briefing, short goal line and progress line: Start fills the first two and
    /// UpdateMissionCheck the third.
    /// </summary>
    public Text TEXTMISS, TEXTMISS2, TEXTINFO;

    // Drop
    public GameObject poopTile, playerBottom;

    [Space]
    [Header("Anim")]
    public Animator animator;
    /// <summary>
    /// Written by the action and movement methods and read each frame by AnimUpdate, which also
    /// uses it to decide whether footsteps play.
    /// </summary>
    public int animstate;  // 0 - Idle; 1 - Run; 2 - WalkRun; 3 - Eat; 4 - attack; 5 - backwalk; 6 - attack back; 7 - Jump; 8 - Run; 10 - Drink; 11 - Hurt; 12 - Death
    /// <summary>
    /// Footstep loop: AnimUpdate turns it on only in moving states, and MovePlayer sets its pitch.
    /// </summary>
    public AudioSource move;

    // Health monitoring
    private int hpCheck = 0;
    /// <summary>
    /// Displacement for one physics step, built in MovePlayer and reset to zero at the start of
    /// each step.
    /// </summary>
    private Vector3 vel;

    /// <summary>
    /// Passes a clip name to the Sounder singleton; the other methods use it for one-shot effects.
    /// </summary>
    public void SoundPlay(string s) {
        Sounder.Instance.Play(s);
    }

    /// <summary>
    /// XP and PLEVEL are kept in gm.playerInfo, not in this class; these accessors read and write
    /// it directly.
    /// </summary>
    public int GetXP() {
        return gm.playerInfo.XP;
    }

    public void SetXP(int x) {
        gm.playerInfo.XP = x;
    }

    public int GetPLEVEL() {
        return gm.playerInfo.PLEVEL;
    }

    public void SetPLEVEL(int x) {
        gm.playerInfo.PLEVEL = x;
    }

    /// <summary>
    /// Sets animstate to 8 even if the cost cannot be paid. With at least 10 energy and 5 water it
    /// spends them and doubles speed for 5 seconds. Example: energy 12 and water 5 leave 2 and 0.
    /// </summary>
    public void PlayerRun() {
        animstate = 8;

        if (energyCurrent >= 10 && waterCurrent >= 5)
        {
            energyCurrent -= 10;
            waterCurrent -= 5;
            speedFocus = 2f;
            speedTimer = 5f;
        }
    }

    /// <summary>
    /// Costs 80 energy and 30 water, both checked first, and restores half of healthMax, capped at
    /// 100. Example: healthMax 100 and health 70 give 120, then 100.
    /// </summary>
    public void SpellHeal() {
        if (energyCurrent >= 80 && waterCurrent >= 30) {
            healthCurrent = (healthCurrent + (healthMax / 2));
            energyCurrent = energyCurrent - 80;
            waterCurrent = waterCurrent - 30;
            if (energyCurrent < 0) {
                energyCurrent = 0;
            }
            if (healthCurrent > 100) {
                healthCurrent = 100;
            }
        }
    }

    /// <summary>
    /// Works only while no eat or forward attack is running. It costs 25 energy and 15 water and
    /// hits the Bot behind at once for twice Damage, because attackfBack has just been set to
    /// attacktimer (0.8, above the 0.2 check). It then pushes the body backward.
    /// </summary>
    public void SpellBeckAttack() {
        if (eatf == 0f && attackf == 0f) {
            if (energyCurrent >= 25 && waterCurrent >= 15) {
                energyCurrent = energyCurrent - 25;
                waterCurrent = waterCurrent - 15;
                if (energyCurrent < 0) {
                    energyCurrent = 0;
                }
                attackfBack = attacktimer;

                // Attack
                if (attackfBack > 0.2f && PTCBack.coltag == "Bot" && PTCBack.colobj != null) {
                    // The touched object must carry a Bot component; its Health is reduced
                    // directly.
                    PTCBack.colobj.GetComponent<Bot>().Health -= Damage * 2;
                }
                animstate = 6;
                player.GetComponent<Rigidbody>().velocity = player.transform.forward * -attackSpeed;
            }
        }
    }

    /// <summary>
    /// Same gate as the back attack but aimed forward, at 45 energy and 40 water. Setting attackf
    /// blocks further actions and movement for about 0.8 seconds.
    /// </summary>
    public void SpellSwipe() {
        if (energyCurrent >= 45 && waterCurrent >= 40 && eatf == 0f && attackf == 0f) {
            waterCurrent = waterCurrent - 40;
            energyCurrent = energyCurrent - 45;
            if (energyCurrent < 0) {
                energyCurrent = 0;
            }
            attackf = attacktimer;

            // Attack
            if (attackf > 0.2f && PTC.coltag == "Bot" && PTC.colobj != null) {
                PTC.colobj.GetComponent<Bot>().Health -= Damage * 2;
            }
            animstate = 4;
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }

    /// <summary>
    /// Turns JoyPos.x * turnSpeed * 2 degrees per physics step; for example, turnSpeed 3 and x 0.5
    /// give 3 degrees. It sets animstate only with no action running and forward stick under 0.1:
    /// idle below 0.6 sideways, walk-back at 0.6 or more.
    /// </summary>
    public void RotatePlayer() {
        if (eatf == 0f && attackf == 0f && Mathf.Abs(gm.JoyPos.y) < 0.1f) {
            if (Mathf.Abs(gm.JoyPos.x) < 0.6f) {
                animstate = 0;
            } else {
                animstate = 5;
            }
        }
        player.transform.Rotate(new Vector3(0, gm.JoyPos.x * this.turnSpeed * 2f, 0));
    }

    /// <summary>
    /// Three speed bands by stick y: above 0.8 runs at 1.5 x runSpeed, between 0 and 0.8 at
    /// runSpeed / 1.5, and backward at a third of runSpeed scaled by the negative y. Example:
    /// runSpeed 10, speedFocus 1, y 1 and fixedDeltaTime 0.02 move 0.3 units per step. A y of
    /// exactly 0.8 walks.
    /// </summary>
    public void MovePlayer() {
        // No movement while eatf or attackf is counting down.
        if (eatf == 0f && attackf == 0f)
        {
            vel = Vector3.zero;
            // Gravity is switched back on at every step in which the player can move.
            player.GetComponent<Rigidbody>().useGravity = true;

            if (gm.JoyPos.y > 0.8f)
            {
                animstate = 1;
                vel += transform.forward * this.runSpeed * 3f / 2f * Time.fixedDeltaTime * gm.JoyPos.y * this.speedFocus;
            }
            else if (gm.JoyPos.y <= 0.8f && gm.JoyPos.y > 0)
            {
                animstate = 2;
                vel += transform.forward * this.runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * this.speedFocus /1.5f;
            }
            else if (gm.JoyPos.y < 0)
            {
                animstate = 5;
                // JoyPos.y is negative here, so the step points backward. Example: y -1, runSpeed
                // 9, speedFocus 1 and step 0.02 give -0.06 units.
                vel += transform.forward * this.runSpeed * Time.fixedDeltaTime * gm.JoyPos.y/3 * this.speedFocus;
            }
            player.transform.Translate(vel);
            // Example: runSpeed 9, speedFocus 2 and base 6 give 3, which is clamped to 1.2.
            move.pitch = Mathf.Clamp(runSpeed * speedFocus / base_runSpeed, 0.5f, 1.2f);
        }
    }

    /// <summary>
    /// Costs 5 energy without a prior check and floors at 0, so it still works when exhausted. The
    /// sound plays for a Bot tag even when colobj has already become null; damage needs the object.
    /// </summary>
    public void PlayerAttack() {
        if (eatf == 0f && attackf == 0f) {
            energyCurrent -= 5;
            if (energyCurrent < 0) {
                energyCurrent = 0;
            }
            attackf = attacktimer;

            // Attack
            if (attackf > 0.2f && PTC.coltag == "Bot") {
                if (PTC.colobj != null) {
                    PTC.colobj.GetComponent<Bot>().Health -= Damage;
                }
                SoundPlay("horse_attack");
            }
            animstate = 4;
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }

    /// <summary>
    /// Always starts the eat animation and the eatf lock, even with nothing in range, then acts on
    /// the front trigger's tag. Food and Bot targets give +10 food, +8 health and +3 energy.
    /// </summary>
    public void PlayerFood()
    {
        animstate = 3;
        // eattimer is 1 and AnimUpdate drains eatf 16 times faster than real time, so movement
        // pauses for about 1/16 second.
        eatf = eattimer;
        if ((PTC.coltag == "Bot") || (PTC.coltag == "food")) {
            // special_names is indexed by LevelCurrent, so it needs an entry for every level this
            // can run on.
            if (task_aux.correct_zone && PTC.colobj.name.Contains(task_aux.special_names[gm.playerInfo.LevelCurrent])) {
                currentEat += 1;
            }
            foodCurrent += 10;
            healthCurrent += 8;
            energyCurrent += 3;
            if (!PTC.colobj.name.Contains("WheatField")) {
                gm.playerInfo.XP = gm.playerInfo.XP + 20;
                // Objects named WheatField stay in the scene and give no XP; anything else is
                // destroyed for 20 XP.
                Destroy(PTC.colobj);
            }
            SoundPlay("horse_eat");
        } else if (PTC.coltag == "water") {
            if (waterCurrent < 100) {
                // Objects named RIVER can be drunk from repeatedly. Any other water target must
                // have a water_barrel, whose Use is called; then eatf and the trigger slot are
                // cleared so the action ends at once, and OnTriggerStay fills the slot again while
                // contact lasts.
                if (PTC.colobj.name.Contains("RIVER")) {
                    waterCurrent = Mathf.Clamp(waterCurrent + 20, 0, waterMax);
                    healthCurrent += 3;
                    energyCurrent += 5;
                    SoundPlay("drink");
                } else {
                    PTC.colobj.GetComponent<water_barrel>().Use();
                    waterCurrent = Mathf.Clamp(waterCurrent + 20, 0, waterMax);
                    healthCurrent += 3;
                    energyCurrent += 5;
                    SoundPlay("drink");
                    eatf = 0f;
                    PTC.colobj = null;
                    PTC.coltag = null;
                }
            } else {
                // Already at 100 water or more: the action is cancelled and the slot cleared.
                eatf = 0f;
                PTC.colobj = null;
                PTC.coltag = null;
            }
        } else if (PTC.coltag == "collectQuest") {
            // Quest pickups count only inside the mission zone and with a matching name; only then
            // are they destroyed for 20 XP.
            if (task_aux.correct_zone && PTC.colobj.name.Contains(task_aux.special_names[gm.playerInfo.LevelCurrent])) {
                currentQuestItem += 1;
                gm.playerInfo.XP = gm.playerInfo.XP + 20;
                SoundPlay("horse_eat");
                Destroy(PTC.colobj);
                PTC.colobj = null;
                PTC.coltag = null;
            }
        } else if (PTC.coltag == "interactionQuest") {
            // This level 9 check is a separate if, so level 9 also reaches the final else below.
            // One press spawns the tile and, in the zone with a matching name, also counts an item
            // for another 20 XP.
            if (GameManager.Instance.playerInfo.LevelCurrent == 9) { // poop
                SoundPlay("fart");
                gm.playerInfo.XP = gm.playerInfo.XP + 20;
                Instantiate(poopTile, playerBottom.transform.position, playerBottom.transform.rotation);
            }
            // Levels 10 and 11 count an item without any zone or name check.
            if (GameManager.Instance.playerInfo.LevelCurrent == 10) { // electric
                gm.playerInfo.XP = gm.playerInfo.XP + 20;
                SoundPlay("horse_eat");
                PTC.colobj.GetComponent<TurnOnLight>().LightTorch();
                currentQuestItem += 1;
            } else if (GameManager.Instance.playerInfo.LevelCurrent == 11) {  // deer trap
                gm.playerInfo.XP = gm.playerInfo.XP + 20;
                SoundPlay("horse_eat");
                currentQuestItem += 1;
            } else {
                if (task_aux.correct_zone && PTC.colobj.name.Contains(task_aux.special_names[gm.playerInfo.LevelCurrent])) {
                    currentQuestItem += 1;
                    gm.playerInfo.XP = gm.playerInfo.XP + 20;
                    SoundPlay("horse_eat");
                    PTC.colobj = null;
                    PTC.coltag = null;
                }
            }
        }
    }

    /// <summary>
    /// Allowed only once jumpf has run out. jumpf then counts down from 1.5 in AnimUpdate, so jumps
    /// are at least 1.5 seconds apart. The new velocity replaces the current one rather than adding
    /// to it.
    /// </summary>
    public void PlayerJump() {
        if (jumpf <= 0) {
            isJump = true;
            jumpf = 1.5f;
            Sounder.Instance.Play("horse_jump", 0.6f);
            player.GetComponent<Rigidbody>().velocity = (trJump.position - player.transform.position) * jumpSpeed;
            animator.SetTrigger("Run");
            animstate = 7;
        }
    }

    /// <summary>
    /// Collects time up to 4 seconds between hunger and thirst ticks.
    /// </summary>
    float statsTimer;

    /// <summary>
    /// Time left on the current jump; a jump is allowed at zero or below.
    /// </summary>
    private float jumpf;
    private float eattimer;
    /// <summary>
    /// Eat lock: while it is non-zero, movement, attacks and the idle or turning states are held
    /// off.
    /// </summary>
    private float eatf;
    private float trForwardTimer;
    /// <summary>
    /// Set to 0.8 in Awake, so the 0.2 check in the attack methods passes right after each
    /// assignment.
    /// </summary>
    private float attacktimer;
    /// <summary>
    /// Forward attack cooldown; while it is above zero, AnimUpdate keeps animstate at 4.
    /// </summary>
    private float attackf, attackfBack;
    private float energyTimer; // Restore energy
    /// <summary>
    /// The Inspector runSpeed captured in Awake; UpdateMovement adds the energy bonus on top of it.
    /// </summary>
    private float maxspeed;
    private float oot;
    private Vector3 trforlocalscale;
    /// <summary>
    /// The GameManager on this same GameObject, fetched in Awake. It holds the joystick input, the
    /// game state and playerInfo.
    /// </summary>
    private GameManager gm;

    private bool swimbool;

    private Rigidbody playerRigidbody;

    /// <summary>
    /// Publishes the instance, sets the mission and shows GMHZ_Show on a timer only on level 0. In
    /// mission mode (GameMode 0) it writes the briefing and goal for levels 1 to 15; any other mode
    /// shows SURVIVE and hides the progress text.
    /// </summary>
    void Start() {
        Instance = this;

        task_aux.SetMission(gm.playerInfo.LevelCurrent);

        GMHZ_Show.Instance.show_on_timer = gm.playerInfo.LevelCurrent == 0;

        if (gm.playerInfo.GameMode == 0) {
            if (gm.playerInfo.LevelCurrent == 1) {
                TEXTMISS.text = "Time for snack! Eat 3 portions of hay.";
                TEXTMISS2.text = "Eat 3 portions of hay.";
            } else if (gm.playerInfo.LevelCurrent == 2) {
                TEXTMISS.text = "Find a beautiful unique red flower in the forest.";
                TEXTMISS2.text = "Find a red flower in the forest.";
            } else if (gm.playerInfo.LevelCurrent == 3) {
                TEXTMISS.text = "Wild fox is terrorizing villagers! Help people, kill the fox.";
                TEXTMISS2.text = "Kill a fox in the village.";
            } else if (gm.playerInfo.LevelCurrent == 4) {
                TEXTMISS.text = "Children left a ball in the forest. Be a good horse, find the ball to stop their cry.";
                TEXTMISS2.text = "Find a ball";
            } else if (gm.playerInfo.LevelCurrent == 5) {
                // The chained assignment is overwritten on the next line, so TEXTMISS keeps the
                // long text and TEXTMISS2 gets the short one.
                TEXTMISS.text = TEXTMISS2.text = "Help people to build a bridge, find 5 planks.";
                TEXTMISS2.text = "Find 5 planks.";
            } else if (gm.playerInfo.LevelCurrent == 6) {
                TEXTMISS.text = "Hurry! The wolf is threatening a farmer. Kick him in the fluffy arse.\n P.S.: Wolf.We mean the fluffy wolf’s arse…";
                TEXTMISS2.text = "Kill a wolf";
            } else if (gm.playerInfo.LevelCurrent == 7) {
                TEXTMISS.text = TEXTMISS2.text = "Find an apple tree in the forest. At night. Why not...";
                TEXTMISS2.text = "Find an apple tree.";
            } else if (gm.playerInfo.LevelCurrent == 8) {
                TEXTMISS.text = "Children made troubles again! That time they lost in forest… themselves.";
                TEXTMISS2.text = "Find children in the forest.";
            } else if (gm.playerInfo.LevelCurrent == 9) {
                TEXTMISS.text = "“Dear horse, only you can help us. We need some manure for the potato field. Please, poop it. With love, farmers.”";
                TEXTMISS2.text = "Poop a field";
            } else if (gm.playerInfo.LevelCurrent == 10) {
                TEXTMISS.text =  "Farmers did not pay for the electricity in time, so the government turned it off. Light 5 torches in the village.";
                TEXTMISS2.text = "Light 5 torches in the village";
            } else if (gm.playerInfo.LevelCurrent == 11) {
                TEXTMISS.text = "Find a deer in the forest and save him from the trap.";
                TEXTMISS2.text = "Save the deer from the trap";
            } else if (gm.playerInfo.LevelCurrent == 12) {
                TEXTMISS.text = "Wolves can’t forget you. This time they summoned a Giant Wolf. But it is not a problem for you. We hope...";
                TEXTMISS2.text = "Kill a Giant Wolf";
            } else if (gm.playerInfo.LevelCurrent == 13) {
                TEXTMISS.text = "Farmers made a lot of honey this year. Deliver it to another village. Be afraid of… Whatever. Check it yourself.";
                TEXTMISS2.text = "Deliver the honey";
            } else if (gm.playerInfo.LevelCurrent == 14) {
                TEXTMISS.text = "One of the bears gave you this map before he died. Interesting, very interesting...";
                TEXTMISS2.text = "Find a treasure";
            } else if (gm.playerInfo.LevelCurrent == 15) {
                TEXTMISS.text = "Prepare for the battle, kill Giant Bear!";
                TEXTMISS2.text = "Kill a Giant Bear";
            }
        } else {
            TEXTMISS.text = TEXTMISS2.text = "SURVIVE";
            TEXTINFO.enabled = false;
        }
       

    }

    /// <summary>
    /// Food, Bot and water targets need FOOD in the object name; water reads Drink and the others
    /// read Eat. On interaction quests outside levels 9 to 11 the button appears with its previous
    /// label.
    /// </summary>
    public void AnimalEvents() {
        if (((PTC.coltag == "Bot") || (PTC.coltag == "food") || (PTC.coltag == "water")) && PTC.colobj != null && PTC.colobj.name.Contains("FOOD")) {
            btnFood.SetActive(true);
            if (PTC.coltag == "water") {
                btnFood.GetComponentInChildren<Text>().text = "Drink";
            } else {
                btnFood.GetComponentInChildren<Text>().text = "Eat";        
            }
        } else if (PTC.coltag == "collectQuest") {
            btnFood.SetActive(true);
            btnFood.GetComponentInChildren<Text>().text = "Collect";
        } else if (PTC.coltag == "interactionQuest") {
            btnFood.SetActive(true);
            if (GameManager.Instance.playerInfo.LevelCurrent == 9) {
                btnFood.GetComponentInChildren<Text>().text = "Poop";
            } else if (GameManager.Instance.playerInfo.LevelCurrent == 10) {
                btnFood.GetComponentInChildren<Text>().text = "Light";
            } else if (GameManager.Instance.playerInfo.LevelCurrent == 11) {
                btnFood.GetComponentInChildren<Text>().text = "Save";
            }
        } else {
            btnFood.SetActive(false);
        }
    }

    public void AnimUpdate() {
        // Footsteps play only in moving states with forward stick, so walking back with negative y
        // is silent.
        if (animstate == 9 || animstate == 1 || animstate == 2 || animstate == 5)
            move.enabled = !isJump && gm.JoyPos.y > 0;
        else
            move.enabled = false;
        // During a jump only jumpf counts down; the eat and attack timers and the triggers wait
        // until it ends.
        if (isJump) {
            jumpf -= Time.deltaTime;
            if (jumpf < 0f) {
                jumpf = 0f;
                isJump = false;
            }
        } else {

            if (!inair) {
                // Example: an eatf of 1 lasts 1/16 = 0.0625 seconds.
                eatf -= Time.deltaTime * 16f;
                if (eatf < 0f) {
                    eatf = 0f;
                }
                attackf -= Time.deltaTime;
                if (attackf < 0f) {
                    attackf = 0f;
                } else {
                    // Holds the attack pose for as long as the cooldown lasts, replacing any state
                    // set earlier.
                    animstate = 4;
                }
            }
            if (healthCurrent > 0) {
                if (animstate == 0) {
                    animator.SetTrigger("Idle");
                }
                if (animstate == 1) {
                    if (speedTimer > 0) {
                        animator.SetTrigger("Galloping");
                    } else {
                        animator.SetTrigger("Run");
                    }
                }
                if (animstate == 2) {
                    animator.SetTrigger("Run");
                }
                if (animstate == 3) {
                    animator.SetTrigger("Eat");
                }
                // State 10 (drink) holds back the attack, walk-back, jump and run triggers.
                if (animstate != 10) {
                    if (animstate == 4) {
                        // The sound starts only if it is not already playing, so staying in state
                        // 4 does not restart it every frame.
                        if (!Sounder.Instance.IsPlaying("horse_attack") && attackf > 0) {
                            Sounder.Instance.Play("horse_attack");
                        }
                        animator.SetTrigger("Attack");
                    }
                    if (animstate == 5) {
                        animator.SetTrigger("WalkBack");
                    }
                    if (animstate == 6) {
                        animator.SetTrigger("Attack");
                        // Unlike state 4, this plays the sound on every frame the state holds,
                        // until UpdateMovement replaces the state.
                        Sounder.Instance.Play("horse_attack");
                    }
                    if (animstate == 7) { //Jump
                        animator.SetTrigger("Run");
                    }
                    if (animstate == 9) { //Run
                        animator.SetTrigger("Run");
                    }
                }
            } else {
                // With health at zero or below, only state 12, which Update sets on death, fires a
                // trigger.
                if (animstate == 12) {
                    animator.SetTrigger("Death");
                }
            }
        }
    }

    // Stats
    private void UpdateStats() {

        trForward.localScale = this.trforlocalscale;

        trForwardTimer += Time.deltaTime;
        if (trForwardTimer > 1f) {
            trForwardTimer = 0f;
            trForward.localScale = new Vector3(this.trforlocalscale.x, this.trforlocalscale.y, 0.01f);
        }

        // The threshold grows by 200 per level: at PLEVEL 3, XP must exceed 800. XP then resets to
        // 0, so at most one level is gained per frame.
        if (gm.playerInfo.XP > 200 + gm.playerInfo.PLEVEL*200) {
            SoundPlay("event");
            gm.playerInfo.PLEVEL++;

            // Levels 5, 15, 25, 30, 35 and 50 each add an ally, and levels 10 and 20 each add a
            // child.
            if (gm.playerInfo.PLEVEL == 5)
                gm.playerInfo.allyAmount += 1;
            if (gm.playerInfo.PLEVEL == 15)
                gm.playerInfo.allyAmount += 1;
            if (gm.playerInfo.PLEVEL == 25)
                gm.playerInfo.allyAmount += 1;
            if (gm.playerInfo.PLEVEL == 30)
                gm.playerInfo.allyAmount += 1;
            if (gm.playerInfo.PLEVEL == 35)
                gm.playerInfo.allyAmount += 1;
            if (gm.playerInfo.PLEVEL == 50)
                gm.playerInfo.allyAmount += 1;

            if (gm.playerInfo.PLEVEL == 10)
                gm.playerInfo.childAmount += 1;
            if (gm.playerInfo.PLEVEL == 20)
                gm.playerInfo.childAmount += 1;


            // Counts the levels gained by this instance; it is kept apart from PLEVEL in
            // playerInfo.
            currentLevel += 1;
            gm.playerInfo.XP = 0;

            if (gm.playerInfo.LevelCurrent == 0)
                GMHZ_Show.Instance.ShowNow();
        }

        statsTimer += Time.deltaTime;
        // Every 4 seconds food drops by 2 and water by 1. At zero, each tick costs 1 health and
        // starts the fade on the scene object named FadeRed. With foodMax 100, food runs out after
        // 50 ticks, about 200 seconds.
        if (statsTimer > 4.0f) {
            statsTimer = 0.0f;
            foodCurrent -= 2;
            if (foodCurrent <= 0) {
                healthCurrent -= 1;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                foodCurrent = 0;
            }
            inFd.SetBool("LOW", (foodCurrent < 2));

            waterCurrent -= 1;
            if (waterCurrent <= 0) {
                healthCurrent -= 1;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                waterCurrent = 0;
            }
            inWt.SetBool("LOW", (waterCurrent < 2));
        }
        counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();

    }

    private void UpdateMovement() {
        // The integer percentage is taken before the division by 20f, so energy adds up to 5 on
        // top of maxspeed. Example: energy 55 of 80 gives 5500 / 80 = 68, then 3.4.
        this.runSpeed = (this.energyCurrent * 100 / this.energyMax) / 20f + this.maxspeed;
        if (gm.JoyPos.x < 0f) {
            this.RotatePlayer();
        } else if (gm.JoyPos.x > 0f) {
            this.RotatePlayer();
        }

        this.MovePlayer();


        // A fully released stick returns to idle unless an eat is running.
        if (gm.JoyPos.y == 0f && gm.JoyPos.x == 0f && this.eatf == 0f) {
            animstate = 0;
        }

        // With the stick centred, energy regains 2 whenever the timer passes 0.15. At the default
        // 0.02 s step that is every 8 steps, about 12.5 per second. With y above 0.5 it drains 1
        // per second, and other stick positions neither drain nor restore it.
        this.energyTimer += Time.deltaTime;
        if (gm.JoyPos.y == 0f && gm.JoyPos.x == 0f) {
            if (this.energyTimer > 0.15f) {
                this.energyTimer = 0f;
                this.energyCurrent += 2;
                if (this.energyCurrent >= this.energyMax) {
                    this.energyCurrent = this.energyMax;
                }
            }
        } else if (gm.JoyPos.y > 0.5f && this.energyTimer > 1f) {
            this.energyTimer = 0f;
            this.energyCurrent--;
            if (this.energyCurrent <= 0) {
                this.energyCurrent = 0;
            }
        }
    }

    private void UpdateDebug() {

    }

    /// <summary>
    /// Places the body, caches gm and the timers, loads player data and fills every stat to its
    /// max. GameManager.Instance is read before gm is fetched, so it must already be set.
    /// </summary>
    private void Awake() {
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;

        if (GameManager.Instance.playerInfo.LevelCurrent == 13)
        {
            player.transform.position = level13StartPos.position;
            player.transform.rotation = level13StartPos.rotation;
        }

        jumptimer = 0.8f;
        // Captures the Inspector runSpeed before UpdateMovement starts overwriting it.
        this.maxspeed = this.runSpeed;
        this.trforlocalscale = this.trForward.localScale;
        animals = GameObject.FindGameObjectsWithTag("Bot");
         player.GetComponent<Rigidbody>().useGravity = true;
        gm = GetComponent<GameManager>();

        this.playerRigidbody = player.GetComponent<Rigidbody>();
        this.animstate = 0;
        this.eattimer = 1f;
        this.attacktimer = 0.8f;
        // Player data is loaded before the stats are filled below; PLEVEL is then raised to at
        // least 1.
        gm.LoadPlayerData();
        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;
        waterCurrent = waterMax;

        if (gm.playerInfo.PLEVEL <= 1)
            gm.playerInfo.PLEVEL = 1;


        if (healthCurrent <= 0) {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
            foodCurrent = foodMax;
            if (gm.playerInfo.PLEVEL <= 1)
                gm.playerInfo.PLEVEL = 1;
        }
    }

    /// <summary>
    /// Started once by Update. After 1.2 s the death fade starts; 0.1 s later the body returns to
    /// stPos with full stats. After another 3.5 s the image is hidden and oneDeath is cleared,
    /// about 4.8 s in total.
    /// </summary>
    IEnumerator death() {
        yield return new WaitForSeconds(1.2f);
        SoundPlay("event");
        FadeDeath.GetComponent<FadeRed>().StartFade();
        yield return new WaitForSeconds(0.1f);
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;
        waterCurrent = waterMax;
        yield return new WaitForSeconds(3.5f);
        FadeDeath.GetComponent<Image>().enabled = false;
        oneDeath = false;
    }
    /// <summary>
    /// GameObject.Find returns only active objects, so GameMenu must still be active when this
    /// runs; gm.Win is called after it is hidden.
    /// </summary>
    public void WINWIN() {
        gm.playerInfo.XP = GetXP();
        SoundPlay("event");
        GameObject.Find("GameMenu").SetActive(false);
        gm.playerInfo.XP = GetXP();
        gm.Win();
    }
    /// <summary>
    /// Runs on every playing frame. In mission mode, health at zero or below sets health, food and
    /// energy to 25, removes the Animator and calls gm.Lose. After that, the current level's goal
    /// is checked; levels 3, 4, 7 and 8 have no goal here.
    /// </summary>
    private void UpdateMissionCheck() {
        if (gm.playerInfo.GameMode == 0 )
        {
            if(healthCurrent <= 0)
            {
                healthCurrent = 25;
                foodCurrent = 25;
                energyCurrent = 25;
                Destroy(animator);
                gm.Lose();
            }
        }
        if (gm.playerInfo.GameMode == 0)
        {
            if (gm.playerInfo.LevelCurrent == 1)
            {
                if (currentEat >= 3)
                {
                    WINWIN(); // Level 1 
                }
            }
            else if (gm.playerInfo.LevelCurrent == 2)
            {
                if (currentEat >= 1)
                {
                    WINWIN(); // Level 2
                }
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                if (currentQuestItem >= 5)
                {
                    WINWIN(); // Level 5
                }
            }
            else if (gm.playerInfo.LevelCurrent == 6)
            {
                if (currentEat >= 1)
                {
                    WINWIN(); // Level 6
                }
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                if (currentQuestItem >= 3)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                if (currentQuestItem >= 5)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 11)
            {
                if (currentQuestItem >= 1)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 12)
            {
                if (currentFox >= 10)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 13)
            {
                if (currentEat >= 15)
                {
                    WINWIN();
                }
            }
            else if (gm.playerInfo.LevelCurrent == 14)
            {
                if (currentWofs >= 10 && currentBear >= 5)
                {
                    WINWIN(); // Level 14
                }
            }
            else if (gm.playerInfo.LevelCurrent == 15)
            {
                if (currentWofs >= 5 && currentBear >= 10 && currentFox >= 5)
                {
                    WINWIN(); // Level 15
                }
            }
            // Progress text appears only for levels 1, 5, 9 and 10; other levels show an empty
            // string.
            TEXTINFO.text = string.Empty;
            if (gm.playerInfo.LevelCurrent == 1)
            {
                TEXTINFO.text = "Completed " + currentEat.ToString() + "/3";
            }
            else if (gm.playerInfo.LevelCurrent == 5)
            {
                TEXTINFO.text = "Planks " + currentQuestItem + "/5 ";
            }
            else if (gm.playerInfo.LevelCurrent == 9)
            {
                TEXTINFO.text = "Completed " + currentQuestItem.ToString() + "/3";
            }
            else if (gm.playerInfo.LevelCurrent == 10)
            {
                TEXTINFO.text = "Completed " + currentQuestItem.ToString() + "/5 ";
            }
        }
        else
        {
            TEXTINFO.text = null;
        }
    }

    void Update() {
        // At or under 25% of healthMax (integer percent), LOW is set only on a frame when health
        // falls below the last value seen, and hpCheck then follows it down. Example: healthMax
        // 100 and health going from 22 to 20 light LOW for that frame.
        if (((healthCurrent * 100) / healthMax) <= 25) {
            inHp.SetBool("LOW", (hpCheck > healthCurrent));
            if (hpCheck > healthCurrent) {
                hpCheck = healthCurrent;
            }
        } else {
            hpCheck = healthCurrent;
        }

             
       

        // oneDeath stops the coroutine from starting again while it runs.
        if (healthCurrent <= 0 && !oneDeath) {
            oneDeath = true;
            SoundPlay("horse_hit");
            FadeDeath.GetComponent<Image>().enabled = true;
            animstate = 12;
            StartCoroutine(death());
        }

        if (speedTimer > 0) {
            speedTimer -= Time.deltaTime;
        } else {
            speedFocus = 1;
            speedTimer = 0;
        }

        // The float cast keeps the division from being done in integers, which would leave the
        // bars at only 0 or 1.
        barHealth.fillAmount = (float)healthCurrent / healthMax;
        barEnergy.fillAmount = (float)energyCurrent / energyMax;
        barFood.fillAmount = (float)foodCurrent / foodMax;
        barWater.fillAmount = (float)waterCurrent / waterMax;
        if (healthCurrent > healthMax) {
            healthCurrent = healthMax;
        }
        if (energyCurrent > energyMax) {
            energyCurrent = energyMax;
        }
        if (foodCurrent > foodMax) {
            foodCurrent = foodMax;
        }
        if (waterCurrent > waterMax) {
            waterCurrent = waterMax;
        }
        // Stats, animation, the action button and missions update only while playing; the bars,
        // caps and death check above run in every state.
        if (gm.gameState == GameState.playing) {
            UpdateStats();
            AnimUpdate();
            AnimalEvents();
            UpdateMissionCheck();
            UpdateDebug();
        }
    }

    /// <summary>
    /// Movement runs at the physics rate, which is why MovePlayer scales by fixedDeltaTime.
    /// </summary>
    public void FixedUpdate() {
        if (gm.gameState == GameState.playing) {
            UpdateMovement();
        }
    }

    /// <summary>
    /// Context-menu helper: needs an allyScript in the scene, moves the body 3 units to its right
    /// and raises PLEVEL, allyAmount and childAmount.
    /// </summary>
    [ContextMenu("TestBreed")]
    public void TestBreed() {
        var ally = FindObjectOfType<allyScript>();
        player.transform.position = ally.transform.position + Vector3.right * 3;
        gm.playerInfo.PLEVEL = 35;
        gm.playerInfo.allyAmount = 10;
        gm.playerInfo.childAmount = 10;
    }
    /// <summary>
    /// Other NPC types are ignored. UpdateMissionCheck reads these counters for levels 12, 14 and
    /// 15.
    /// </summary>
    public void IncrementKilledBots(NPCType npc)
    {
        switch (npc)
        {
            case NPCType.Deer:
                currentDeer++;
                break;
            case NPCType.Fox:
                currentFox++;
                break;
            case NPCType.Bear:
                currentBear++;
                break;
            case NPCType.Horse:
                currentHorse++;
                break;
            case NPCType.Wolf:
                currentWofs++;
                break;
        }
    }
}
