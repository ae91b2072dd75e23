/*
 * Plays the game's scenes end to end with command lines passed to Scenes.Command (click, hold a
 * key for some seconds, wait, mouse), then checks the loaded scene, the save flags, the playing
 * clip and object states. Each test begins on Start with an empty save folder; Load steps two
 * frames after a scene change, and Output captures what commands print.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each part of the game through the example's scenes, played with typed commands as a player goes.
/// </summary>
public class SceneTests : GameTest
{
    public SceneTests()
    {
        // Read when a scene loads: the shield test sets it and reloads Main to switch to the
        // mouse.
        Scenes.mouseControl = false;
        Scenes.Launch();
    }

    private static string Scene { get { return Application.loadedLevelName; } }

    private static Saving Save { get { return Find<Saving>("DataStorage"); } }

    private static AudioManager Audio { get { return Find<AudioManager>("AudioManager"); } }

    private static T Find<T>(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
    }

    private static GameObject Named(string name)
    {
        // Searches Engine.objects, which also holds inactive objects, so tests can check a hidden
        // one such as Share.
        return Engine.objects.Find(o => o.name == name);
    }

    private static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Scenes.Command(line);
        }
    }

    private static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
        Engine.Frame();
    }

    private static string Output(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Swapped so the link a button opens, or the message for a missing button, can be
        // asserted.
        Console.SetOut(output);
        Type(lines);
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void StartScreenRoutesPlayByProgressAndSharesAfterANormalWin()
    {
        Assert.True(Audio.IsPlaying(7));
        Assert.False(Save.started || Save.normalWin || Save.extremeWin);
        Assert.False(Named("Share").activeInHierarchy);
        Type("click PlayButton");
        Assert.Equal("Tutorial", Scene);

        // Started but no win: Play now skips the tutorial.
        Save.SaveStuff(1, 0, 0, 0);
        Load("Start");
        Type("click PlayButton");
        Assert.Equal("Main", Scene);

        // A normal win shows Share, whose click prints the tweet link it opens.
        Save.SaveStuff(0, 1, 0, 0);
        Load("Start");
        Assert.Contains("open http://twitter.com/intent/tweet?text=%23wdwdnGame&lang=en", Output("click TwitterButton"));
    }

    [Fact]
    public void TutorialStepsLeadToMainAndAWonGameThenOpensSelection()
    {
        // The left prompt shows first; a second of Left swaps to the right prompt, and a second of
        // Right ends the tutorial in Main with started saved.
        Type("click PlayButton", "wait 0.1");
        GameObject left = Named("Left Prompt"), right = Named("Right Prompt");
        Assert.True(left.activeInHierarchy && !right.activeInHierarchy);
        Type("hold LeftArrow 1");
        Assert.True(right.activeInHierarchy && !left.activeInHierarchy);
        Type("hold RightArrow 1");
        Assert.Equal("Main", Scene);
        Assert.True(Save.started);

        Find<Difficulty>("Target").countDownTimer = 1.0f;
        // With a one-second countdown the win comes inside the first wait; two Space presses reach
        // the last win page, where Menu shows, and with the normal win saved Play on Start opens
        // Selection.
        Type("wait 1.2", "hold Space 0.1", "wait 0.1", "hold Space 0.1", "click MenuButton", "wait 0.1", "click PlayButton");
        Assert.Equal("Selection", Scene);
    }

    [Fact]
    public void NormalGameSpawnsOffScreenRampsAndCountsDownToAWin()
    {
        Load("Main");
        Difficulty difficulty = Find<Difficulty>("Target");
        difficulty.countDownTimer = 3.0f;
        difficulty.difficultyThreshold = 1.0f;
        Type("wait 1");
        // The countdown stands still until Return is held.
        Assert.Equal(3.0f, difficulty.countDownTimer);

        Type("hold Return 0.1");
        Assert.Matches(@"^0:0[23]$", Find<Text>("Timer").text);
        Assert.True(Audio.IsPlaying(0));
        while (!Engine.objects.Exists(o => o.tag == "Enemy"))
        {
            Engine.Frame();
        }
        Transform enemy = Engine.objects.Find(o => o.tag == "Enemy").transform;
        Vector3 spawn = enemy.position;
        // The first enemy appears at or beyond the edge bounds, then within half a second has
        // moved over a unit closer to the origin; with difficultyThreshold at 1 s, its speed is
        // above 0.05 by then.
        Assert.True(Math.Abs(spawn.x) >= difficulty.edgeX || Math.Abs(spawn.y) >= difficulty.edgeY);
        Type("wait 0.5");
        Assert.True(enemy.position.magnitude < spawn.magnitude - 1.0f);
        Assert.True(difficulty.enemySpeed > 0.05f);

        // Three seconds after Return the countdown ends in a normal win only.
        Type("wait 2");
        Assert.Equal("WinOver", Scene);
        Assert.True(Save.normalWin);
        Assert.False(Save.extremeWin);
    }

    [Fact]
    public void ShieldTurnsByKeysButtonsMouseAndTeleport()
    {
        Load("Main");
        Transform pivot = Named("Pivot").transform;
        Type("hold LeftArrow 0.2");
        // Left for 0.2 s turns 50°, D for 0.1 s takes back 25°, and Space adds a half turn: 25 +
        // 180 = 205°. The on-screen right button then turns it back to 155°.
        Assert.Equal(50.0f, pivot.eulerAngles.z, 2);
        Type("hold D 0.1", "hold Space 0.02");
        Assert.Equal(205.0f, pivot.eulerAngles.z, 2);
        Type("click rightButtonPressed", "wait 0.16", "click rightButtonReleased");
        Assert.Equal(155.0f, pivot.eulerAngles.z, 2);

        Scenes.mouseControl = true;
        Load("Main");
        Type("mouse 320", "wait 0.02");
        // With mouse control on, the pointer at 320 puts the pivot at 90°, and Mouse0 flips it to
        // 270°, where the shield sits 2 units along +x.
        Assert.Equal(90.0f, Named("Pivot").transform.eulerAngles.z, 2);
        Type("hold Mouse0 0.04");
        Assert.Equal(270.0f, Named("Pivot").transform.eulerAngles.z, 2);
        Assert.Equal(2.0f, Named("Shield").transform.position.x, 2);
    }

    [Fact]
    public void ShieldStopsAnEnemyWithTheHitSound()
    {
        Load("Main");
        // Dropped straight above the player; the test expects the shield to stop it within 1.5 s,
        // playing clip 2, with no loss.
        GameObject enemy = Object.Instantiate(Find<Difficulty>("Target").enemy, new Vector3(0.0f, 6.0f, 0.0f), new Quaternion());
        Type("wait 1.5");
        Assert.False(enemy.activeInHierarchy);
        Assert.True(Audio.IsPlaying(2));
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void ExtremeWinIsSavedAsItsOwn()
    {
        Load("EXTREME");
        Find<Difficulty>("Target").countDownTimer = 1.0f;
        Type("hold Return 0.1", "wait 1.2");
        Assert.Equal("WinOver", Scene);
        Assert.True(Save.extremeWin);
        Assert.False(Save.normalWin);
    }

    [Fact]
    public void EnduranceCountsUpRampsAndKeepsOnlyAHigherBest()
    {
        Load("Endurance");
        Difficulty difficulty = Find<Difficulty>("Target");
        // The high spawn threshold keeps random enemies out; the expected speed after two seconds,
        // 0.05 + tan(0.02) × 1.8, is about 0.086.
        difficulty.spawnThreshold = 1000.0f;
        difficulty.difficultyThreshold = 1.5f;
        Type("hold Return 0.1", "wait 2.1");
        Assert.Equal("0:02", Find<Text>("Timer").text);
        Assert.Equal(0.05f + Mathf.Tan(0.02f) * 1.8f, difficulty.enemySpeed, 4);

        // An enemy placed 4.5 units out ends the run as Over; the best saved is the elapsed time
        // rounded, over two seconds.
        Object.Instantiate(difficulty.enemy, new Vector3(4.5f, 0.0f, 0.0f), new Quaternion());
        Type("wait 2");
        Assert.Equal("Over", Scene);
        int best = Mathf.RoundToInt(difficulty.countDownTimer);
        Assert.Equal(best, Save.enduranceHi);
        Assert.True(best > 2);

        Load("Endurance");
        Object.Instantiate(Find<Difficulty>("Target").enemy, new Vector3(1.5f, 0.0f, 0.0f), new Quaternion());
        // A run ended within half a second is shorter, so the saved best stays.
        Type("hold Return 0.1", "wait 0.5");
        Assert.Equal("Over", Scene);
        Assert.Equal(best, Save.enduranceHi);
        Load("Endurance");
        // The expected text pads with one zero, so it holds only for a best under ten seconds.
        Assert.Equal("HiScore: 0:0" + best, Named("HiScore").GetComponent<Text>().text);
    }

    [Fact]
    public void WinPagesTurnByKeysAndButtonsWithinTheirBounds()
    {
        Load("WinOver");
        Assert.True(Audio.IsPlaying(6));
        Button forward = Named("Forward").GetComponent<Button>(), back = Named("Back").GetComponent<Button>();
        Assert.True(Named("Page 0").activeInHierarchy && !back.interactable && !Named("Menu").activeInHierarchy);

        // From page 0 two forward presses reach the last page; the third is ignored there, so the
        // page stays 2 with forward disabled and the menu and share buttons shown.
        Type("hold Space 0.1", "hold RightArrow 0.1", "hold D 0.1");
        Assert.True(Named("Page 2").activeInHierarchy && !Named("Page 1").activeInHierarchy);
        Assert.True(Named("Menu").activeInHierarchy && Named("Share").activeInHierarchy && !forward.interactable);
        Assert.Contains("no button for ForwardButt", Output("click ForwardButt"));

        // One A press and one Back click return to page 0.
        Type("hold A 0.1", "click BackButt");
        Assert.True(Named("Page 0").activeInHierarchy && !back.interactable && forward.interactable);
    }

    [Fact]
    public void LossScreenAfterMainReplaysItAndLeavesTheWinUnsaved()
    {
        Load("Main");
        // An enemy 3 units out ends Main within a second; a loss plays clip 5 and saves no win.
        Object.Instantiate(Find<Difficulty>("Target").enemy, new Vector3(3.0f, 0.0f, 0.0f), new Quaternion());
        Type("wait 1");
        Assert.Equal("Over", Scene);
        Assert.True(Audio.IsPlaying(5));
        Assert.False(Save.normalWin);

        Type("click ReplayButton");
        Assert.Equal("Main", Scene);
        Load("Over");
        Type("click MenuButton");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void SelectionShowsMedalsForSavedWinsAndOpensEachMode()
    {
        Save.SaveStuff(1, 1, 0, 0);
        // Load refreshes the flags just saved before Selection reads them for its medals.
        Save.Load();
        Load("Selection");
        Assert.True(Audio.IsPlaying(4));
        Assert.True(Named("Normal Medal").activeInHierarchy);
        Assert.False(Named("Extreme Medal").activeInHierarchy);

        foreach (string[] choice in new[] { new[] { "NormalButt", "Main" }, new[] { "ExtremeButt", "EXTREME" }, new[] { "EnduranceButt", "Endurance" }, new[] { "MenuButton", "Start" } })
        {
            Load("Selection");
            Type("click " + choice[0]);
            Assert.Equal(choice[1], Scene);
        }
    }

    [Fact]
    public void CreditsPlayTheWinClipAndGoBackToStart()
    {
        Type("click CreditsButton", "wait 0.02");
        Assert.Equal("Credits", Scene);
        Assert.True(Audio.IsPlaying(6));
        Type("click MenuButton");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void ProgressIsKeptFromOneLaunchToTheNext()
    {
        Save.SaveStuff(1, 1, 0, 42);
        // Reset clears the objects but keeps the save folder, so the next launch reads the saved
        // flags and best.
        Engine.Reset();
        Scenes.Launch();
        Assert.True(Save.started && Save.normalWin && !Save.extremeWin);
        Assert.Equal("HiScore: 0:42", Named("HiScore").GetComponent<Text>().text);
        Assert.True(Named("Share").activeInHierarchy);
    }

    [Fact]
    public void TitleBackdropEnemiesSpawnAtOnceAndHideAtTheTarget()
    {
        Type("wait 1.1");
        // The title backdrop has enemies within 1.1 s; after eight more seconds some are hidden at
        // the target while Start stays loaded.
        Assert.Contains(Engine.objects, o => o.tag == "Enemy");
        Type("wait 8");
        Assert.Contains(Engine.objects, o => o.tag == "Enemy" && !o.activeInHierarchy);
        Assert.Equal("Start", Scene);
    }
}
