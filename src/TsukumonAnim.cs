/*
 * Switches a character's Animator between four states at random every three seconds, writing the
 * chosen state to the "state" integer parameter. In scenes whose name contains "Ending" or "Room"
 * it is set to rest-only and never changes state on its own. Otherwise Init(false) must run before
 * the timer first expires, because SetState uses the Animator that Init fetches.
 */
using UnityEngine;

public class TsukumonAnim : MonoBehaviour {
	
	private const float	DEFAULT_CHANGE_TIME = 3;
	public TsukumonState currentState;
    public bool restOnly = false;
    private Animator mAnim;
    private TsukumonState[] states = new TsukumonState[] {TsukumonState.HUNTED, TsukumonState.REST, TsukumonState.STOP, TsukumonState.WALK};
    private float timer = DEFAULT_CHANGE_TIME;
	
	void Start () {
        // Init(true) only sets the flag and fetches the Animator, so the Animator keeps whatever
        // state it had.
        if (Navigator.CurrentSceneName.Contains("Ending") ||
            Navigator.CurrentSceneName.Contains("Room")) {
            Init(true);
        }
	}
    
    public void Init(bool restOnly)
    {
        this.restOnly = restOnly;
        mAnim = GetComponent<Animator>();

        if (!restOnly)
        {
            RandomChangeAnim();
        }
    }

	// Update is called once per frame
	void Update () {
        if (restOnly) {
            return;
        }

        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
		else
		{
			timer = DEFAULT_CHANGE_TIME;
			RandomChangeAnim();
		}
	}
    
    public void RandomChangeAnim()
    {
		TsukumonState newState = TsukumonState.REST;
		// Retries until the pick differs from currentState, so every change shows a new state;
		// with four states, each pick has a 3-in-4 chance of being accepted.
		do 
		{
			newState = states[Random.Range(0, states.Length)];
		} while (newState == currentState);

		SetState(newState);
    }

    void SetState(TsukumonState state)
    {
        mAnim.SetInteger("state", (int)state);
        currentState = state;
    }

    /// <summary>
    /// Resets the timer and forces an immediate change, so the next random change comes a full
    /// three seconds later.
    /// </summary>
    public void Stop()
    {
        timer = DEFAULT_CHANGE_TIME;
        RandomChangeAnim();
    }
}
