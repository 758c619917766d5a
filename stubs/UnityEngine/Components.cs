// Stand-in for the Unity engine's value-holding components and assets (UnityEngine.Renderer, Material,
// TextMesh, TextAsset, ParticleSystem, AudioClip, AudioSource, AudioListener, Animation). Nothing is drawn
// or played; they keep what the game sets.
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public int sortingOrder { get; set; }

		public Material[] materials { get; set; } = new Material[0];
	}

	public class Material : Object
	{
		public int renderQueue { get; set; } = -1;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";

		public Color color { get; set; } = Color.white;
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string assetName, byte[] bytes)
		{
			name = assetName;
			m_Bytes = bytes;
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); }
		}
	}

	public class ParticleSystem : Component
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		internal bool isPlaying;

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	public class AudioListener : Behaviour
	{
	}

	// No clips are held, so Play finds none, as Unity reports for a missing clip.
	public class Animation : Behaviour
	{
		public bool Play(string animation)
		{
			return false;
		}
	}
}
