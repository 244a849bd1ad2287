/*
 * Drives one album slot. Set shows a photo with a diffuse shader and keeps its id, Clear shows the
 * default image with an additive shader and id -1, and Unload drops the texture before a page
 * reload. A click opens the delete confirmation while a photo is queued for replacement, and
 * otherwise opens sharing for filled slots.
 */
using UnityEngine;

public class AlbumItemUI : MonoBehaviour {
	private Renderer _renderer;
	public UILabel label;

	public int Id;
	
	public void Set(Texture texture, AlbumItem ai) {
		if(_renderer == null) {
			_renderer = GetComponent<Renderer>();
		}
		_renderer.material.shader = Shader.Find("Mobile/Diffuse");
		_renderer.material.mainTexture = texture;
		label.text = ai.CapturedDate;
		Id = ai.Id;
	}
	
	public void Clear() {
		Id = -1;
		if(_renderer == null) {
			_renderer = GetComponent<Renderer>();
		}
		_renderer.material.shader = Shader.Find("Mobile/Particles/Additive");
		_renderer.material.mainTexture = AlbumHandler.Instance.defaultImg;
		label.text = "";
	}

	public void Unload() {
		if(_renderer == null) {
			_renderer = GetComponent<Renderer>();
		}
		_renderer.material.mainTexture = null;
	}

	private void OnClick() {
		AlbumHandler.Instance.SelectedItem = this;
		if(AlbumHandler.Instance.ReplaceQueue != null) {
			UIManager.Instance.ShowDialog(DialogName.UIConfirmDeleteImage, null);
		} else if (Id > -1) {
			UIManager.Instance.ShowDialog(DialogName.UIShareAlbum, Id);
		}
	}
}
