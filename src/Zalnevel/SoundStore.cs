/*
 * Holds named sound effects and plays a random clip from the matching entry. PlaySfx and
 * GetSfxLoopSource do nothing until Initialize has run, or while Enabled is false. Awake sets
 * Enabled to true. OnDestroy unloads every entry, drops the list and disables the store, so the
 * Enabled check stops later calls before they reach the null list. Lookups scan m_SfxList in order
 * and use the first entry whose Name matches, logging when none does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalnevel
{
	public class SoundStore : MonoBehaviour {
		private bool m_Initialized = false;

		public List<SfxAsset> m_SfxList = new List<SfxAsset>();

		public bool Enabled {
			get; set;
		}

		void OnDestroy()
		{
			DoDestroy();
		}

		void Awake()
		{
			Enabled = true;
		}

		public void Initialize()
		{
			m_Initialized = true;
			if (!Enabled)
			{
				return;
			}
		}

		public void GetSfxLoopSource(string _Sfx, float _Volume = -1.0f, bool _PlayAlways = false)
		{
			if (!IsInitialized())
			{
				return;
			}
			if (!_PlayAlways && !ShouldPlaySounds())
			{
				return;
			}
			if (!Enabled)
				return;

			
			var sfx = m_SfxList;

			for (int i = 0; i < sfx.Count; ++i)
			{
				var soundSfx = sfx[i];
				if (soundSfx.Name == _Sfx) {
					// Plays the chosen clip as background audio and returns nothing.
					soundSfx.GetRandomLoopSource(_Volume);
					return;
				}
			}
			HNLogger.Log ("Can't find sound effect: " + _Sfx);
		}

		public virtual void PlaySfx(string _Sfx, bool _PlayAlways = false)
		{
			if (!IsInitialized())
			{
				return;
			}
			if (!_PlayAlways && !ShouldPlaySounds())
			{
				return;
			}
			if (!Enabled)
				return;

			var sfx = m_SfxList;

			for (int i = 0; i < sfx.Count; ++i)
			{
				var soundSfx = sfx[i];
				if (soundSfx.Name == _Sfx) {
					soundSfx.PlayRandomSfx();
					return;
				}
			}
			HNLogger.Log ("Can't find sound effect: " + _Sfx);
		}

		protected virtual void DoDestroy()
		{
			var sfx = m_SfxList;

			for (int i = 0; i < sfx.Count; ++i)
			{
				var asset = sfx[i];
				asset.Unload();
			}

			m_SfxList = null;
			Enabled = false;
		}
			
		protected bool IsInitialized()
		{
			return m_Initialized;
		}

		protected bool ShouldPlaySounds()
		{
			if (!IsInitialized())
			{
				return false;
			}
			return true;
		}
	}

	/* SfxAsset
	 * 
	 * Class that represents a sound effect that can be one or more sounds.
	 * If there are more than one sounds, than random one will be played every time
	 * this item requested.
	 * 
	 */
	public class SfxAsset
	{
		public string Name;
		public List<AudioClip> Clips = new List<AudioClip>();

		public AudioClip GetRandomClip()
		{
			if (Clips == null || Clips.Count == 0)
			{
				return null;
			}
			// The int overload of Random.Range excludes its upper bound, so any index from 0 to
			// Count - 1 can be picked.
			return Clips[UnityEngine.Random.Range(0, Clips.Count)];
		}
		
		public void PlayRandomSfx()
		{
			AudioClip SelectedClip = GetRandomClip();
			if (SelectedClip != null)
				Tools.HNBehaviourSingleton <HNAudioManager>.Instance.Play(SelectedClip,false);
		}

		public void GetRandomLoopSource(float _Volume)
		{
			AudioClip SelectedClip = GetRandomClip();
			if (SelectedClip != null)
				Tools.HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(SelectedClip);
			else
				HNLogger.LogError("Can't find a single clip!");
		}
		
		public void Unload()
		{
			// Empties the list, so GetRandomClip afterwards returns null.
			Clips.Clear();
		}
	}






}
