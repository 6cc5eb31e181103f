/*
 * Static audio hub for the game. Init builds a master mixer with music, SFX and UI submixers and a
 * per-effect volume table. Update applies the player's mute settings and advances the mixer each
 * frame, and the Play methods send one-shot effects through the SFX or UI submixer. Effect sounds
 * are loaded on first use into the shared sounds cache by their enum name. Looping streams (music,
 * tick-tock, tickers, mowing) are created on first use and kept in static fields until
 * StopAllStreams stops, frees and clears them. Init must run before Update, Sync or any playback,
 * because each of these dereferences the mixers.
 */
using System;
using System.Text;
using UnityEngine;

using Map_GlobalSFX = System.Collections.Generic.Dictionary<string, uint>;

public static class Audio
{
    static IGMasterAudioMixer s_mixer_master;
    static IGAudioMixer s_mixer_music;
    static IGAudioMixer s_mixer_sfx;
    static IGAudioMixer s_mixer_ui;

    static IGAudioStream s_stream_music;
    static IGAudioStream s_stream_ticktock;
    /// <summary>
    /// Cache of loaded effect sounds, indexed by (int)SFX. ResolveSFX fills it and StopAllStreams
    /// empties it.
    /// </summary>
    public static Sound[] sounds;
    /// <summary>
    /// Volume multiplier for each effect, indexed by (int)SFX. PlaySound multiplies it by the
    /// caller's volume.
    /// </summary>
    static float[] s_volumes;
    static IGAudioStream s_levelEndTicker;
    static IGAudioStream s_scoreTicker;
    static IGAudioStream s_xpTicker;

    public static float PITCH_INCREMENT = 0.1f;
    /// <summary>
    /// In the code shown, MUSIC_VOLUME, MUSIC_ENABLED and SOUNDS_ENABLED are read only by Init, so
    /// changing them afterwards does not touch mixers that already exist.
    /// </summary>
    public static float MUSIC_VOLUME = 1.0f;
    public static bool MUSIC_ENABLED = true;
    public static bool SOUNDS_ENABLED = true;

    /// <summary>
    /// Name of the stream last started by PlayMusic, and "" after StopMusic. PlayMusic compares
    /// against it to ignore a request for the track that is already playing.
    /// </summary>
    public static string musicName = "";


    /// <summary>
    /// Applies the current mute flags straight away without advancing any time.
    /// </summary>
    public static void Sync()
    {
        Update(0);
    }

    public static void Update(float delta_time)
    {
        // Muted is set from the player's settings on every call, independently of the Volume
        // values set in Init or by TitleView.
        s_mixer_music.Muted = !FTModel.Player.MusicEnabled;
        s_mixer_sfx.Muted = !FTModel.Player.SoundEnabled;
        s_mixer_ui.Muted = !FTModel.Player.SoundEnabled; ;
        s_mixer_master.Process(delta_time);

        // Only the music stream gets a per-frame Update here, after the master mixer has been
        // processed.
        if (s_stream_music != null)
            s_stream_music.Update(delta_time);
    }
	
    public static void Init()
    {
        s_mixer_master = IGMasterAudioMixer.instance();

        s_mixer_music = s_mixer_master.AddSubmixer();
        s_mixer_music.Volume = MUSIC_VOLUME;
        if (!MUSIC_ENABLED)
            s_mixer_music.Volume = 0;

        s_mixer_sfx = s_mixer_master.AddSubmixer();
        s_mixer_sfx.Volume = !SOUNDS_ENABLED ? 0 : 1;

        s_mixer_ui = s_mixer_master.AddSubmixer();

        string[] names = Enum.GetNames(typeof(SFX));
        // The sounds cache has one slot per SFX name. Each slot stays null until ResolveSFX first
        // loads that effect.
        sounds = new Sound[names.Length];

        int total_enums = names.Length - 1;
        s_volumes = new float[total_enums];
        for (int ii = 0; ii < total_enums; ++ii)
            s_volumes[ii] = 1f;

        s_volumes[(int)SFX.UNLOCK_SPARKLEBURST] = 0.25f;
        s_volumes[(int)SFX.UNLOCK_SPARKLEINBURST] = 0.25f;
        s_volumes[(int)SFX.UNLOCK_SPARKLEINBURST + 1] = 0.25f;
        s_volumes[(int)SFX.UI_STARS_COUNTUP] = 0.5f;
        s_volumes[(int)SFX.BUBBLES_OFF] = 0.2f;
        s_volumes[(int)SFX.CHEER] = 0.5f;
        s_volumes[(int)SFX.RAIN] = 0.5f;
        s_volumes[(int)SFX.BOMB] = 0.75f;
        s_volumes[(int)SFX.BUSH] = 1f;
        s_volumes[(int)SFX.YOUWIN] = 1f;
        s_volumes[(int)SFX.MOWING] = 1f;
        s_volumes[(int)SFX.MOWING + 1] = 1f;
        s_volumes[(int)SFX.MOWING + 2] = 1f;
        s_volumes[(int)SFX.MOWING + 3] = 1f;
		s_volumes[(int)SFX.PROP_THROW_SIX] = 0.5f;	
		s_volumes[(int)SFX.BASKETBALL_SWISH] = 0.25f;	
    }

    public static IGAudioStream levelEndTicker
    {
        get
        {
            if (s_levelEndTicker == null)
            {
                // The sound is loaded lazily on first access, then created as a looping stream on
                // the SFX mixer, so the SFX mute and volume apply to it. SFX.TIME_LOW gives the
                // name "sfx.time_low".
                string soundName = String.Concat("sfx.", SFX.TIME_LOW.ToString().ToLower());
                Sound sound = Sound.Load(soundName);
                s_levelEndTicker = new IGAudioStream(sound, s_mixer_sfx);
                s_levelEndTicker.Loop = true;
            }
            return s_levelEndTicker;
        }
    }

    public static IGAudioStream xpTicker
    {
        get
        {
            if (s_xpTicker == null)
            {
                string soundName = String.Concat("sfx.", SFX.XP_INCREMENT.ToString().ToLower());
                Sound sound = Sound.Load(soundName);
                s_xpTicker = new IGAudioStream(sound, s_mixer_sfx);
                s_xpTicker.Loop = true;
            }
            return s_xpTicker;
        }
    }

    public static IGAudioStream scoreTicker
    {
        get
        {
            if (s_scoreTicker == null)
            {
                string soundName = String.Concat("sfx.", SFX.SCORE_INCREMENT.ToString().ToLower());
                Sound sound = Sound.Load(soundName);
                s_scoreTicker = new IGAudioStream(sound, s_mixer_sfx);
                s_scoreTicker.Loop = true;
            }
            return s_scoreTicker;
        }
    }
	
	private static IGAudioStream s_stream_mowing;
    public static IGAudioStream stream_mowing
    {
        get
        {
            if (s_stream_mowing == null)
            {
                Sound sound = Sound.Load(String.Concat("sfx.", SFX.LAWNMOWER_MOWING.ToString().ToLower()));
                s_stream_mowing = new IGAudioStream(sound, s_mixer_sfx);
                s_stream_mowing.Loop = true;
                // Unlike the other tickers, the mowing loop starts at half volume.
                s_stream_mowing.Volume = 0.5f;
                s_stream_mowing.Pitch = 1.0f;
            }
            return s_stream_mowing;
        }
    }
	
	public static float xpPitch;
	
    public static IGAudioMixer master_mixer { get { return s_mixer_master; } }
    public static IGAudioMixer music_mixer { get { return s_mixer_music; } }
    public static IGAudioMixer sfx_mixer { get { return s_mixer_sfx; } }
    public static IGAudioMixer ui_mixer { get { return s_mixer_ui; } }

    public static void PlayMusic(string name, float volume)
    {
        // Asking for the current track again is a no-op, so the music does not restart.
        if (musicName == name)
            return;

        if (s_stream_music != null)
        {
            // The previous stream is stopped and its channel freed before the replacement is
            // created, so at most one music stream is held.
            s_stream_music.Stop();
            s_stream_music.FreeChannel();
            s_stream_music = null;
        }

        musicName = name;
        s_stream_music = new IGAudioStream(Sound.Load(name), s_mixer_music);
        s_stream_music.Volume = volume;
        s_stream_music.Play();
    }

    public static void StopMusic()
    {
        StopMusic(true);
    }

    public static void StopMusic(bool fade)
    {
        // The name is cleared even when no stream exists, so the next PlayMusic call always starts
        // playback.
        musicName = "";
        if (s_stream_music == null)
            return;

        if (fade)
        {
            // Running tweens are cancelled, then the volume is tweened to 0 over 0.5 s. The stream
            // keeps its channel until PlayMusic or StopAllStreams frees it.
            s_stream_music.Tweener.CancelTweens();
            s_stream_music.Tweener
                .Using(Mathf.Lerp)
                .VolumeTo(0f)
                .ForDuration(0.5f)
                .Tween();
        }
        else
        {
            s_stream_music.Stop();
        }
    }

    public static void FadeIn()
    {
        FadeIn(1f);
    }

    public static void FadeIn(float maxVolume)
    {
        if (s_stream_music == null)
            return;

        {
            // Cancels any running fade, then tweens the music volume up to 1 over 0.5 s.
            s_stream_music.Tweener.CancelTweens();
            s_stream_music.Tweener
                .Using(Mathf.Lerp)
                .VolumeTo(1f)
                .ForDuration(0.5f)
                .Tween();
        }
    }

    public static void FadeOut()
    {
        FadeOut(0.5f);
    }

    public static void FadeOut(float minVolume)
    {
        if (s_stream_music == null)
            return;

        {
            // Cancels any running fade, then tweens the music volume down to 0.25 over 0.5 s, so
            // the music dips rather than going silent.
            s_stream_music.Tweener.CancelTweens();
            s_stream_music.Tweener
                .Using(Mathf.Lerp)
                .VolumeTo(0.25f)
                .ForDuration(0.5f)
                .Tween();
        }
    }
	
	public static bool IsMusicPlaying()
	{
		return s_stream_music != null && s_stream_music.IsPlaying;
	}

    public static void PlayUISound(SFX name)
    {
        if (name != SFX.NONE)
        {
            Sound sound = ResolveSFX(name);
            // UI sounds skip the s_volumes table and always play at volume 1, centred, at pitch 1.
            s_mixer_ui.Play(sound, 1.0f, 0, 1f);
        }
    }

    public static void PlayTickTock()
    {
        // Tick-tock is created once and reused. Unlike the tickers, it is not set to loop.
        if (s_stream_ticktock == null)
            s_stream_ticktock = new IGAudioStream(Sound.Load("sfx.tick_tock"), s_mixer_sfx);

        s_stream_ticktock.Play();
    }
    public static void StopTickTock()
    {
        if (s_stream_ticktock != null)
        {
            s_stream_ticktock.Stop();
        }
    }
    public static void MuteTickTock(bool mute)
    {
        s_stream_ticktock.Volume = !mute ? 1f : 0f;
    }

    public static void PlaySound(SFX name)
    {
        PlaySound(name, 1f, 0f, 1f);
    }

    public static void PlaySound(SFX name, float pitch)
    {
        PlaySound(name, 1f, 0f, pitch);
    }

    public static void PlaySound(SFX name, float volume, float panning, float pitch)
    {
        if (name != SFX.NONE)
        {
            Sound sound = ResolveSFX(name);
            // Example: RAIN has 0.5, so a caller volume of 3 gives 1.5, which is clamped to 1.
            // BOMB at volume 1 plays at 0.75.
            volume = Mathf.Clamp01(s_volumes[(int)name] * volume);

            if (name == SFX.BOMB)
                pitch = 1.25f;
			
            PlaySound(sound, volume, panning, pitch);
        }
    }
	

    public static void PlaySound(Sound sound, float volume)
    {
        PlaySound(sound, volume, 0f, 1f);
    }

    public static void PlaySound(Sound sound, float volume, float panning)
    {
        PlaySound(sound, volume, panning, 1f);
    }

    public static void PlaySound(Sound sound, float volume, float panning, float pitch)
    {
        // The Sound overloads play directly on the SFX mixer and bypass the per-effect volume
        // table.
        s_mixer_sfx.Play(sound, volume, panning, pitch);
    }

    public static void PlayStreamedSound(IGAudioStream stream)
    {
        stream.Play();
    }

    public static void PauseAllStreams() { }
    public static void ResumeAllStreams() { }

    public static void StopAllStreams()
    {
        for (int ii = 0; ii < sounds.Length; ++ii)
        {
            if (sounds[ii] != null)
            {
                // Clearing the cache makes ResolveSFX load each effect again on its next use.
                sounds[ii] = null;
            }
        }
        if (s_stream_music != null)
        {
            s_stream_music.Stop();
            s_stream_music.FreeChannel();
            s_stream_music = null;
        }
        if (s_stream_ticktock != null)
        {
            s_stream_ticktock.Stop();
            s_stream_ticktock.FreeChannel();
            s_stream_ticktock = null;
        }
        // FT Streams
        if (s_scoreTicker != null)
        {
            s_scoreTicker.Stop();
            s_scoreTicker.FreeChannel();
            s_scoreTicker = null;
        }
        if (s_levelEndTicker != null)
        {
            s_levelEndTicker.Stop();
            s_levelEndTicker.FreeChannel();
            s_levelEndTicker = null;
        }
        if (s_xpTicker != null)
        {
            s_xpTicker.Stop();
            s_xpTicker.FreeChannel();
            s_xpTicker = null;
        }
        if (s_stream_mowing != null)
        {
            s_stream_mowing.Stop();
            s_stream_mowing.FreeChannel();
            s_stream_mowing = null;
        }
    }

    public static void SetMasterSFXVolume(float volume) { }

    static Sound ResolveSFX(SFX sfx)
    {
        int index = (int)sfx;
        // Loads on the first request only. For example, SFX.BOMB becomes "sfx.BOMB", which is
        // lowercased to "sfx.bomb".
        if (sounds[index] == null)
            sounds[index] = Sound.Load(("sfx." + sfx).ToLower());

        return sounds[index];
    }



    public static void Print()
    {
    }

    public static string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // The result is the type name followed by ", ", giving "Audio, ".
        builder.Append(typeof(Audio).Name);
        builder.Append(", ");
        return builder.ToString();
    }
}
