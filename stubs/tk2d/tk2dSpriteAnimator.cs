// Stand-in for 2D Toolkit (tk2dSpriteAnimator): plays the named clips of its library on the sprite beside it.
// Time runs in Update; a frame with an event raises AnimationEventTriggered as it is reached, and a Once clip
// raises AnimationCompleted when its last frame has played.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	// The animation library: the clips this animator can play (inspector data).
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dBaseSprite m_Sprite;
	tk2dSpriteAnimationClip m_CurrentClip;
	float m_ClipTime;        // in frames since the clip started
	int m_NextFrame;         // the next frame whose event is still to come
	bool m_Playing;
	bool m_Paused;

	// The sprite on the same object (a blank one is added when missing: the art is not here).
	public tk2dBaseSprite Sprite
	{
		get
		{
			if (m_Sprite == null)
			{
				m_Sprite = GetComponent<tk2dBaseSprite>();
				if (m_Sprite == null)
					m_Sprite = gameObject.AddComponent<tk2dSprite>();
			}
			return m_Sprite;
		}
	}

	// The index of the clip of that name in the library, or -1.
	public int GetClipIdByName(string name)
	{
		if (clips == null || string.IsNullOrEmpty(name))
			return -1;
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] != null && clips[i].name == name)
				return i;
		}
		return -1;
	}

	// Starts the named clip from its first frame (its events come from the next Update on).
	public void Play(string name)
	{
		int id = GetClipIdByName(name);
		if (id < 0)
		{
			Debug.LogError("Unable to find clip named '" + name + "' in library of " + gameObject.name);
			return;
		}
		m_CurrentClip = clips[id];
		m_ClipTime = 0f;
		m_NextFrame = 0;
		m_Playing = true;
		m_Paused = false;
	}

	public void Stop()
	{
		m_Playing = false;
		m_Paused = false;
	}

	public void Pause()
	{
		m_Paused = true;
	}

	public void Resume()
	{
		m_Paused = false;
	}

	void Update()
	{
		if (!m_Playing || m_Paused || m_CurrentClip == null)
			return;
		tk2dSpriteAnimationClip clip = m_CurrentClip;
		int frameCount = clip.frames != null ? clip.frames.Length : 0;
		m_ClipTime += Time.deltaTime * clip.fps;

		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop && frameCount > 0)
		{
			while (m_ClipTime >= frameCount)
			{
				m_ClipTime -= frameCount;
				RaiseEvents(frameCount);
				if (m_CurrentClip != clip || !m_Playing)
					return;
				m_NextFrame = 0;
			}
			RaiseEvents();
			return;
		}

		RaiseEvents();
		if (m_CurrentClip != clip || !m_Playing || m_ClipTime < frameCount)
			return;
		m_Playing = false;
		if (AnimationCompleted != null)
			AnimationCompleted(this, clip);
	}

	// Raises the events of the frames reached by now (the frame under m_ClipTime and those before it).
	void RaiseEvents()
	{
		RaiseEvents((int)m_ClipTime + 1);
	}

	void RaiseEvents(int uptoExclusive)
	{
		tk2dSpriteAnimationClip clip = m_CurrentClip;
		int frameCount = clip.frames != null ? clip.frames.Length : 0;
		int upto = Math.Min(uptoExclusive, frameCount);
		while (m_NextFrame < upto)
		{
			int frame = m_NextFrame++;
			if (clip.frames[frame] != null && clip.frames[frame].triggerEvent && AnimationEventTriggered != null)
			{
				AnimationEventTriggered(this, clip, frame);
				if (m_CurrentClip != clip || !m_Playing)
					return;
			}
		}
	}
}
