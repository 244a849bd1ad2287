/*
 * Drives a touch-controlled camera rig. Update turns mouse or touch input into swipe offsets from
 * the press point and moves or turns the rig, and LateUpdate eases rotations and places screen
 * overlays. A short, still press becomes a hold, which pushes the rig forward; otherwise a
 * vertical swipe slides the rig and a horizontal swipe turns it. SetTarget locks onto an object,
 * after which sliding approaches it and turning orbits it, and SetNewTarget marks a second object.
 * Collisions switch movement from direct translation to rigidbody velocity, and room-change
 * prompts fade in by distance while the rig faces a door.
 */
using UnityEngine;

public class MoveCamera : SingletonMono<MoveCamera> {
	/// <summary>
	/// Name of the child transform looked up on a target to place the aiming mark and the new mark.
	/// </summary>
	public const string LOCK_MARK = "lockon";
	/// <summary>
	/// The aiming mark is hidden at or below this distance. It is also subtracted in every fade
	/// alpha, so each fade reaches zero before the rig gets that close.
	/// </summary>
	public const float MIN_DISTANCE = 0.3f;
	/// <summary>
	/// Divides horizontal swipe pixels into degrees of yaw per frame when no target is set.
	/// </summary>
	public const float TOUCH_RAY_DISTANCE = 200f;

    public Camera worldCamera;
    public Camera guiCamera;
    /// <summary>
    /// Recomputed each Update as Time.timeScale times 1.5 and used as a divisor of deltaTime
    /// throughout, so at timeScale 1 all eased and timed motion runs at two thirds of its nominal
    /// rate.
    /// </summary>
    public float timeSpeed = 1f;
    /// <summary>
    /// Overwritten on every hold frame by the distance rule in Update, so the inspector value only
    /// matters before the first hold.
    /// </summary>
    public float moveSpeed = 1000f;
    /// <summary>
    /// Hold threshold in scaled time. With timeSpeed 1.5, the press must stay within 10 pixels for
    /// 0.3 real seconds.
    /// </summary>
    public float holdTime = 0.2f;
    public GameObject pointPrefab;
    public UIWidget pointArea;
    public bool lockMove;
    public bool lockRotate;
    public float cameraAngle;
    public Vector3 instantPos;
    public Vector3 Position {
        get {
            return mTransform.position;
        }
    }
	public Vector4 retristicArea;
	public GameObject target;
	public GameObject newTarget;
	/// <summary>
	/// Set to zero when there is no target, and several branches treat zero as meaning no target.
	/// </summary>
	public float distanceToTarget;
	public float distanceToEntranceDoor;
	public float distanceToKitchenDoor;
	public float distanceToMainDoor;
    public GameObject touchMark;
    public GameObject holdMark;
    public GameObject aimingMark;
    public GameObject aimingOffBtn;
    public GameObject newMark;
    public bool isHold;
	public AudioClip collisionSound;
	public bool isHit;
	
	/// <summary>
	/// Screen position of the press. Swipe values are offsets from it, not per-frame deltas, so a
	/// finger held off-centre keeps moving the rig every frame.
	/// </summary>
	Vector3 touchDownPos;
	float swipeDistanceX;
	float swipeDistanceY;
	float holdCountTimer;
	/// <summary>
	/// Alpha of the hold arrow. It is set to 1 when a hold starts and faded in HoldMove.
	/// </summary>
	float arrowAlpha;
	private Transform targetTrans;
	private Transform newTargetTrans;
	/// <summary>
	/// Shared by SetTarget and SetNewTarget, so whichever ran last decides where both marks are
	/// drawn; targetTsukumon is shared the same way.
	/// </summary>
	private Transform lockOnTrans;
	public Transform doorEntrance;
	public Transform doorKitchen;
	public Transform doorRoomMain;
	UIPanel panMoveRoomEntrance;
	UIPanel panMoveRoomKitchen;
	UIPanel panMoveRoomMain;
	private UIWidget widHoldMark;
	private UIWidget widAimMark;
	private UIWidget widNewMark;
	/// <summary>
	/// Stays false until Enable runs 0.25 seconds after Start, so Update and LateUpdate ignore
	/// input until then.
	/// </summary>
	private bool isEnable;
	public GameObject moveRoomEntrance;
	public GameObject moveRoomKitchen;
	public GameObject moveRoomMain;
	private RaycastHit mHit;
	private Transform mTransform;
	private Transform camTransform;
	private TsukumonController targetTsukumon;

	/// <summary>
	/// Decided on the press frame only and kept for the whole drag.
	/// </summary>
	public bool lastTouchIsUI;

	public void Enable() {
		isEnable = true;
	}
	
	void Start() {
		Invoke("Enable", 0.25f);

		camTransform = worldCamera.transform;
		mTransform = transform;
		widHoldMark = holdMark.GetComponent<UIWidget>();
		widAimMark = aimingMark.GetComponent<UIWidget>();
		widNewMark = newMark.GetComponent<UIWidget> ();
		
		// Only the room-change panels that belong to the current room are cached; LateUpdate reads
		// the ones for the matching room.
		if (RoomManager.Instance.currentRoom == RoomType.ROOM_MAIN) {
			panMoveRoomKitchen = moveRoomKitchen.GetComponent<UIPanel> ();
			panMoveRoomEntrance = moveRoomEntrance.GetComponent<UIPanel>();
		} else if(RoomManager.Instance.currentRoom != default(RoomType) && RoomManager.Instance.currentRoom != RoomType.FESTIVAL) {
			panMoveRoomMain = moveRoomMain.GetComponent<UIPanel>();
		}
		
		holdMark.SetActive(false);
		touchMark.SetActive(false);
		aimingMark.SetActive(false);
	}
	
	void Update() {
		// Refreshed before the lock check so LateUpdate also sees the current value.
		timeSpeed = Time.timeScale * 1.5f;
		if(lockMove || !isEnable) {
			return;
		}
		
		if(Input.GetMouseButtonDown(0)) {
			// A press over NGUI objects on the UI or POINT_RENDERER layers is flagged, so the drag
			// that follows does not move the camera.
			if(UICamera.hoveredObject != null) {
                if (UICamera.hoveredObject.layer == LayerMask.NameToLayer("UI") || UICamera.hoveredObject.layer == LayerMask.NameToLayer("POINT_RENDERER")) {
					lastTouchIsUI = true;
				} else {
					lastTouchIsUI = false;
				}
			} else {
				lastTouchIsUI = false;
			}
		}
		
		if(Input.GetMouseButton(0)) {
			// While the button is held over UI or a special dialog, the rest of Update is skipped,
			// including the distance updates. The release frame still runs, because GetMouseButton
			// is false on that frame.
			if(UIManager.Instance.IsAnySpecialDialogShow() || lastTouchIsUI) {
				return;
			}
		}
		
		/*--------------touch down---------------*/
		if(Input.GetMouseButtonDown(0)) {
			touchDownPos = Input.mousePosition;
			holdCountTimer = 0f;
			touchMark.SetActive(true);
		}
		
		/*--------------touching-----------------*/
		if (Input.GetMouseButton(0)) {
			// The hold timer only grows while the pointer stays within 10 pixels of the press, and
			// it stops once it reaches holdTime. Moving away freezes the timer without resetting
			// it.
			if(Vector3.Distance(touchDownPos, Input.mousePosition) <= 10f && holdCountTimer < holdTime) {
				holdCountTimer += Time.deltaTime / timeSpeed;
				
				if(holdCountTimer >= holdTime) {
					isHold = true;
					holdMark.SetActive(true);
					arrowAlpha = 1f;
					touchMark.SetActive(false);
				}
			}
			
			swipeDistanceX = Input.mousePosition.x - touchDownPos.x;
			swipeDistanceY = Input.mousePosition.y - touchDownPos.y;
			
			if(isHold) {
				// Hold speed is 1 when there is no target or the target is farther than 1 unit;
				// otherwise it is the distance cubed. At 0.5 units the rig moves at 0.125 of its
				// normal speed.
				moveSpeed = distanceToTarget <= 0f || distanceToTarget > 1f? 1f: Mathf.Pow(distanceToTarget, 3f);
				HoldMove();
			} else {
				// Upward swipes toward a target within 1 unit are damped by the distance squared,
				// and cut to zero at 0.15 units or less. For example, a 100 pixel swipe at 0.5
				// units becomes 25.
				if(distanceToTarget != 0f && swipeDistanceY > 0f && distanceToTarget <= 1f) {
					swipeDistanceY = distanceToTarget > 0.15f? swipeDistanceY * Mathf.Pow(distanceToTarget, 2f): 0f;
				}
				
				SlideMove();
			}

			if (!lockRotate) {
				if (target == null) {
					// Without a target, a 100 pixel horizontal swipe yaws the rig 0.5 degrees per
					// frame.
					mTransform.Rotate (0f, swipeDistanceX / TOUCH_RAY_DISTANCE, 0f);
				} else {
					if(distanceToTarget != 0f) {
							// With a target, the rig orbits the target's up axis, and turns faster
							// when closer because of the 0.1 / distance factor. The zero check
							// avoids dividing by zero.
							mTransform.RotateAround (targetTrans.position, targetTrans.up, -swipeDistanceX * Time.deltaTime / timeSpeed * (0.1f / distanceToTarget));
					}
				}
			}
		}
		
		/*----------------touch up---------------*/
		if (Input.GetMouseButtonUp(0)) {
			if(isHold) {
				// During the tutorial's hold step, the hold survives the release and stays active.
				if(ManualSingletonMono<TutorialController>.Instance == null ||
				   (ManualSingletonMono<TutorialController>.Instance != null && !ManualSingletonMono<TutorialController>.Instance.tutorialHoldMove)) {
					isHold = false;
					widHoldMark.color = new Color(1, 1, 1, 1);
					holdMark.SetActive(false);
				}
			}
			
			// Clears any velocity set while colliding, so the rig stops when the finger lifts.
			rigidbody.velocity = Vector3.zero;
			touchMark.SetActive(false);
		}
		
		// Runs after movement, so LateUpdate sees the distance for this frame's position.
		if(target != null) {
			distanceToTarget = Vector3.Distance(mTransform.position, targetTrans.position);
		} else {
			distanceToTarget = 0f;
		}

		if(RoomManager.Instance.currentRoom == RoomType.ROOM_MAIN) {
			if(doorEntrance != null) {
				distanceToEntranceDoor = Vector3.Distance(mTransform.position, doorEntrance.position);
			}
			if(doorKitchen != null) {
				distanceToKitchenDoor = Vector3.Distance(mTransform.position, doorKitchen.position);
			}
		} else if(RoomManager.Instance.currentRoom != default(RoomType) && RoomManager.Instance.currentRoom != RoomType.FESTIVAL) {
			distanceToMainDoor = Vector3.Distance(mTransform.position, doorRoomMain.position);
		}
	}
	
	private void HoldMove() {
		if(isHit) {
			// While touching a collider, the push goes through rigidbody velocity along the rig's
			// up vector, scaled by swipeDistanceY / 5, instead of a direct translate.
			rigidbody.velocity = mTransform.up * Time.deltaTime / timeSpeed * swipeDistanceY / 5f;
		} else {
			rigidbody.velocity = Vector3.zero;
			
			if(!lockRotate) {
				// A vertical swipe raises or lowers the rig: a 500 pixel offset moves it 0.1 units
				// per frame.
				mTransform.Translate(0f, swipeDistanceY / 5000f, 0f);
			}
			
			// Forward speed is 1.5 / timeSpeed * moveSpeed units per second, which is 1 unit per
			// second at timeScale 1 with moveSpeed 1.
			mTransform.Translate(0f, 0f, 1.5f * Time.deltaTime / timeSpeed * moveSpeed);
		}
		
		if(ManualSingletonMono<TutorialController>.Instance != null && ManualSingletonMono<TutorialController>.Instance.tutorialHoldMove) {
			arrowAlpha = 0f;
		} else {
			// Fades the arrow from 1 to 0 over 1.5 real seconds at timeScale 1. The value keeps
			// going negative while the hold lasts.
			arrowAlpha -= 1f * Time.deltaTime / timeSpeed;
		}
		
		widHoldMark.color = new Color(1, 1, 1, arrowAlpha);
		
	}
	
	private void SlideMove() {
		if(target == null) {
			if(isHit) {
				rigidbody.velocity = mTransform.forward * Time.deltaTime / timeSpeed * swipeDistanceY / 2f;
			} else {
				rigidbody.velocity = Vector3.zero;
				// A 150 pixel upward swipe with timeSpeed 1.5 moves the rig forward 1 unit per
				// second, and downward swipes move it backward.
				mTransform.Translate(0f, 0f, 1f * Time.deltaTime / timeSpeed * swipeDistanceY / 100f);
			}
		} else {
			// The step is swipeDistanceY / 10000 per frame, toward a point 0.1 above the target.
			// The negative step from a downward swipe makes MoveTowards move away from that point.
			mTransform.position = Vector3.MoveTowards(mTransform.position, targetTrans.position + Vector3.up * 0.1f, swipeDistanceY / 10000f);
		}
	}
	
	void LateUpdate() {
		if(lockMove || !isEnable) {
			return;
		}
        
        if(target == null) {
			// Without a target, the camera's pitch eases toward localPosition.y times cameraAngle,
			// so height sets the look-down angle. The rig's own pitch and roll ease back to zero,
			// keeping only its yaw.
			camTransform.rotation = Quaternion.Slerp(camTransform.rotation, Quaternion.Euler(mTransform.localPosition.y * cameraAngle,  camTransform.eulerAngles.y, camTransform.eulerAngles.z), (float)(Time.deltaTime / timeSpeed * 2d));
			mTransform.rotation = Quaternion.Slerp(mTransform.rotation, Quaternion.Euler(0f,  mTransform.localEulerAngles.y, 0f), Time.deltaTime / timeSpeed * 2f);
		} else  {
            if (targetTsukumon == null) {
                // With a target, the rig eases to face it, or to the TsukumonController's
                // CharacterCenter when there is one. Meanwhile the camera's local tilt eases back
                // to zero.
                mTransform.rotation = Quaternion.Slerp(mTransform.rotation, Quaternion.LookRotation((targetTrans.position - mTransform.position)), Time.deltaTime / timeSpeed * 3f);
            } else {
                mTransform.rotation = Quaternion.Slerp(mTransform.rotation, Quaternion.LookRotation((targetTsukumon.CharacterCenter - mTransform.position)), Time.deltaTime / timeSpeed * 3f);
            }
			worldCamera.transform.localRotation = Quaternion.Slerp(worldCamera.transform.localRotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime / timeSpeed * 2f);
		}

        if (target == null) {
			aimingMark.SetActive(false);
			aimingOffBtn.SetActive(false);
        } else {
			aimingOffBtn.SetActive(true);

			// Within MIN_DISTANCE the aiming mark is hidden. newMark is hidden here too, but the
			// block below may show it again in the same frame.
			if(distanceToTarget <= MIN_DISTANCE) {
				aimingMark.SetActive(false);
				if(newTarget != null) {
					newMark.SetActive(false);
				}
			} else {
				aimingMark.SetActive(true);
				// Alpha is distance / 2 - 0.3, so 1 unit gives 0.2 and 0.6 units gives zero: the
				// mark fades out as the rig nears.
				Color color = new Color(1, 1, 1, (distanceToTarget / 2f) - MIN_DISTANCE);
				widAimMark.color = color; 
				
				// The lock point goes from world to viewport to the GUI camera's world space, so
				// the 2D mark overlays the 3D point; z is flattened onto the GUI plane.
				Vector3 targetPosition = guiCamera.ViewportToWorldPoint(worldCamera.WorldToViewportPoint(lockOnTrans.position));
				targetPosition.y += 0.075f;
				targetPosition.z = 0f;
				aimingMark.transform.position = targetPosition;
				
				if(newTargetTrans != null && lockOnTrans != null && targetTsukumon != null) {
					newMark.SetActive(true);
					widNewMark.color = color;
				}
			}
        }

		if(newTargetTrans != null && lockOnTrans != null && targetTsukumon != null) {
			// newMark follows the lock point, 0.2 above it, only while the TsukumonController
			// reports itself visible.
			if(targetTsukumon.IsVisible) {
				if(!newMark.activeSelf) {
					newMark.SetActive(true);
				}
				
				Vector3 targetPosition = guiCamera.ViewportToWorldPoint(worldCamera.WorldToViewportPoint(lockOnTrans.position));
				targetPosition.y += 0.2f;
				targetPosition.z = 0f;
				newMark.transform.position = targetPosition;
			} else {
				if(newMark.activeSelf) {
					newMark.SetActive(false);
				}
			}
		} else {
			if(newMark.activeSelf) {
				newMark.SetActive(false);
			}
		}
		
		if(RoomManager.Instance.currentRoom == RoomType.ROOM_MAIN) {
			// A room-change prompt appears when its flag allows and the door lies within 60
			// degrees of the rig's forward. Alpha is distance / 6 - 0.3, so 6 units gives 0.7 and
			// 1.8 units gives zero.
			if(RoomManager.Instance.ShowMoveRoomKitchen && IsFacingAt(doorKitchen, 60f)) {
				if(!moveRoomKitchen.activeSelf) {
					moveRoomKitchen.SetActive(true);
				}
				
				panMoveRoomKitchen.alpha = (distanceToKitchenDoor / 6f) - MIN_DISTANCE;
			} else {
				if(moveRoomKitchen.activeSelf) {
					moveRoomKitchen.SetActive(false);
				}
			}
			
			if(RoomManager.Instance.ShowMoveRoomEntrance && IsFacingAt(doorEntrance, 60f)) {
				if(!moveRoomEntrance.activeSelf) {
					moveRoomEntrance.SetActive(true);
				}
				
				panMoveRoomEntrance.alpha = (distanceToEntranceDoor / 6f) - MIN_DISTANCE;
			} else {
				if(moveRoomEntrance.activeSelf) {
					moveRoomEntrance.SetActive(false);
				}
			}
		} else if(RoomManager.Instance.currentRoom == RoomType.ROOM_KITCHEN) {
			// In the kitchen, the prompt back to the main room follows the same angle and fade
			// rule, without a flag.
			if(IsFacingAt(doorRoomMain, 60f)) {
				if(!moveRoomMain.activeSelf) {
					moveRoomMain.SetActive(true);
				}
				panMoveRoomMain.alpha = (distanceToMainDoor / 6f) - MIN_DISTANCE;
			} else {
				if(moveRoomMain.activeSelf) {
					moveRoomMain.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// True when the angle between the rig's forward and the direction to tran is strictly below
	/// angle degrees; distance is ignored.
	/// </summary>
	bool IsFacingAt(Transform tran, float angle) {
		if(Vector3.Angle(mTransform.forward, tran.position - mTransform.position) < angle) {
			return true;
		}
		
		return false;
	}
	
	// The colliders touched now: isHit holds while any of them still touches.
	int hitCount;

	void OnCollisionEnter(Collision col) {
		// Any contact switches movement to rigidbody velocity until the last exit.
		hitCount++;
		isHit = true;

		// Any collider not tagged Tsukumon plays the obstacle sound.
		if(col.collider.tag != "Tsukumon") {
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.HIT_OBSTACLE);
		}
		
		// For these tags, the press point's Y moves to the current pointer, so swipeDistanceY
		// drops to zero on the next frame and the push into the obstacle stops until the finger
		// moves again.
		if(col.gameObject.tag == "Obstacle" || col.gameObject.tag == "Floor" || col.gameObject.tag == "ResetArea") {
			touchMark.transform.position = guiCamera.ScreenToWorldPoint(Input.mousePosition);
			touchDownPos.y = Input.mousePosition.y;
		}
	}
	
	void OnCollisionExit(Collision col) {
		// The count reaches zero only after every contact has exited, and only then does isHit
		// clear.
		isHit = --hitCount > 0;
	}
	
	public void SetTarget(GameObject target) {
		// The previous Tsukumon gets LockOff only when the target actually changes.
		if (targetTsukumon != null && target != this.target) {
			targetTsukumon.LockOff ();
		}
		
		this.target = target;
		
		// Passing null keeps the old cached transforms; the code that reads them checks target
		// first.
		if (this.target != null) {
			targetTrans = target.transform;
            targetTsukumon = target.GetComponent<TsukumonController>();
			lockOnTrans = targetTrans.FindChild(LOCK_MARK);
			// Measured at once, so the next frame's speed and orbit rules already use the new
			// distance.
			distanceToTarget = Vector3.Distance(mTransform.position, targetTrans.position);
		}
	}
	public void Unfocus() {
		// Does nothing while a tutorial controller exists.
		if(ManualSingletonMono<TutorialController>.Instance != null) {
			return;
		}
		
		if(target != null) {
			target.GetComponent<TsukumonController>().LockOff();
		}
		SetTarget(null);
	}
	
	public void SetNewTarget(GameObject newTarget) {
		this.newTarget = newTarget;
		
		if(this.newTarget != null) {
			// Overwrites targetTsukumon and lockOnTrans, which LateUpdate also uses for the
			// current target's aiming mark.
			targetTsukumon = newTarget.GetComponent<TsukumonController>();
			newTargetTrans = newTarget.transform;
			lockOnTrans = newTargetTrans.FindChild(LOCK_MARK); 
		} else {
			// Clearing drops the shared Tsukumon reference and hides the mark.
			newTargetTrans = null;
			targetTsukumon = null;
			newMark.SetActive(false);
		}
	}
}
