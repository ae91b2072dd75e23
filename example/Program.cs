// The host's part, which Unity plays in the real game: builds each scene in code (scene files are not
// written here), runs frames on the engine's stand-in and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Main sets the mouse flag before Launch, because Controls copies it into each Movement only
    /// when a scene with controls is built. After that, every line of standard input is one
    /// command, until ReadLine returns null at end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.mouseControl = args.Contains("--mouse");
        Scenes.Launch();
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            Scenes.Command(line);
        }
    }
}

/// <summary>
/// The scenes the scripts load by name, with the tagged objects and the fields they read, and the
/// on-screen buttons wired to the scripts' public handlers.
/// </summary>
public static class Scenes
{
    public static bool mouseControl;
    /// <summary>
    /// Each entry ties an on-screen button to the script and the handler name it triggers. A button
    /// with two handlers appears twice. Every scene build clears the list, so Click only ever sees
    /// the current scene's buttons.
    /// </summary>
    private static List<(GameObject button, MonoBehaviour script, string handler)> wires = new List<(GameObject, MonoBehaviour, string)>();

    public static void Launch()
    {
        // The Arena arguments in order are countdown, enemy speed, spawn threshold, speed increase
        // and spawn increase. The two increases default to zero.
        Scene("Start", () =>
        {
            Arena(99999.0f, 0.05f, 0.5f).title = true;
            StartScreen menu = Make("Menu").AddComponent<StartScreen>();
            // Hide returns the same object, so the Share button is both wired and stored while
            // starting inactive. Click skips it until something activates it.
            menu.twitterButt = Hide(OnScreen("Share", menu, "TwitterButton"));
            OnScreen("Play", menu, "PlayButton");
            OnScreen("Credits", menu, "CreditsButton");
            Make("Decoration").AddComponent<Rotation>();
        });
        Scene("Selection", () =>
        {
            Arena(99999.0f, 0.05f, 0.5f).title = true;
            StageSelection stages = Make("Stages").AddComponent<StageSelection>();
            stages.regularMedal = Hide(Make("Normal Medal"));
            stages.extremeMedal = Hide(Make("Extreme Medal"));
            OnScreen("Normal", stages, "NormalButt");
            OnScreen("Extreme", stages, "ExtremeButt");
            OnScreen("Endurance", stages, "EnduranceButt");
            OnScreen("Menu", stages, "MenuButton");
        });
        Scene("Tutorial", () =>
        {
            Arena(60.0f, 0.05f, 1.0f).tutorial = true;
            Controls(true);
        });
        Scene("Main", () =>
        {
            // Main is the Tutorial arena plus increases of 0.01 for speed and 0.05 for spawn.
            // EXTREME raises the speed to 0.08 and lowers the spawn threshold to 0.6.
            Arena(60.0f, 0.05f, 1.0f, 0.01f, 0.05f).normal = true;
            Controls(false);
        });
        Scene("EXTREME", () =>
        {
            Arena(60.0f, 0.08f, 0.6f, 0.02f, 0.05f).extreme = true;
            Controls(false);
        });
        Scene("Endurance", () =>
        {
            Arena(0.0f, 0.05f, 1.0f, 4.0f, 4.0f).endless = true;
            Controls(false);
        });
        Scene("Credits", () =>
        {
            Credits credits = Make("Credits").AddComponent<Credits>();
            OnScreen("Menu", credits, "MenuButton");
        });
        Scene("Over", () =>
        {
            GameOver over = Make("Game Over").AddComponent<GameOver>();
            OnScreen("Replay", over, "ReplayButton");
            OnScreen("Menu", over, "MenuButton");
        });
        Scene("WinOver", () =>
        {
            GameOver win = Make("Game Over").AddComponent<GameOver>();
            win.winner = true;
            // Select with its index makes the labels "Page 0", "Page 1" and "Page 2". ToArray
            // creates them at once, inside the builder, so they join the scene being built.
            win.winText = new[] { "You held out!", "Not one of them got through.", "Thanks for playing." }.Select((text, n) => Label("Page " + n, text).gameObject).ToArray();
            win.menuButtonWin = OnScreen("Menu", win, "MenuButton");
            win.twitterButtonWin = OnScreen("Share", win, "TwitterButton");
            // The forward and back buttons are kept as Button components, whose interactable flag
            // decides whether Click will press them.
            win.forwardButton = OnScreen("Forward", win, "ForwardButt").GetComponent<Button>();
            win.backwardButton = OnScreen("Back", win, "BackButt").GetComponent<Button>();
        });

        // One frame loads Start, the next starts its scripts.
        Application.LoadLevel("Start");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// One typed command: wait S, hold KEY S, mouse X, click HANDLER or show.
    /// </summary>
    public static void Command(string line)
    {
        // RemoveEmptyEntries makes doubled spaces harmless. A blank line gives zero words and
        // falls through to the usage message.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0.0f;
        // The last word is parsed with the invariant culture, so "0.5" works under any locale.
        // When parsing fails, numbered is false and number stays 0.
        bool numbered = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        KeyCode key;

        if (words.Length == 2 && words[0] == "wait" && numbered)
        {
            // Run executes RoundToInt(seconds / 0.02) frames. For example, "wait 1" runs 50
            // frames, and "wait 0.01" rounds 0.5 to 0 and runs none.
            Engine.Run(number);
        }
        else if (words.Length == 3 && words[0] == "hold" && Enum.TryParse(words[1], out key) && numbered)
        {
            Input.held.Add(key);
            Engine.Run(number);
            // The key is released after the run, so the next frame sees it up. GetKeyDown is true
            // only in the first held frame, because Engine copies held into before at the end of
            // each frame.
            Input.held.Remove(key);
        }
        else if (words.Length == 2 && words[0] == "mouse" && numbered)
        {
            // Only x comes from the command. y is the screen's middle, 720 / 2 = 360 by integer
            // division.
            Input.mousePosition = new Vector3(number, Screen.height / 2, 0.0f);
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            Click(words[1]);
        }
        else if (words.Length == 1 && words[0] == "show")
        {
            Show();
        }
        else
        {
            Console.WriteLine("usage: wait S | hold KEY S | mouse X | click HANDLER | show");
        }
    }

    // Presses the active, interactable on-screen button wired to that handler, between two frames,
    // so that a scene just loaded has started first.
    private static void Click(string handler)
    {
        Engine.Frame();
        foreach (var wire in wires)
        {
            // The bool test on wire.button rejects destroyed buttons. The handler name must match
            // exactly, and the first matching wire in registration order wins.
            if (wire.handler == handler && wire.button && wire.button.activeInHierarchy && wire.button.GetComponent<Button>().interactable)
            {
                // SendMessage calls the handler on every script of that object, not only the wired
                // one, and does nothing if the object is inactive.
                wire.script.gameObject.SendMessage(handler);
                // A load requested by the handler happens at the end of this frame, so the new
                // scene exists when Click returns.
                Engine.Frame();
                return;
            }
        }
        // Unknown handlers, inactive buttons and non-interactable buttons all end here.
        Console.WriteLine("no button for " + handler);
    }

    private static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Text text = o.GetComponent<Text>();
            // Position is the world position and turn is the z angle. Newlines in a label are
            // escaped so each object stays on one line.
            Console.WriteLine("  {0} [{1}] {2} turn {3:0}{4}", o.name, o.tag, o.transform.position, o.transform.eulerAngles.z, text == null ? "" : " \"" + text.text.Replace("\n", "\\n") + "\"");
        }
        // Sources on inactive objects are listed too, since only the object list filters here.
        // Prefabs are not in that list.
        foreach (AudioSource source in Engine.objects.SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying))
        {
            Console.WriteLine("  playing " + source.clip.name);
        }
    }

    // Every scene starts with the background group, which BGPersistence keeps once across loads.
    private static void Scene(string name, Action build)
    {
        // Only a builder is stored. Engine runs it when the level loads at the end of a frame,
        // after destroying every object that is not kept.
        Engine.scenes[name] = () =>
        {
            Console.WriteLine("scene " + name);
            wires.Clear();
            GameObject group = Make("Background", "Persistence");
            group.AddComponent<BGPersistence>();
            // Blank placeholders: 0 last-seconds beep, 1 final beep, 2 shield hit, 3 spare, 4 selection
            // jingle, 5 loss, 6 win, 7 title music, 8 game music.
            string[] clips = { "beep", "final beep", "shield hit", "spare", "selection jingle", "loss", "win", "title music", "game music" };
            // The lengths line up with clips by index. A non-looping source stops once its clip's
            // length has passed, so the 1-second beep stops after 50 frames.
            float[] lengths = { 1.0f, 0.5f, 0.5f, 1.0f, 2.0f, 3.0f, 3.0f, 60.0f, 90.0f };
            Make("Audio", "AudioManager", group).AddComponent<AudioManager>().audioClipArray = clips.Select((clip, n) => new AudioClip(clip, lengths[n])).ToArray();
            Make("Save", "DataStorage", group).AddComponent<Saving>();
            build();
        };
    }

    // Camera, timer texts and the target with its two enemy prefabs.
    private static Difficulty Arena(float countDown, float speed, float spawn, float speedIncrease = 0.0f, float spawnIncrease = 0.0f)
    {
        // The camera sits ten units in front of the origin, looking along +z toward the target
        // there.
        Make("Main Camera", "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0.0f, 0.0f, -10.0f);
        Label("Timer", "", "Timer");
        GameObject target = Make("Target", "Target");
        target.AddComponent<Collider>();
        Difficulty difficulty = target.AddComponent<Difficulty>();
        // Prefabs stay out of the scene's object list. Instantiate copies their components and
        // field values, tag included.
        difficulty.enemy = Enemy("Enemy", 0.5f);
        difficulty.enemy2 = Enemy("Big Enemy", 0.7f);
        difficulty.endlessHi = Label("HiScore", "");
        difficulty.countDownTimer = countDown;
        difficulty.enemySpeed = speed;
        difficulty.spawnThreshold = spawn;
        // Every arena uses the same difficulty threshold of 5.
        difficulty.difficultyThreshold = 5.0f;
        difficulty.speedIncrease = speedIncrease;
        difficulty.spawnIncrease = spawnIncrease;
        return difficulty;
    }

    private static GameObject Enemy(string name, float radius)
    {
        GameObject enemy = Engine.Prefab(name);
        enemy.tag = "Enemy";
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<ConstantForce>();
        enemy.AddComponent<Collider>().radius = radius;
        return enemy;
    }

    // The pivot with the shield two units out, and the Movement with its prompts and buttons.
    private static void Controls(bool tutorial)
    {
        GameObject pivot = Make("Pivot");
        GameObject shield = Make("Shield", "Protector", pivot);
        // The shield's world position follows the pivot's z turn. For example, a pivot at 90
        // degrees puts it at (-2, 0, 0). It touches an enemy of radius 0.5 when their centres are
        // within 1.3 units.
        shield.transform.localPosition = new Vector3(0.0f, 2.0f, 0.0f);
        shield.AddComponent<Collider>().radius = 0.8f;
        shield.AddComponent<Ship>();
        Movement movement = Make("Controls").AddComponent<Movement>();
        movement.tutorial = tutorial;
        movement.mouseControl = mouseControl;
        movement.pivotBox = pivot;
        movement.sensitivity = 1.0f;
        movement.rotIncrement = 180.0f;
        movement.leftPrompt = Hide(Make("Left Prompt"));
        movement.rightPrompt = Hide(Make("Right Prompt"));
        movement.tutorialText = Label("Tutorial Text", "");
        // Two handlers are wired to one button, so both "click leftButtonPressed" and "click
        // leftButtonReleased" find it.
        movement.leftCCW = OnScreen("Left", movement, "leftButtonPressed", "leftButtonReleased");
        movement.rightCW = OnScreen("Right", movement, "rightButtonPressed", "rightButtonReleased");
    }

    private static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        // The new object joins the scene's object list at once. A null parent leaves it a root.
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.parent = parent == null ? null : parent.transform;
        return o;
    }

    private static GameObject Hide(GameObject o)
    {
        // Only the object's own flag changes; its children still read as inactive through
        // activeInHierarchy.
        o.SetActive(false);
        return o;
    }

    private static Text Label(string name, string text, string tag = "Untagged")
    {
        Text label = Make(name, tag).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static GameObject OnScreen(string name, MonoBehaviour script, params string[] handlers)
    {
        GameObject button = Make(name);
        button.AddComponent<Button>();
        foreach (string handler in handlers)
        {
            // Called with no handlers, this still makes the button but adds no wire, so Click can
            // never press it.
            wires.Add((button, script, handler));
        }
        return button;
    }
}
