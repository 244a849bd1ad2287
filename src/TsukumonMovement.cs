/*
 * Moves the creature each frame from the state the TsukumonController publishes: its walk speed,
 * direction, state, hunted and jump flags. It steers a CharacterController and also handles
 * turning, jump impulse and gravity.
 */
using UnityEngine;

[RequireComponent(typeof(TsukumonController))]
public class TsukumonMovement : MonoBehaviour {
	Transform mTrans;
	Animator mAnim;
	CharacterController mController;
	TsukumonController mTsukumon;

	float curSpeed;
	Vector3 moveDirection = Vector3.zero;

	void Start () 
	{
		mTrans = transform;
		mAnim = GetComponent<Animator>();
		mController = GetComponent<CharacterController>();
		mTsukumon = GetComponent<TsukumonController>();
	}

	void Update () 
	{
		if (mController.isGrounded)
		{
			// Target speed is half the walk speed, for example 0.25 → 0.125. An active magic with
			// a positive speed factor scales it; otherwise fever time doubles it.
			float speed = mTsukumon.walkSpeed * 0.5f;
            if (MagicManager.Instance.CurrentMagic != null && MagicManager.Instance.CurrentMagic.TsukumonSpeedFactor > 0)
            {
                speed *= MagicManager.Instance.CurrentMagic.TsukumonSpeedFactor;
            }
            else if (TimeManager.Instance.IsFeverTime)
            {
                speed *= 2f;
            }
            if (mTsukumon.currentState == TsukumonState.WALK)
            {
                // Eases toward the target speed while walking; any other state stops the creature
                // at once.
                curSpeed = Mathf.Lerp(curSpeed, speed, Time.deltaTime);
            }
            else
            {
                curSpeed = 0;
            }

			// Reloading the direction here each grounded frame also resets the vertical speed, so
			// gravity only builds up while the creature is airborne.
			moveDirection = mTsukumon.moveDirection;
			// While locked on, speed is zero, so this is the only rotation; it turns the creature
			// toward the camera direction set on the first tap.
			if (mTsukumon.beHunted)
			{
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, Quaternion.LookRotation(moveDirection, Vector3.up), Mathf.Clamp01(mTsukumon.rotateSpeed * Time.deltaTime));
			}
			moveDirection *= curSpeed;
			if (moveDirection != Vector3.zero)
			{
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, Quaternion.LookRotation(moveDirection, Vector3.up), Mathf.Clamp01(mTsukumon.rotateSpeed * Time.deltaTime));
			}

			if (mTsukumon.isJumping && mTsukumon.isJumpable)
			{
				// The jump impulse is twice the jump height, for example 2 → 4 units per second
				// upward.
				moveDirection.y = mTsukumon.jumpHeight * 2;
			}
		}
		else
		{
			if (mTsukumon.isJumping)
			{
				// In the air during a jump, horizontal speed is 1.5 times the eased speed.
				moveDirection.x = mTsukumon.moveDirection.x * curSpeed * 1.5f;
				moveDirection.z = mTsukumon.moveDirection.z * curSpeed * 1.5f;
			}
		}
		moveDirection.y -= mTsukumon.gravity * Time.deltaTime;

		mController.Move(moveDirection * Time.deltaTime);
	}
}
