// Stand-in for NGUI (NGUITools): helpers to add children, play UI sounds and look up the hierarchy.
using UnityEngine;

public static class NGUITools
{
	static AudioListener s_Listener;

	// A copy of prefab placed under parent at its origin, unscaled, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Plays the clip once on the audio listener's object (a listener is put on the main camera when there is
	// none). Returns the source that plays it, or null.
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null)
			return null;
		if (s_Listener == null || !GetActive(s_Listener.gameObject))
		{
			s_Listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
			if (s_Listener == null)
			{
				Camera cam = Camera.main;
				if (cam == null)
					cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
				if (cam != null)
					s_Listener = cam.gameObject.AddComponent<AudioListener>();
			}
		}
		if (s_Listener == null || !s_Listener.enabled || !GetActive(s_Listener.gameObject))
			return null;
		AudioSource source = s_Listener.GetComponent<AudioSource>();
		if (source == null)
			source = s_Listener.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}

	// Whether go is active in the scene: itself and every parent active.
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// The first T on go or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}
}
