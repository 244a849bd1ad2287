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
		// Cache hits return without disposing or destroying this loader object.
		if (t != null) {
			result.Invoke (t);
			yield break;
		}
		WWW w = new WWW (url);
		yield return w;
		if (string.IsNullOrEmpty (w.error)) {
			ExternalTextureCache.Cache (url, w.texture);			
			result.Invoke (w.texture);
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
		TextureLoader loader = temp.AddComponent<TextureLoader> ();
		return loader;
	}
}
