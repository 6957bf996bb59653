/*
 * Loads scenes packed as asset bundles that sit next to the page URL and reports progress through
 * static events. LoadLevel downloads the bundle and switches scene straight away. LoadLevelAsync
 * downloads it and starts a scene load held back from activation, and Update then reports progress
 * each frame, allows activation at 0.9, raises OnLoadCompleted and unloads the bundle. The shared
 * download and operation fields show that a load is running, and the async path refuses to start
 * while either is set.
 */
using UnityEngine;
using System.Collections;

public class LoadManager : MonoBehaviour
{
	#region Events
	public delegate void LoadManagerHandler(float progress);
	public static event LoadManagerHandler OnLoadStarted;
	public static event LoadManagerHandler OnLoadUpdated;
	public static event LoadManagerHandler OnLoadCompleted;
	#endregion
	
	private static LoadManager m_instance;
	
	private float m_progress;
	
	private WWW m_wwwDownload;
	private AssetBundle m_asyncLoadedAssetBundle;
	private AsyncOperation m_asyncOperation;
	
	//--------------------------------------------------------
	#region Properties
	public static LoadManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("LoadManager");
				m_instance = go.AddComponent<LoadManager>();
				go.AddComponent<DontDestroyOnLoad>();
			}
			
			return m_instance;
		}
	}
	
	public float LoadProgress
	{
		get
		{
			// While an async load runs, this reads its live progress. Otherwise it returns the
			// last value it saw.
			if (m_asyncOperation != null)
			{
				m_progress = m_asyncOperation.progress;
			}
			
			return m_progress;
		}
	}
	
	public bool Loading
	{
		get
		{
			return (m_asyncOperation != null);
		}
	}
	#endregion
	
	#region Load
	//--------------------------------------------------------
	public void LoadLevel(string name)
	{
		StartCoroutine(LoadStreamedLevel(name));
	}
	
	//--------------------------------------------------------
	public void LoadLevelAsync(string sceneName)
	{
		StartCoroutine(LoadStreamedLevelAsync(sceneName));
	}
	#endregion
	
	#region IEnumerators
	//--------------------------------------------------------
	public IEnumerator LoadStreamedLevel(string sceneName)
	{
		Debug.Log("LoadStreamedLevel");
		
		// Every path segment containing ".unity3d" is dropped and the rest are rejoined with "/",
		// so a page URL ending in a .unity3d file becomes its folder with a trailing slash.
		string[] urlArray = Application.absoluteURL.Split('/');
		string url = string.Empty;
		
		for (int i = 0; i < urlArray.Length; i++)
		{
			string piece = urlArray[i];
			if (piece.Contains(".unity3d")) continue;
			
			url += piece + "/";
		}
		
		Debug.Log("url:" + url);
		
		// The cache version is fixed at 1, so a bundle that is already cached is reused instead of
		// downloaded again.
		m_wwwDownload = WWW.LoadFromCacheOrDownload(url + sceneName + ".unity3d", 1);
		yield return m_wwwDownload;
		
		if (m_wwwDownload.error != null)
		{
			Debug.LogError(m_wwwDownload.error);
			m_wwwDownload = null;
			yield break;
		}
		
		AssetBundle bundle = m_wwwDownload.assetBundle;
		Application.LoadLevel(sceneName);
		// Unload(false) releases the bundle but keeps the objects already loaded from it.
		bundle.Unload(false);
		m_wwwDownload = null;
	}
	
	//--------------------------------------------------------
	public IEnumerator LoadStreamedLevelAsync(string sceneName)
	{
		Debug.Log("LoadStreamedLevelAsync");
		
		// Only one async load may run at a time. A second request is logged and ignored.
		if (m_asyncOperation != null || m_wwwDownload != null)
		{
			Debug.Log("Failed to start load for " + sceneName + ". An asynchronous load is already in progress");
			yield break;
		}
		
		string[] urlArray = Application.absoluteURL.Split('/');
		string url = string.Empty;
		
		for (int i = 0; i < urlArray.Length; i++)
		{
			string piece = urlArray[i];
			if (piece.Contains(".unity3d")) continue;
			
			url += piece + "/";
		}
		
		Debug.Log("url:" + url);
		
		m_wwwDownload = WWW.LoadFromCacheOrDownload(url + sceneName + ".unity3d", 1);
		yield return m_wwwDownload;
		
		if (m_wwwDownload.error != null)
		{
			Debug.LogError(m_wwwDownload.error);
			m_wwwDownload = null;
			yield break;
		}
		
		AssetBundle bundle = m_wwwDownload.assetBundle;
		m_asyncLoadedAssetBundle = bundle;
		m_asyncOperation = Application.LoadLevelAsync(sceneName);
		// Activation is held back so that Update, not the load itself, decides when the new scene
		// takes over.
		m_asyncOperation.allowSceneActivation = false;
		
		if (OnLoadStarted != null)
		{
			OnLoadStarted(m_asyncOperation.progress);
		}
	}
	#endregion
	
	//--------------------------------------------------------
	public void Update()
	{
		// Download progress is reported while the bundle is being fetched.
		if (m_wwwDownload != null)
		{
			if (OnLoadUpdated != null)
			{
				OnLoadUpdated(m_wwwDownload.progress);
			}
		}
		
		if (m_asyncOperation != null)
		{
			if (OnLoadUpdated != null)
			{
				OnLoadUpdated(m_asyncOperation.progress);
			}
			
			// A load with activation blocked stops at 0.9, so reaching it means loading has
			// finished and activation can now be allowed.
			if (m_asyncOperation.progress >= 0.9f)
			{
				m_asyncOperation.allowSceneActivation = true;
			}
			
			if (m_asyncOperation.isDone)
			{
				if (OnLoadCompleted != null)
				{
					OnLoadCompleted(m_asyncOperation.progress);
				}
				
				// Clearing the operation makes Loading false and lets the next async load start.
				m_asyncOperation = null;
				
				if (m_asyncLoadedAssetBundle != null)
				{
					m_asyncLoadedAssetBundle.Unload(false);
					m_asyncLoadedAssetBundle = null;
					m_wwwDownload = null;
				}
			}
		}
	}
}
