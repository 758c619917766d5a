// Stand-in for WWWHelper, a widely copied community helper script (not part of the engine): a
// MonoBehaviour singleton, kept across scenes, whose get(id, url, delay) waits the delay, runs a WWW for
// the url and raises OnHttpRequest(id, www) when the request is done (with or without an error).
using System.Collections;
using UnityEngine;

public class WWWHelper : MonoBehaviour
{
	public delegate void HttpRequestDelegate(int id, WWW www);

	public event HttpRequestDelegate OnHttpRequest;

	private static WWWHelper _instance;

	public static WWWHelper Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("WWWHelper");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<WWWHelper>();
			}
			return _instance;
		}
	}

	public void get(int id, string url, float delay)
	{
		StartCoroutine(Request(id, url, delay));
	}

	private IEnumerator Request(int id, string url, float delay)
	{
		if (delay > 0.0f)
			yield return new WaitForSeconds(delay);

		WWW www = new WWW(url);
		yield return www;

		HttpRequestDelegate handler = OnHttpRequest;
		if (handler != null)
			handler(id, www);
	}
}
