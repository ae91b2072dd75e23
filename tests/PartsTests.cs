/*
 * Tests single components on bare game objects: the audio manager's play, pause, kill, mute and
 * fade calls, the save component's flag and best-score rules, the persistence group across a scene
 * load, and the rotating decoration. Time moves only through Engine.Frame and Engine.Run, so every
 * timing assertion follows from those calls.
 */
using UnityEngine;
using Xunit;

public class AudioManagerTests : GameTest
{
    private AudioManager audio;
    /// <summary>
    /// Indexed like the clips: the asserts read sources[i] for clip i, taken after one frame has
    /// run.
    /// </summary>
    private AudioSource[] sources;

    public AudioManagerTests()
    {
        GameObject o = new GameObject("Audio");
        audio = o.AddComponent<AudioManager>();
        // Clips 0 and 1 last one second and clip 2 five, so waits of about a second tell an ended
        // clip from a running or looping one.
        audio.audioClipArray = new[] { new AudioClip("short", 1.0f), new AudioClip("other", 1.0f), new AudioClip("long", 5.0f) };
        Engine.Frame();
        sources = o.GetComponents<AudioSource>();
    }

    [Fact]
    public void PlayFormsDelayOverrideAndLoop()
    {
        audio.Play(0);
        Engine.Run(0.6f);
        // At 0.6 s clip 0 is still running; since it has stopped by 1.1 s, this second Play did
        // not restart it.
        audio.Play(0);
        Engine.Run(0.5f);
        Assert.False(audio.IsPlaying(0));

        audio.Play(0);
        Engine.Run(0.6f);
        // Unlike Play, the override restarts the clip, which is still running 0.5 s later at the
        // new volume.
        audio.PlayOverride(0, 0.3f);
        Engine.Run(0.5f);
        Assert.True(audio.IsPlaying(0));
        Assert.Equal(0.3f, sources[0].volume);

        // The 0.5 s delay holds the clip back: silent at once, playing by 0.6 s at volume 0.4.
        audio.Play(1, 0.5f, 0.4f);
        Assert.False(audio.IsPlaying(1));
        Engine.Run(0.6f);
        Assert.True(audio.IsPlaying(1));
        Assert.Equal(0.4f, sources[1].volume);

        audio.PlayLoop(2, 0.7f);
        // Six seconds outlasts the five-second clip, so it is still playing only because it loops.
        Engine.Run(6.0f);
        Assert.True(audio.IsPlaying(2));
        Assert.Equal(0.7f, sources[2].volume);
    }

    [Fact]
    public void StopPauseResumeKillAndMute()
    {
        audio.Play(0);
        audio.Play(2);
        audio.PauseAllAudio();
        Assert.False(audio.IsPlaying(0) || audio.IsPlaying(2));
        // Two seconds would end clip 0 if pausing had not held it.
        Engine.Run(2.0f);
        audio.ResumeAllAudio();
        Engine.Run(0.5f);
        Assert.True(audio.IsPlaying(0) && audio.IsPlaying(2));

        audio.Play(1);
        // Kills every clip but index 2; with no argument the next call stops all.
        audio.KillAllAudio(2);
        Assert.False(audio.IsPlaying(0) || audio.IsPlaying(1));
        Assert.True(audio.IsPlaying(2));
        audio.KillAllAudio();
        Assert.False(audio.IsPlaying(2));

        audio.Play(0);
        audio.PauseAllAudio();
        // Muted while paused: resume and Play stay silent, and Volume leaves source 2 at 1.0.
        audio.muteSound = true;
        audio.ResumeAllAudio();
        audio.Play(1);
        audio.Volume(2, 0.2f);
        Assert.False(audio.IsPlaying(0) || audio.IsPlaying(1));
        Assert.Equal(1.0f, sources[2].volume);
    }

    [Fact]
    public void FadesStepTheVolume()
    {
        audio.PlayLoop(2, 1.0f);
        audio.FadeOut(2, 0.2f);
        Engine.Run(1.0f);
        Assert.InRange(sources[2].volume, 0.35f, 0.65f);
        Engine.Run(1.5f);
        Assert.False(audio.IsPlaying(2));

        audio.FadeIn(2, 0.1f, 0.5f);
        Assert.True(audio.IsPlaying(2));
        Engine.Run(1.0f);
        Assert.Equal(0.5f, sources[2].volume, 3);

        audio.PlayLoop(0, 1.0f);
        audio.CrossFade(0, 2, 0.1f, 0.2f);
        Engine.Run(0.8f);
        Assert.Equal(0.0f, sources[0].volume);
        Assert.Equal(1.0f, sources[2].volume);

        audio.Stop(0);
        sources[2].volume = 0.5f;
        // With clip 0 stopped, the cross-fade is expected to leave source 2 at the volume set just
        // above.
        audio.CrossFade(0, 2, 0.1f, 0.2f);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, sources[2].volume);
    }
}

public class PartsTests : GameTest
{
    [Fact]
    public void SaveStuffRulesAndLoad()
    {
        Saving save = new GameObject("Save").AddComponent<Saving>();
        Engine.Frame();

        // In the first three arguments 1 sets a flag, -1 clears it and 0 keeps it; the fourth
        // replaces the endurance best only when higher, and -1 resets it. Trace: (1,1,-1,90) then
        // (0,-1,0,30) leaves started, no wins and 90; (-1,0,1,-1) then clears started, sets the
        // extreme win and resets the best to 0.
        save.SaveStuff(1, 1, -1, 90);
        save.Load();
        save.SaveStuff(0, -1, 0, 30);
        save.Load();
        Assert.True(save.started);
        Assert.False(save.normalWin);
        Assert.False(save.extremeWin);
        Assert.Equal(90, save.enduranceHi);

        save.SaveStuff(-1, 0, 1, -1);
        save.Load();
        Assert.False(save.started);
        Assert.True(save.extremeWin);
        Assert.Equal(0, save.enduranceHi);

        // Two saves in a row, with no Load between, keep what the first one wrote.
        save.SaveStuff(0, 1, 0, 100);
        save.SaveStuff(0, 0, 1, 70);
        save.Load();
        Assert.True(save.normalWin && save.extremeWin);
        Assert.Equal(100, save.enduranceHi);
    }

    [Fact]
    public void PersistenceKeepsTheFirstGroupAcrossLoads()
    {
        GameObject group = new GameObject("Group");
        group.AddComponent<BGPersistence>();
        GameObject child = new GameObject("Child");
        child.transform.parent = group.transform;
        GameObject other = new GameObject("Other");
        // The new scene brings a second BGPersistence, so the single-match check shows the first
        // group is kept and the newcomer dropped.
        Engine.scenes["Next"] = () => new GameObject("Copy").AddComponent<BGPersistence>();
        Engine.Frame();
        group.GetComponent<BGPersistence>().difficulty = 2;

        Application.LoadLevel("Next");
        Engine.Frame();
        Engine.Frame();

        Assert.True(group && child);
        Assert.False(other);
        Assert.Equal(new[] { group }, Engine.objects.FindAll(o => o.GetComponent<BGPersistence>() != null));
        Assert.Equal(2, group.GetComponent<BGPersistence>().difficulty);
    }

    [Fact]
    public void RotationTurnsTwentyDegreesASecondAboutY()
    {
        GameObject decoration = new GameObject("Decoration");
        decoration.AddComponent<Rotation>();
        Engine.Run(1.5f);
        // Twenty degrees a second for 1.5 s gives 30 degrees about y.
        Assert.Equal(30.0f, decoration.transform.eulerAngles.y, 2);
    }
}
