/*
 * Drives a tutorial creature that the player taps to hunt. Start caches the Animator and puts the
 * creature at rest. Each tap in OnMouseDown counts a hunt, plays sounds and effects and advances
 * the tutorial conversations, and the first tap after limitHuntedTimes hunts destroys the
 * creature. Once it has been tapped, Update keeps turning it on the horizontal plane toward where
 * the camera stood at the first tap. Every state change goes through SetState, which feeds the
 * Animator's integer parameter.
 */
using UnityEngine;

public class TutorialTsukumon : MonoBehaviour
{
	public const string STR_STATE_INDEX = "state";
	public float rotateSpeed = 4;
	public int limitHuntedTimes = 4;
	
	private Animator mAnim;
	private Transform mTrans;

    private TsukumonState currentState;
    private int huntedTimes = 0;
    private bool beHunted = false;
	public Vector3 moveDirection;
    public bool tutorialHoldMove = false;
    public bool tutorialFindTsukumon = false;
	
	void Start()
	{
		mAnim = GetComponent<Animator>();
		mTrans = transform;
		Rest();
	}

    void OnMouseDown()
    {
        SingletonMono<MoveCamera>.Instance.SetTarget(gameObject);

        if (tutorialFindTsukumon)
        {
            ManualSingletonMono<TutorialController>.Instance.HideTipButton();
            ManualSingletonMono<TutorialController>.Instance.HideSlideMoveTip();
        }

		// Only the first tap locks on, and it also falls through to the hunt branch below. With
		// limitHuntedTimes at 4, taps one to four count hunts and the fifth destroys the creature.
		if(huntedTimes == 0)
        {
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.LOCKON);
			beHunted = true;
			moveDirection =  (SingletonMono<MoveCamera>.Instance.transform.position-mTrans.position).normalized;
            // Zeroing y keeps the turn in Update to yaw only; the vector is not renormalized,
            // which LookRotation does not need.
            moveDirection.y = 0;
            SingletonMono<SurpriseFX>.Instance.Attach(mTrans);
            if (tutorialHoldMove)
            {
                ManualSingletonMono<TutorialController>.Instance.ShowConversation5();
            }
        }


		if (huntedTimes < limitHuntedTimes)
        {
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.HUNT_TAP);
            Hunted();
			huntedTimes++;
            ManualSingletonMono<RoomManager>.Instance.ShowHuntedEffect(mTrans.position);
            if (huntedTimes > 1 && tutorialHoldMove)
            {
                ManualSingletonMono<TutorialController>.Instance.ShowConversation6();
            }
            if (tutorialFindTsukumon)
            {
                ManualSingletonMono<TutorialController>.Instance.ShowConversation10();
            }
		}
        else
        {
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.HUNTED);
            ManualSingletonMono<RoomManager>.Instance.ShowDisappearEffect(mTrans.position);
			SingletonMono<SurpriseFX>.Instance.Detach();
			// Destroy takes effect at the end of the frame, so the tutorial calls after it still
			// run.
			Destroy(gameObject);

            if (tutorialHoldMove)
            {
                ManualSingletonMono<TutorialController>.Instance.ShowConversation7();
            }
            if (tutorialFindTsukumon)
            {
                ManualSingletonMono<RoomManager>.Instance.CreatePoint(TsukumonService.GetTsukumon(1).Point);
                ManualSingletonMono<TutorialController>.Instance.ShowConversation11();
            }
        }
    }
	
	public void Walk(bool forceStuckWalk = false)
    {
        SetState(TsukumonState.WALK);
    }

    public void Hunted()
    {
        SetState(TsukumonState.HUNTED);
    }

    public void Rest()
    {
        SetState(TsukumonState.REST);
    }

    public void Stop()
    {
        SetState(TsukumonState.STOP);
    }

    private void SetState(TsukumonState state)
    {
        mAnim.SetInteger(STR_STATE_INDEX, (int)state);
        currentState = state;
    }

	void Update()
    {
		if(beHunted)
        {
            // Clamp01 caps the slerp factor at 1, so a long frame snaps straight to the target
            // rotation instead of overshooting.
            mTrans.rotation = Quaternion.Slerp(mTrans.rotation, Quaternion.LookRotation(moveDirection, Vector3.up),  Mathf.Clamp01(rotateSpeed * Time.deltaTime));
		} 
	}
}
