/*
 * Builds a fingerprint of the running Android app and exposes it as Hash. Initialize starts a
 * coroutine on the manager-of-managers that gathers three parts: hex hash codes of the signing
 * certificates, an SHA-1 of libunity.so from the native library directory, and an MD5 of
 * classes.dex read from inside the APK. These parts are joined with a fixed salt and MD5-hashed
 * into Hash, which stays null until the coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class YMHackManager : YMManager
{

	public string Hash
	{
		get;
		internal set;
	}

	public string HashSignature
	{
		get;
		internal set;
	}

	private string HashDex
	{
		get;
		set;
	}
	private string HashSo
	{
		get;
		set;
	}

	private string salt
	{
		get
		{
			return "salt";
		}
	}


	private static YMHackManager instance;

	public YMHackManager()
	{
		instance = this;
	}

	public static YMHackManager GetInstance()
	{
		if( instance == null ) Debug.LogError("New YMHackManager()");
		return instance;
	}


	public override bool Initialize()
	{
		// Initialize returns before the hash exists, so code reading Hash right after startup sees
		// it unset.
		YMManagerOfManager.GetInstance().StartCoroutine( GetHash() );
		
		return true;
	}

	

	private IEnumerator GetHash()
	{
		this.RefreshSignature ();
		
		this.RefreshSoHash ();

		// The dex hash is awaited because it yields on a WWW request. The signature and .so hashes
		// were computed synchronously just before it.
		yield return YMManagerOfManager.GetInstance().StartCoroutine( this.RefreshClassDex () );

		// The parts are joined in the order signature, dex, .so, salt. Changing that order or any
		// part gives a different MD5.
		string hashString = this.HashSignature + this.HashDex + this.HashSo + this.salt;

		byte[] textBytes = UTF8Encoding.UTF8.GetBytes(hashString);
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] ByteHash = md5.ComputeHash (textBytes);
	
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < ByteHash.Length; i++)
		{
			// The x2 format writes each byte as two lowercase hex digits, so the 16-byte MD5
			// becomes 32 characters.
			sb.Append(ByteHash[i].ToString("x2"));
		}
		this.Hash = sb.ToString();

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.Hack ,"hashSignature : " + this.HashSignature );
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.Hack ,"hashDex : " + this.HashDex );
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.Hack ,"hashSo : " + this.HashSo );
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.Hack ,"HASH : " + this.Hash );
	}

	private void RefreshSignature()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		string pkgname = currentActivity.Call<string>("getPackageName");
		// Flag 64 is PackageManager.GET_SIGNATURES, which fills the signatures array read on the
		// next line.
		AndroidJavaObject pkginfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", pkgname, 64);
		AndroidJavaObject[] signatures = pkginfo.Get<AndroidJavaObject[]>("signatures");


		this.HashSignature = string.Empty;
		foreach (var item in signatures)
		{
			// Each signature's Java hashCode is appended as uppercase hex with no separator, e.g.
			// 255 then 16 gives FF10.
			this.HashSignature += item.Call<int>("hashCode").ToString("X");
		}
	}

	private IEnumerator RefreshClassDex()
	{
		string urlScheme = "jar:file://";
		string apkPath = Application.dataPath;
		string separator = "!/";
		
		string entry = "classes.dex";

		string url = urlScheme + apkPath + separator + entry; 
	
		
		WWW www = new WWW(url);
		yield return www;
		
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] ByteHash = md5.ComputeHash(www.bytes);
		
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < ByteHash.Length; i++)
		{
			sb.Append(ByteHash[i].ToString("x2"));
		}
		this.HashDex = sb.ToString();

	}

	private void RefreshSoHash()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject appInfo = currentActivity.Call<AndroidJavaObject>("getApplicationInfo");		
		string nativeLibDir = appInfo.Get<string>("nativeLibraryDir");
		
		string targetSoPath = System.IO.Path.Combine(nativeLibDir, "libunity.so");
	
		
		Stream stream = new FileStream(targetSoPath, FileMode.Open, FileAccess.Read); 
		SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();

		// SHA-1 yields 20 bytes, so HashSo is 40 hex characters, unlike the 32-character MD5
		// parts.
		byte[] ByteHash = sha.ComputeHash(stream);
		stream.Close ();
		

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < ByteHash.Length; i++)
		{
			sb.Append(ByteHash[i].ToString("x2"));
		}
		this.HashSo = sb.ToString();
	}
}
