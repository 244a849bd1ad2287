using UnityEngine;
using System.Collections;
using System;

public class TextureLoader : MonoBehaviour {
	
	public IEnumerator Load (string url, Action<Texture> result)
	{	
		// Paths get a file scheme so WWW reads from the device; collapsing four slashes handles
		// paths that already start with one.
		url = "file:///" + GameUtil.normalizePath (url, true);
		url = url.Replace ("////", "///");
		Logger.d (url);
		Texture t = ExternalTextureCache.Get (url);
		// A cache hit also ends this single-use loader.
		if (t != null) {
			result.Invoke (t);
			Destroy (gameObject);
			yield break;
		}
		WWW w = new WWW (url);
		yield return w;
		if (string.IsNullOrEmpty (w.error)) {
			// Each read of w.texture makes a new texture, so the cached one is the one delivered.
			Texture2D texture = w.texture;
			ExternalTextureCache.Cache (url, texture);			
			result.Invoke (texture);
		} else {	
			Logger.d (w.error);
			result.Invoke (null);
		}
		w.Dispose ();
		// Each loader is single use and removes its own GameObject after a download.
		Destroy (gameObject);
	}

	public static TextureLoader CreateLoader() {		
		GameObject temp = new GameObject ();
		DontDestroyOnLoad (temp);
		return temp.AddComponent<TextureLoader> ();
	}
}
