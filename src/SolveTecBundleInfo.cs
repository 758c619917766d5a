using System;
using System.Collections.Generic;
using UnityEngine;

public class SolveTecBundleFileInfo
{
	// 프리로딩 파일 if true
	public bool IsPreLoad;
	// 파일 이름 
	public string Name;
	// 파일 Url
	public string Url;
	// 버전 
	public int Version;
}

/// <summary>
/// The file dictionary starts empty, so an empty file list gives zero entries rather than null.
/// </summary>
public class SolveTecBundleInfo
{
	// AsssetBundle 빌드 버전 
	public int PatchVersion;
	
	// 파일 목록
	public Dictionary <string, SolveTecBundleFileInfo> AssetBundleFileInfos = new Dictionary <string, SolveTecBundleFileInfo>();
	
	// 메이져 버전
	public int MajerVersion;
	// 마이너 버전
	public int MinorVersion;
	
	// 리소스 버전
	public int ResourceVersion;
	// 리소스 버전 스트링
	public string ResourceVersionString;
	
}
