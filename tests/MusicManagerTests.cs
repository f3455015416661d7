/*
 * Exercises MusicManager through the engine's audio and microphone objects. It covers switches and
 * volumes kept in PlayerPrefs, a ring of sound sources plus one music source on the main camera,
 * and volume events broadcast through API. It also covers base64 16-bit PCM converted to and from
 * clips, and recordings ended by a timer or by hand. The constructor starts the host and Dispose
 * resets the engine. Time moves only through Engine.Frame and RunFrames, which is how clip ends,
 * destruction and timers take effect.
 */
using System;
using UnityEngine;
using Xunit;

// Audio: MusicManager on the engine stand-in's audio and microphone, with the project's
// API events and timers.
public class MusicManagerTests : IDisposable
{
    public MusicManagerTests()
    {
        TestHost.Start();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    static MusicManager AddManager()
    {
        return new GameObject("music").AddComponent<MusicManager>();
    }

    static GameObject AddCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    static AudioClip Clip(float seconds)
    {
        // Clips are mono at 44100 Hz, so the sample count is seconds times 44100: Clip(0.1f) has
        // 4410 samples.
        return AudioClip.Create("clip", (int)(seconds * 44100), 1, 44100, false);
    }

    [Fact]
    public void SwitchesAndVolumesComeFromAndGoToPlayerPrefs()
    {
        // The prefs are written before the manager is added, so it starts with sound off, a sound
        // volume of 0.25 and vibration on by default. With sound off, both PlaySound and PlayMusic
        // return null.
        PlayerPrefs.SetInt("soundOpen", 0);
        PlayerPrefs.SetFloat("soundvol", 0.25f);
        AddCamera();
        MusicManager mm = AddManager();
        Assert.False(mm.soundOpen);
        Assert.True(mm.vibrateOpen);
        Assert.Null(mm.PlaySound(Clip(1)));
        Assert.Null(mm.PlayMusic(Clip(1)));
        // The switches and volumes are changed on the first manager and then checked on a second
        // one. That proves they went into PlayerPrefs, not just onto the instance.
        mm.soundOpen = true;
        mm.vibrateOpen = false;
        mm.setMusicVolume(0.5f);
        Assert.Equal(0.25f, mm.PlaySound(Clip(1)).volume);
        mm.setSoundVolume(0.75f);
        UnityEngine.Object.Destroy(mm.gameObject);
        // Destroy takes effect on the next frame, so this frame is needed before the second
        // manager is added.
        Engine.Frame();

        MusicManager again = AddManager();
        Assert.True(again.soundOpen);
        Assert.False(again.vibrateOpen);
        Assert.Equal(0.5f, again.PlayMusic(Clip(1)).volume);
        Assert.Equal(0.75f, again.PlaySound(Clip(1)).volume);
    }

    [Fact]
    public void PlaySoundRingAndOneMusicTrack()
    {
        // The camera is tagged MainCamera. PlaySound places its sources on it and adds an
        // AudioListener there; the last assertion checks it is still the same listener.
        GameObject cam = AddCamera();
        MusicManager mm = AddManager();
        AudioClip shortClip = Clip(0.1f), song = Clip(0.1f), other = Clip(0.1f);
        AudioSource first = mm.PlaySound(shortClip);
        AudioListener listener = cam.GetComponent<AudioListener>();
        Assert.NotNull(listener);
        Assert.Same(cam, first.gameObject);
        Assert.Equal(1f, first.volume);
        Assert.False(first.loop);
        // The loop creates the remaining maxSoundCount - 1 sources. The next call wraps to the
        // first source and replaces its clip.
        for (int i = 1; i < mm.maxSoundCount; i++)
            Assert.NotSame(first, mm.PlaySound(shortClip, 0.5f, true, 2f));
        AudioSource eleventh = mm.PlaySound(other);
        Assert.Same(first, eleventh);
        Assert.Same(other, first.clip);

        AudioSource music = mm.PlayMusic(song);
        Assert.True(music.loop);
        // The count is maxSoundCount sound sources plus the single music source, all on the
        // camera.
        Assert.Equal(mm.maxSoundCount + 1, cam.GetComponentsInChildren<AudioSource>().Length);
        // Six frames record 4410 samples below, so a frame is 1/60 s and twelve frames are 0.2 s,
        // past the end of the 0.1 s clip.
        Engine.RunFrames(12);
        // The one-shot sound has ended by the clock; the looping music still plays.
        Assert.False(first.isPlaying);
        Assert.True(music.isPlaying);
        // PlayMusic reuses the one music source, replacing its clip and volume.
        Assert.Same(music, mm.PlayMusic(other, 0.3f, false));
        Assert.Same(other, music.clip);
        Assert.Equal(0.3f, music.volume);
        mm.PauseMusic(music);
        Assert.False(music.isPlaying);
        mm.UnPauseMusic(music);
        Assert.True(music.isPlaying);
        mm.StopMusic();
        Assert.False(music.isPlaying);
        Assert.Same(listener, cam.GetComponent<AudioListener>());
    }

    [Fact]
    public void VolumeEventsChangeLiveVolumesUntilDestroyed()
    {
        AddCamera();
        MusicManager mm = AddManager();
        AudioSource music = mm.PlayMusic(Clip(1));
        AudioSource sound = mm.PlaySound(Clip(1));
        // The manager subscribes to these event names. Playing sources follow the new volumes, and
        // a later PlaySound also uses the new sound volume.
        API.Broadcast("ComEvent::MUSIC_VOLUME_CHANGE", 0.2f);
        API.Broadcast("ComEvent::SOUND_VOLUME_CHANGE", 0.4f);
        Assert.Equal(0.2f, music.volume);
        Assert.Equal(0.4f, sound.volume);
        Assert.Equal(0.4f, mm.PlaySound(Clip(1)).volume);
        // Event changes are live only: not saved.
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicvol", 1f));
        UnityEngine.Object.Destroy(mm.gameObject);
        Engine.Frame();
        // Once the manager is destroyed the broadcasts no longer reach the sources, so they stay
        // at 0.2 and 0.4.
        API.Broadcast("ComEvent::MUSIC_VOLUME_CHANGE", 0.9f);
        API.Broadcast("ComEvent::SOUND_VOLUME_CHANGE", 0.9f);
        Assert.Equal(0.2f, music.volume);
        Assert.Equal(0.4f, sound.volume);
    }

    [Fact]
    public void ClipFromPcmBytesAndBack()
    {
        MusicManager mm = AddManager();
        // Nine bytes hold four 16-bit samples in BitConverter's byte order plus one trailing byte.
        // That byte makes no whole sample, so the clip has 4 samples. Each sample is divided by
        // 32767: 32767 gives 1, -32767 gives -1 and -8 gives -8/32767.
        byte[] pcm = new byte[9];
        BitConverter.GetBytes((short)32767).CopyTo(pcm, 0);
        BitConverter.GetBytes((short)-32767).CopyTo(pcm, 2);
        BitConverter.GetBytes((short)0).CopyTo(pcm, 4);
        BitConverter.GetBytes((short)-8).CopyTo(pcm, 6);
        pcm[8] = 0x7F;
        AudioClip clip = mm.GetClipFromStr(Convert.ToBase64String(pcm));
        Assert.Equal(new object[] { 4, 1, 44100 }, new object[] { clip.samples, clip.channels, clip.frequency });
        float[] samples = new float[4];
        clip.GetData(samples, 0);
        Assert.Equal(new float[] { 1f, -1f, 0f, -8f / 32767 }, samples);
        // GetClipData writes the requested number of samples back at two bytes each: 4 samples
        // give the first 8 bytes and 2 give the first 4. A count of 0 gives null, and an empty
        // string gives no clip.
        Assert.Equal(pcm[..8], mm.GetClipData(clip, 4));
        Assert.Equal(pcm[..4], mm.GetClipData(clip, 2));
        Assert.Null(mm.GetClipData(clip, 0));
        Assert.Null(mm.GetClipFromStr(""));
    }

    [Fact]
    public void RecordingEndsOnTheTimerOrByHand()
    {
        MusicManager mm = AddManager();
        string timedOut = null;
        // At 60 frames a second, 0.5 s is 30 frames. After 29 frames the callback has not run, and
        // after 31 it has received base64 PCM.
        mm.StartRecordSound(0.5f, data => timedOut = data);
        Engine.RunFrames(29);
        Assert.Null(timedOut);
        Engine.RunFrames(2);
        Assert.NotNull(timedOut);
        // Silence for about half a second: 16-bit mono at 44100 Hz.
        byte[] pcm = Convert.FromBase64String(timedOut);
        // Half a second is 22050 samples at two bytes each. The upper bound allows 1470 extra
        // samples, two frames at 735 samples each.
        Assert.InRange(pcm.Length, 2 * 22050, 2 * 22050 + 2 * 1470);
        Assert.All(pcm, b => Assert.Equal(0, b));

        int calls = 0;
        mm.StartRecordSound(1f, data => calls++);
        Engine.RunFrames(6);
        // Ending by hand after six frames returns 0.1 s of audio, 4410 samples, and cancels the
        // timer, so 120 more frames never reach the 1 s callback.
        byte[] early = Convert.FromBase64String(mm.EndRecordSound());
        Assert.Equal(2 * 4410, early.Length);
        Engine.RunFrames(120);
        Assert.Equal(0, calls);

        // With no timeout the clip is lengthSec long, not empty.
        mm.StartRecordSound(null, false, 2, 44100, 0, null);
        Engine.RunFrames(6);
        // Ending this recording by hand after six frames also returns 4410 samples, the time
        // actually recorded.
        Assert.Equal(2 * 4410, Convert.FromBase64String(mm.EndRecordSound(null)).Length);
    }
}
