/*
 * Shows the local user's profile image in a UITexture, falling back to BaseTexture when the URL is
 * null or empty. Start asks the texture manager once. While WaitTexture is set, Update asks again
 * each frame until it gets a texture or finds the URL empty, and then replaces the fallback.
 */
using UnityEngine;

public class YMUIKakaoPlayerInfo : MonoBehaviour {
public UITexture			urlObject;
public Texture2D				BaseTexture;
bool						WaitTexture;
	// Use this for initialization
	void Start () {
		WaitTexture			 = true;

		if (KakaoLocalUser.Instance.profileImageUrl == null)
		{
			urlObject.mainTexture = BaseTexture;
			return;
		}

		if (KakaoLocalUser.Instance.profileImageUrl.ToString().Length <= 0)
		{
			urlObject.mainTexture = BaseTexture;
		}
		else
		{
			urlObject.mainTexture = YMWWWTexutreManager.GetInstance().GetWWWTexture(KakaoLocalUser.Instance.profileImageUrl);
		}

		// 아무것도 없는 경우.
		if (urlObject.mainTexture == null)
		{
			urlObject.mainTexture = BaseTexture;
		}
	}

	void Update()
	{
		if (KakaoLocalUser.Instance.profileImageUrl == null)
		{
			return;
		}

		if (WaitTexture == true)
		{
			if (KakaoLocalUser.Instance.profileImageUrl.ToString().Length <= 0)
			{
				urlObject.mainTexture = BaseTexture;
				WaitTexture			 = false;
			}
			else
			{
				Texture2D WWWTexture = YMWWWTexutreManager.GetInstance().GetWWWTexture(KakaoLocalUser.Instance.profileImageUrl);
				if (WWWTexture != null)
				{
					WaitTexture			 = false;
					urlObject.mainTexture = WWWTexture;
				}
			}
		}
	}
}
