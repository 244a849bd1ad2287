/*
 * Each frame until a target is cached, finds a "Tsukumon"-tagged object, then keeps this transform
 * facing it.
 */
using UnityEngine;

public class RadarController : MonoBehaviour {

	private Transform target;

	void Update () {
		if (target == null) {
			GameObject go = GameObject.FindGameObjectWithTag ("Tsukumon");
			if (go != null) {
				target = go.transform;
			}
		}

		if (target != null) {
			transform.LookAt (target.position);
		}
	
	}
}
