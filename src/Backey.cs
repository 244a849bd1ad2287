using UnityEngine;

public class Backey : MonoBehaviour {

	/// <summary>
	/// Takes NGUI's click message on its object and does nothing with it.
	/// </summary>
	void OnClick () {
  }
}
