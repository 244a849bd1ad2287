/*
 * Holds a Height value and retags its own object "Obstacle" on Start.
 */
using UnityEngine;

public class JumpHeight : MonoBehaviour {
	
	public float Height = 1.0f;

	void Start(){
		gameObject.tag = "Obstacle";
	}
}
