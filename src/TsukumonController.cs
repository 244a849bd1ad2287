/*
 * Drives one wandering creature's behavior: where it spawns, and its cycle between walking,
 * resting, stopping and jumping. A separate movement component reads the public fields here
 * (state, direction, speed, jump flags) to move the CharacterController. Init must run first,
 * because it caches the components and picks the first state. Update counts down the rest and walk
 * timers. Three repeating checks (collision, falling, landing) and the controller hit callback
 * redirect the walk. Taps lock the creature on and count up to a capture, which awards points,
 * logs analytics and destroys the object.
 */
using UnityEngine;

public class TsukumonController : MonoBehaviour
{
    public const string STR_STATE_INDEX = "state";
    /// <summary>
    /// Seconds after the last tap before a locked-on creature is released in Update.
    /// </summary>
    public const float AUTO_UNLOCK_TIME = 10f;
    public const float DEFAULT_REST_TIME = 60f;
    public const float DEFAULT_WALK_TIME = 60f;
    public const float DEFAULT_WALK_SPEED = 0.25f;
    /// <summary>
    /// An obstacle closer than this ahead makes the creature turn away instead of jumping.
    /// </summary>
    public const float SAFE_JUMP_DISTANCE = 0.25f;
    public const float DEFAULT_JUMP_SPEED = 2f;
    /// <summary>
    /// A floor hit at least this far below a collider corner counts as an edge in CheckFalling.
    /// </summary>
    public const float GROUNDED_DISTANCE = 0.1f;
    /// <summary>
    /// Minimum seconds between two jumps. The countdown is decremented in Update.
    /// </summary>
    public const float JUMP_COUNTDOWN = 10f;

    Tsukumon data;
    Transform mTrans;
    Animator mAnim;
    CharacterController mController;

    public bool isJumpable = true;
    /// <summary>
    /// Both timers use -1 to mean "not in this phase". Walk sets restTime to -1, and Rest and Stop
    /// set walkTime to -1.
    /// </summary>
    float restTime;
    float walkTime;
    /// <summary>
    /// Taps since lock-on. The value 0 starts a lock-on, 5 triggers the capture, and anything
    /// between plays the hunted reaction.
    /// </summary>
    int huntedTimes;
    float lastTap;

    RaycastHit obstacleHit;
    RaycastHit landingFaceHit;
    RaycastHit groundFaceHit;

	TsukumonState prevState;
    public TsukumonState currentState;
    public Vector3 moveDirection;
    public float walkSpeed = 0.75f;
    public float rotateSpeed = 4f;
    public float jumpHeight = 2f;
    public float jumpCountDown;
    public float gravity = 5f;
    public bool beHunted;
    public bool isStuckwalk;
    public bool isJumping;
    float colliderRadius;
    float collisionCheckDistance = 0.5f;
    float landingCheckDistance = 0.5f;
    float groundCheckDistance = 1000f;

    /// <summary>
    /// Eight candidate walk directions: four diagonals and four axis directions. They are not
    /// normalized, so the diagonals have length of about 1.41.
    /// </summary>
    Vector3[] direction = { new Vector3(1, 0, 1), new Vector3(-1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, -1), new Vector3(0, 0, 1), new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };

    public int Id
    {
        get { return data.Id; }
    }

    public Vector3 CharacterTop
    {
        // Feet position raised by twice the renderer's half-height, which is the full rendered
        // height above the pivot.
        get { return new Vector3(mTrans.position.x, mTrans.position.y + 2 * mainRenderer.bounds.extents.y, mTrans.position.z); }
    }

    public Vector3 CharacterBottom
    {
        get { return mTrans.position; }
    }

    public Vector3 CharacterCenter
    {
        get { return mainRenderer.bounds.center; }
    }

    public bool IsGrounded
    {
        get { return mController.isGrounded; }
    }

    public Renderer mainRenderer;

    public bool IsVisible
    {
        get { return mainRenderer.isVisible; }
    }

    public bool isNew;
	float appearTime;

    /// <summary>
    /// Sets up the creature and picks its first state. A first spawn uses the room's fixed place
    /// and rests; otherwise a weighted random draw picks walk or rest. The repeating checks are
    /// only scheduled in the non-first-spawn branch, so first-spawn creatures never run them.
    /// </summary>
    public void Init(Tsukumon tsukumon, bool firstSpawn = false)
    {
		appearTime = Time.realtimeSinceStartup;
        data = tsukumon;
        mTrans = transform;
        mAnim = GetComponent<Animator>();
        mController = GetComponent<CharacterController>();
        colliderRadius = mController.radius;

        if (firstSpawn)
        {
            isNew = true;
            FirstPlace firstPlace = RoomManager.Instance.GetFirstPlace(data.Id);
            mTrans.position = firstPlace.Position;
            mTrans.rotation = firstPlace.Rotation;
            Rest();
        }
        else
        {
            // Normal odds are 70% walk and 30% rest. During fever time or while a magic is active,
            // they become 90% and 10%.
            ProportionValue<TsukumonState>[] percents = new ProportionValue<TsukumonState>[]
            {
                ProportionValue.Create(0.7f, TsukumonState.WALK),
                ProportionValue.Create(0.3f, TsukumonState.REST)
            };

            if (TimeManager.Instance.IsFeverTime || MagicManager.Instance.CurrentMagic != null)
            {
                percents = new ProportionValue<TsukumonState>[]
                {
                    ProportionValue.Create(0.9f, TsukumonState.WALK),
                    ProportionValue.Create(0.1f, TsukumonState.REST)
                };
            }

            TsukumonState state = ProportionValue.ChooseByRandom<TsukumonState>(percents);
            if (state == TsukumonState.WALK)
            {
                // Walkers spawn at an isolation point 80% of the time, or 40% during fever.
                // Resting creatures always use an isolation point.
                ProportionValue<bool>[] isolationPercents = new ProportionValue<bool>[]
                {
                    ProportionValue.Create(0.8f, true),
                    ProportionValue.Create(0.2f, false)
                };
                if (TimeManager.Instance.IsFeverTime)
                {
                    isolationPercents = new ProportionValue<bool>[]
                    {
                        ProportionValue.Create(0.4f, true),
                        ProportionValue.Create(0.6f, false)
                    };
                }

                bool isIsolationPosition = ProportionValue.ChooseByRandom<bool>(isolationPercents);
                mTrans.position = RoomManager.Instance.GetRandomSpawnPoint(isIsolationPosition);
                Walk(false);
            }
            else
            {
                mTrans.position = RoomManager.Instance.GetRandomSpawnPoint(true);
                Rest();
            }
			// These checks first run after 1 second and then repeat every 0.75 s, 0.5 s and 0.25 s
			// respectively.
			InvokeRepeating("CheckCollision", 1f, 0.75f);
			InvokeRepeating("CheckFalling", 1f, 0.5f);
			InvokeRepeating("CheckLanding", 1f, 0.25f);
        }
    }

    public Vector3[] GetColliderBounds()
    {
        // Returns the four corners of the controller's bounding box at foot height. The mixed
        // corners are (min.x, max.z) and (max.x, min.z).
        Vector3 downMin = new Vector3(mController.bounds.min.x, CharacterBottom.y, mController.bounds.min.z);
        Vector3 downMax = new Vector3(mController.bounds.max.x, CharacterBottom.y, mController.bounds.max.z);
        Vector3 downLeft = new Vector3(downMin.x, CharacterBottom.y, downMax.z);
        Vector3 downRight = new Vector3(downMax.x, CharacterBottom.y, downMin.z);

        Vector3[] arr = { downMin, downMax, downLeft, downRight };
        return arr;
    }

    void Update()
    {
        // Runs every frame, even while jumping, so the jump cooldown keeps expiring in mid-air.
        jumpCountDown -= Time.deltaTime;
        // While jumping, Update skips the hunt and timer logic entirely, so rest and walk timers
        // are frozen.
        if (isJumping)
        {
            return;
        }

        if (beHunted)
        {
            // A locked-on creature stays frozen until 10 seconds pass without a tap. It is then
            // released: the camera targets are cleared and it resumes walking if it was walking
            // before lock-on, otherwise it rests. New creatures always rest.
            if ((Time.realtimeSinceStartup - lastTap) > AUTO_UNLOCK_TIME)
            {
                huntedTimes = 0;
                MoveCamera.Instance.SetTarget(null);
                MoveCamera.Instance.SetNewTarget(null);
                beHunted = false;

                if (isNew)
                {
                    Rest();
                }
                else
                {
                    if (prevState == TsukumonState.WALK)
                    {
                        Walk(false);
                    }
                    else
                    {
                        Rest();
                    }
                }
            }
            else
            {
                return;
            }
        }

        // A new creature that is on the ground keeps its current state with its timers paused.
        if (isNew && IsGrounded)
        {
            return;
        }

        if (restTime > 0)
        {
            restTime -= Time.deltaTime;
        }
        else
        {
            // The first frame after a rest expires, restTime is slightly below zero, for example
            // -0.02, not -1, so Walk is called. Walk then sets it to -1 so this does not repeat.
            // After Stop, restTime is usually already -1 and walkTime is -1, so the next frame
            // calls Rest.
            if (restTime != -1) Walk();

            if (walkTime > 0)
            {
                walkTime -= Time.deltaTime;
            }
            else
            {
                Rest();
            }
        }
    }

    public void CheckCollision()
    {
        // && binds tighter than ||, so the last clause skips only when the walk time is used up
        // and the creature is also airborne.
        if (isStuckwalk || currentState != TsukumonState.WALK || !isJumpable || walkTime <= 0 && !IsGrounded)
        {
            return;
        }

        // Casts forward from the top of the model up to 0.5 units. Only obstacle-tagged colliders
        // matter. A hit nearer than 0.25 picks a new random direction. A farther hit starts a jump
        // only if nothing is directly above within 0.5 and the cooldown has expired; otherwise it
        // also turns away.
        if (Physics.Raycast(CharacterTop, mTrans.forward, out obstacleHit, collisionCheckDistance))
        {
            if (obstacleHit.collider.tag == "Obstacle")
            {
                if (obstacleHit.distance < SAFE_JUMP_DISTANCE)
                {
                    Walk(false);
                }
                else
                {
                    if (!Physics.Raycast(CharacterTop, mTrans.up, collisionCheckDistance) && jumpCountDown <= 0)
                    {
                        jumpCountDown = JUMP_COUNTDOWN;
                        isJumping = true;
                        // The jump height comes from a JumpHeight component on the obstacle when
                        // present, else 2.
                        JumpHeight jumpHeightCollider = obstacleHit.collider.GetComponent<JumpHeight>();

                        if (jumpHeightCollider != null)
                        {
                            jumpHeight = jumpHeightCollider.Height;
                        }
                        else
                        {
                            jumpHeight = DEFAULT_JUMP_SPEED;
                        }
                    }
                    else
                    {
                        Walk(false);
                    }
                }
            }
        }
    }

    public void CheckLanding()
    {
        if (!isJumping)
        {
            return;
        }

        // Casts down 0.5 units from each of the four corners. When at least 3 of the 4 land on an
        // obstacle, the creature counts as standing on top and is stopped.
        Vector3[] colliderBounds = GetColliderBounds();
        int hitNum = 0;

        for (int i = 0; i < colliderBounds.Length; i++)
        {
            if (Physics.Raycast(colliderBounds[i], -mTrans.up, out landingFaceHit, landingCheckDistance))
            {
                if (landingFaceHit.collider.tag == "Obstacle")
                {
                    hitNum++;
                }
            }
        }
        if (hitNum >= colliderBounds.Length - 1)
        {
            Stop();
        }
    }

    public void CheckFalling()
    {
        // Runs only for a grounded creature that is neither locked on nor in a stuck walk. The
        // first corner whose floor lies 0.1 or more below it turns the creature toward that point
        // and ends the check.
        if (IsGrounded && !beHunted && !isStuckwalk)
        {
            Vector3[] colliderBounds = GetColliderBounds();
            for (int i = 0; i < colliderBounds.Length; i++)
            {
                if (Physics.Raycast(colliderBounds[i], -mTrans.up, out groundFaceHit, groundCheckDistance))
                {
                    if (groundFaceHit.collider.tag != null)
                    {
                        if (groundFaceHit.distance >= GROUNDED_DISTANCE)
                        {
                            FallFromEdge(groundFaceHit.point);
                            return;
                        }
                    }
                }
            }
        }
    }

    public void FallFromEdge(Vector3 floorHit)
    {
        // Turns the offset toward the floor point into a flat direction with each axis snapped to
        // -1, 0 or 1. For example, (0.3, -0.8, -0.05) becomes (1, 0, -1). Walking then restarts
        // with normal speed for 30 seconds.
        var direction = floorHit - mTrans.position;
        ForceWalk(Normalize(direction));
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Reacts to contacts only while walking and not new.
        if (currentState != TsukumonState.WALK || isNew)
        {
            return;
        }

        // Standing on a "Notwalkable" surface teleports the creature to a non-isolation spawn
        // point.
        if (hit.controller.collisionFlags == CollisionFlags.Below && hit.collider.tag == "Notwalkable")
        {
            mTrans.position = RoomManager.Instance.GetRandomSpawnPoint(false);
            return;
        }
        // Any accepted contact ends a jump.
        if (isJumping)
        {
            isJumping = false;
        }

        // Side or top contacts outside a stuck walk give an even chance of stopping or entering a
        // stuck walk. A stuck walk keeps the direction at zero speed for 60 seconds, and the check
        // is skipped while it lasts.
        if (!isStuckwalk && hit.controller.collisionFlags != CollisionFlags.Below && hit.controller.collisionFlags != CollisionFlags.None)
        {
            ProportionValue<TsukumonState>[] percents = new ProportionValue<TsukumonState>[] { ProportionValue.Create(0.5, TsukumonState.WALK), ProportionValue.Create(0.5, TsukumonState.STOP) };
            TsukumonState state = ProportionValue.ChooseByRandom<TsukumonState>(percents);
            if (state == TsukumonState.STOP)
            {
                Stop();
            }
            else
            {
                Walk(true);
            }
        }
    }

    /// <summary>
    /// Handles a tap. Every tap shows the touch effect, hides any radar, points the camera at the
    /// creature and refreshes the 10-second release timer.
    /// </summary>
    public void OnMouseDown()
    {
        RoomManager.Instance.ShowTouchEffect(new Vector3(mTrans.position.x, mTrans.position.y + 0.025f, mTrans.position.z));

        if (RoomManager.Instance.IsAlreadyUseRadar())
        {
            RoomManager.Instance.HideRadar();
        }

        MoveCamera.Instance.SetTarget(gameObject);
        if (isNew)
        {
            MoveCamera.Instance.SetNewTarget(gameObject);
        }
        lastTap = Time.realtimeSinceStartup;
        beHunted = true;

        if (huntedTimes == 0)
        {
            AudioManager.Instance.PlaySFX(Audio.LOCKON, false);

            // The first tap remembers the current state so Update can restore it on release. It
            // then stops the creature and faces it toward the camera on the flat plane; the
            // movement component turns it while locked on.
            prevState = currentState;
            Stop();

            SurpriseFX.Instance.Attach(mTrans);
            moveDirection = (MoveCamera.Instance.transform.position - mTrans.position).normalized;
            moveDirection.y = 0f;
        }
        else if (huntedTimes == 5)
        {
            AudioManager.Instance.PlaySFX(Audio.HUNTED, false);

            TsukumonService.UpdateHuntedTimes(data.Id);

            if (isNew)
            {
                UserInfoService.UpdateLastUnlockedTsukumon(data.Id);
            }

            if (SouvenirService.CanUnlockSouvenir(data.Id))
            {
                SouvenirService.UnlockSouvenir(data.UnlockSouvenirId);
                UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(string.Format("{0}から\n新しいお土産が届くようになったよ。", data.Name), 0.25f));
                string userLocation = Navigator.CurrentSceneName;
                string souvenirId = GameUtil.FormatId(data.UnlockSouvenirId, digit: 2, prefix: "souvenir_");
                EventHitBuilder builder = new EventHitBuilder()
                    .SetEventCategory("Complete Souvenir")
                    .SetEventAction(GameUtil.FormatId(data.Id, prefix: "Tsu_"))
                    .SetEventLabel(souvenirId)
                    .SetCustomDimension(dimensionIndex: (int)GoogleAnalyticsCustomDimensions.UserLocation, value: userLocation)
                    .SetCustomDimension(dimensionIndex: (int)GoogleAnalyticsCustomDimensions.UserId, value: UserInfoService.GetIdString());
                GADelayTask.NewTask(builder, delay: 2);
            }

			if (isNew)
			{
				RoomManager.Instance.HideNewTsukumonNoti(data.Id);
				MoveCamera.Instance.SetNewTarget(null);
				RoomManager.Instance.UpdateNewTsukumon(data.Id);
			}

            MoveCamera.Instance.SetTarget(null);

            // Points are multiplied by the active magic's factor only when that factor is
            // positive; the event value below logs the unmultiplied base points.
            float point = data.Point;
            if (MagicManager.Instance.CurrentMagic != null && MagicManager.Instance.CurrentMagic.PointReceiveFactor > 0)
            {
                point *= MagicManager.Instance.CurrentMagic.PointReceiveFactor;
            }

            if (UIItemDialogHandler.isUseItem)
            {
                UIItemDialogHandler.huntedNum++;
            }

            RoomManager.Instance.ShowDisappearEffect(mTrans.position);
            RoomManager.Instance.CreatePoint((int)point);

            EventHitBuilder eventBuilder = new EventHitBuilder();
            eventBuilder.SetEventCategory("Point In");
            eventBuilder.SetEventAction("Hunt Tsukumon");
            eventBuilder.SetEventLabel(GameUtil.FormatId(data.Id, prefix: "Tsu_"));
            eventBuilder.SetEventValue(data.Point);
            eventBuilder.SetCustomDimension((int)GoogleAnalyticsCustomDimensions.UserLocation, Navigator.CurrentSceneName);
            eventBuilder.SetCustomDimension((int)GoogleAnalyticsCustomDimensions.UserId, UserInfoService.GetIdString());

			// Builds a label for the items in use. For example, fever time together with radar 3
			// gives "FeverTime_<times>-Radar_3". With nothing active, the label is "No item".
			string itemUsed = string.Empty;
            if (TimeManager.Instance.IsFeverTime)
            {
				itemUsed = "FeverTime_" + SingletonMono<GameConfig>.Instance.feverTimeTimes.ToString();
            }
            if (UIItemDialogHandler.radarId > -1 && UIItemDialogHandler.isUseItem)
            {
				itemUsed += "-Radar_" + UIItemDialogHandler.radarId;
            }
            if (UIItemDialogHandler.magicId > -1 && UIItemDialogHandler.isUseItem)
            {
				itemUsed += "-Magic_" + UIItemDialogHandler.magicId;
            }
            if (string.IsNullOrEmpty (itemUsed))
			{
				itemUsed = "No item";
			}

            eventBuilder.SetCustomDimension((int)GoogleAnalyticsCustomDimensions.ItemUsed, itemUsed);

            GAv3.getInstance().LogEvent(eventBuilder);

            TimingHitBuilder timingBuilder = new TimingHitBuilder();
            timingBuilder.SetTimingCategory("Time to Hunt Tsukumon");
            timingBuilder.SetTimingName(GameUtil.FormatId(data.Id, prefix: "Tsu_"));
            timingBuilder.SetTimingLabel(UserInfoService.GetIdString());
            // Whole seconds from Init to capture, with the fraction dropped.
            timingBuilder.SetTimingInterval((long)(Time.realtimeSinceStartup - appearTime));
            timingBuilder.SetCustomDimension((int)GoogleAnalyticsCustomDimensions.UserLocation, RoomManager.Instance.currentRoom.ToString());
            timingBuilder.SetCustomDimension((int)GoogleAnalyticsCustomDimensions.ItemUsed, itemUsed);

            GAv3.getInstance().LogTiming(timingBuilder);
            SurpriseFX.Instance.Detach();
            // Destroy takes effect after the current frame, so the remaining lines and the
            // tap-count increment still run.
            Destroy(gameObject);
            TimeManager.Instance.UpdateRemainNumToHunt();
        }
        else
        {
            AudioManager.Instance.PlaySFX(Audio.HUNT_TAP, false);
            RoomManager.Instance.ShowHuntedEffect(mTrans.position);

            // Taps 2 to 5 play the hunted reaction and hold the creature in place.
            Hunted();
        }
        huntedTimes++;
    }

    /// <summary>
    /// Zeroes the speed and the walk timer. Unless the creature is locked on or jumping, Update
    /// moves on to Rest on the next frame.
    /// </summary>
    public void Stop()
    {
        walkTime = -1f;
        walkSpeed = 0;
        SetState(TsukumonState.STOP);
    }

	/// <summary>
	/// Leaves both timers untouched; Update does not advance them while the creature is locked on.
	/// </summary>
	public void Hunted()
	{
		walkSpeed = 0;
		SetState(TsukumonState.HUNTED);
	}

    /// <summary>
    /// Setting restTime to -1 keeps Update from calling Walk again. A normal walk picks a random
    /// direction at speed 0.25 for 30 seconds. A stuck walk keeps the current direction at zero
    /// speed for 60 seconds.
    /// </summary>
    public void Walk(bool forceStuckWalk = false)
    {
        restTime = -1f;
        isStuckwalk = forceStuckWalk;
        if (!isStuckwalk)
        {
            moveDirection = GenerateRandomDirection();
        }

        walkSpeed = DEFAULT_WALK_SPEED;
        if (isStuckwalk)
        {
            walkSpeed = 0f;
            walkTime = DEFAULT_WALK_TIME;
        }
        else
        {
            walkSpeed = DEFAULT_WALK_SPEED;
            walkTime = DEFAULT_WALK_TIME / 2;
        }

        SetState(TsukumonState.WALK);
    }

    /// <summary>
    /// Same as a normal walk, but uses the given direction instead of a random one.
    /// </summary>
    public void ForceWalk(Vector3 direction)
    {
        restTime = -1f;
        isStuckwalk = false;
        moveDirection = direction;
        walkSpeed = DEFAULT_WALK_SPEED;
        walkTime = DEFAULT_WALK_TIME / 2;

        SetState(TsukumonState.WALK);
    }

    /// <summary>
    /// Rests for 60 seconds, after which Update starts a walk.
    /// </summary>
    public void Rest()
    {
        walkTime = -1f;
        isStuckwalk = false;
        restTime = DEFAULT_REST_TIME;

        SetState(TsukumonState.REST);
    }

    /// <summary>
    /// The animator's "state" integer receives the enum's numeric value, so the animator conditions
    /// must use the same numbering.
    /// </summary>
    void SetState(TsukumonState state)
    {
        mAnim.SetInteger(STR_STATE_INDEX, (int)state);
        currentState = state;
    }

    /// <summary>
    /// Keeps a zero x or z component as 0 and replaces a nonzero one with its sign. The y component
    /// is always cleared.
    /// </summary>
    private Vector3 Normalize(Vector3 direction)
    {
        var ret = direction;
        ret.y = 0;
        if (direction.x > 0)
        {
            ret.x = 1;
        }
        else if (direction.x < 0)
        {
            ret.x = -1;
        }

        if (direction.z > 0)
        {
            ret.z = 1;
        }
        else if (direction.z < 0)
        {
            ret.z = -1;
        }
        return ret;
    }

    public Vector3 GenerateRandomDirection()
    {
        return direction[Random.Range(0, direction.Length)];
    }

    /// <summary>
    /// Resets the tap count and lock-on without changing the current state. Only new creatures
    /// clear the camera's new-target.
    /// </summary>
    public void LockOff()
    {
        huntedTimes = 0;
        beHunted = false;

        if (isNew)
        {
            MoveCamera.Instance.SetNewTarget(null);
        }
    }

    void Start()
    {
        // Caches the child camera used by OnGUI to project the creature onto the screen.
        cam = MoveCamera.Instance.transform.FindChild("Camera").camera;

        style.fontSize = 30;
    }

    GUIStyle style = new GUIStyle();
    Camera cam;
    void OnGUI()
    {
        // Draws the creature's Id above it while the ObjectId display is switched on and the
        // renderer is visible.
        if (!ObjectId.Instance.isShow || !mainRenderer.isVisible)
        {
            return;
        }
        Vector3 screenPos = cam.WorldToScreenPoint(mTrans.position);
        // Screen coordinates start at the bottom and GUI coordinates at the top, so y is flipped.
        screenPos.y = Screen.height - screenPos.y;
        GUI.Box(new Rect(screenPos.x, screenPos.y - 20f, 25, 25), data.Id.ToString(), style);
    }
}
