/*
 * Each frame, places this object at the follow target's local x, its local y raised by offset, and
 * a fixed local z of -50.
 */
using UnityEngine;

public class SlideTrail : MonoBehaviour {
	public Transform followTarget;
	Transform mTrans;

	public float offset;

	// Update is called once per frame
	void Update () 
	{
		if (mTrans == null)
		{
			mTrans = transform;
		}

		mTrans.localPosition = new Vector3(followTarget.localPosition.x, followTarget.localPosition.y + offset, -50);
	}
}
