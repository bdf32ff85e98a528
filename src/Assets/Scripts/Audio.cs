/*
 * Plays one-shot and looping clips through AudioSources that it reuses on its own object.
 * AudioAwake must run first: it creates one quarter-second clip (11025 samples at 44100 Hz) per
 * Clips value and sets up Variation.soul. Each sound is tracked as a Loop in playing. Update fades
 * loops and returns finished sources to free for reuse. Volume multiplies a loop's own volume by
 * the master level and by either the music or the sfx level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Audio : MonoBehaviour
{
	public enum Clips
	{
		Bonus, BreakWall, Button, ButtonBuy, DashWind, EnemyHit, EnterBonus, FireDanger, Fireball, InGame, Jackpot, JackpotClose,
		Jump, Magnetism, Menu, Mission, Photo, Pinata, PinataHit, PlayerDie, Powerup, Prize, RecordBar, Resurrect, Rune, Shield,
		Soul, Soul1, Soul2, Soul3, Soul4, Swipe, Thunder, Wings
	}

	public class Loop
	{
		public Clips clip;
		public AudioSource source;
		public float volume;
		public bool music;
		/// <summary>
		/// 1 means fading in, -1 fading out and 0 steady.
		/// </summary>
		public float fade;
		public bool paused;
	}

	public static Audio instance;

	const float fadeTime = 1f;

	AudioClip[] clips;
	List<Loop> playing = new List<Loop>();
	List<AudioSource> free = new List<AudioSource>();

	public void AudioAwake()
	{
		instance = this;
		clips = new AudioClip[System.Enum.GetValues(typeof(Clips)).Length];
		for (int i = 0; i < clips.Length; i++)
		{
			clips[i] = AudioClip.Create(((Clips)i).ToString(), 11025, 1, 44100, false);
		}
		Variation.soul = new Variation(1f, 2f);
	}

	public void Play(Clips _clip, float _volume = 1, float _pan = 0)
	{
		if (Options.sound)
		{
			Loop l = Begin(_clip, _volume, _pan, false, false);
			// The Soul to Soul4 clips get their pitch from Variation.soul.
			if (_clip >= Clips.Soul && _clip <= Clips.Soul4)
			{
				l.source.pitch = Variation.soul.Next();
			}
		}
	}

	public float PlayQuick(Clips _clip)
	{
		Play(_clip);
		return clips[(int)_clip].length;
	}

	public Loop StartLoop(Clips _clip, float _volume = 1, float _pan = 0, bool _separate = false, bool _fadeIn = false, bool _music = false)
	{
		// Menu and InGame always count as music.
		_music |= _clip == Clips.Menu || _clip == Clips.InGame;
		// Returns null when that category is switched off, so callers must handle null.
		if (_music ? !Options.music : !Options.sound)
		{
			return null;
		}
		// Unless separate is set, this reuses a loop already playing for the clip, so repeated
		// calls do not stack copies.
		Loop l = _separate ? null : playing.Find(x => x.clip == _clip && x.source.loop);
		if (l == null)
		{
			l = Begin(_clip, _volume, _pan, _music, true);
		}
		l.volume = _volume;
		l.music = _music;
		l.source.panStereo = _pan;
		l.fade = _fadeIn ? 1 : 0;
		l.source.volume = _fadeIn ? 0 : Volume(l);
		return l;
	}

	public void StopLoop(Clips _clip)
	{
		foreach (Loop l in playing.FindAll(x => x.clip == _clip && x.source.loop))
		{
			Stop(l);
		}
	}

	public void FadeLoop(Clips _clip)
	{
		foreach (Loop l in playing.FindAll(x => x.clip == _clip && x.source.loop))
		{
			FadeLoop(l);
		}
	}

	public void FadeLoop(Loop _loop)
	{
		_loop.fade = -1;
	}

	public bool IsPlayingLoop(Clips _clip)
	{
		// A loop that is fading out counts as not playing.
		return playing.Exists(x => x.clip == _clip && x.source.loop && x.fade >= 0);
	}

	public void PauseAll()
	{
		foreach (Loop l in playing)
		{
			// The paused flag keeps Update from treating a paused one-shot, which no longer
			// reports isPlaying, as finished.
			l.paused = true;
			l.source.Pause();
		}
	}

	public void UnPauseAll()
	{
		foreach (Loop l in playing)
		{
			if (l.paused)
			{
				l.paused = false;
				l.source.UnPause();
			}
		}
	}

	void Update()
	{
		// Counts down because Stop removes entries from playing.
		for (int i = playing.Count - 1; i >= 0; i--)
		{
			Loop l = playing[i];
			if (l.paused)
			{
				continue;
			}
			if (l.fade == 0)
			{
				l.source.volume = Volume(l);
			}
			else
			{
				// Fades one full volume unit per fadeTime of unscaled time, so a target of 0.5 is
				// reached in half a second even when the game is paused.
				l.source.volume = Mathf.Clamp(l.source.volume + l.fade * Time.unscaledDeltaTime / fadeTime, 0, Volume(l));
				if (l.fade > 0 && l.source.volume >= Volume(l))
				{
					l.fade = 0;
				}
			}
			if ((l.fade < 0 && l.source.volume <= 0) || (!l.source.loop && !l.source.isPlaying))
			{
				Stop(l);
			}
		}
	}

	Loop Begin(Clips _clip, float _volume, float _pan, bool _music, bool _loop)
	{
		Loop l = new Loop();
		l.clip = _clip;
		l.volume = _volume;
		l.music = _music;
		if (free.Count > 0)
		{
			l.source = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			l.source = gameObject.AddComponent<AudioSource>();
		}
		l.source.clip = clips[(int)_clip];
		l.source.loop = _loop;
		l.source.panStereo = _pan;
		l.source.pitch = 1;
		l.source.volume = Volume(l);
		l.source.Play();
		playing.Add(l);
		return l;
	}

	void Stop(Loop _loop)
	{
		_loop.source.Stop();
		playing.Remove(_loop);
		free.Add(_loop.source);
	}

	float Volume(Loop _loop)
	{
		return _loop.volume * VolumeFilter.master * (_loop.music ? VolumeFilter.music : VolumeFilter.sfx);
	}
}
