/*
 * Runs the first-time tutorial in two phases. First, tap-paged tips from GameConst.firstTimesTips
 * show on a background, with a looping hand animation under the first tip. Once the tips run out,
 * ShowHelpMessage shows the GameConst.firstTimesHelp lines one at a time as conversation dialogs,
 * passing itself as each dialog's callback. After the last help line it moves the object tagged
 * Tsukumon three units in front of the camera and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class UIFirstTimesTutorial : MonoBehaviour
{
	public UISprite bg;
	public UILabel lblMessage;
	public GameObject helpEffect;
	public GameObject helpHand;
    public GameObject moveHand;
    public GameObject trailTop;
    public GameObject trailBottom;

	private int curMessageIndex;
    private int helpMsgIndex;

	void Start ()
	{
		ShowMessage();
        // Started by name so that HideMoveHand can stop it with the matching StopCoroutine string.
        StartCoroutine("ShowMoveHand");
	}

    private IEnumerator ShowMoveHand()
    {
        moveHand.SetActive(true);
        // Each two-second cycle slides the hand to y -215 with the bottom trail, then back to y 35
        // with the top trail, until HideMoveHand stops it.
        while (true)
        {
            trailTop.SetActive(false);
            trailBottom.SetActive(true);

            TweenPosition.Begin(moveHand, 1, new Vector3(-22, -215, 0));
            yield return new WaitForSeconds(1);

            trailTop.SetActive(true);
            trailBottom.SetActive(false);
            TweenPosition.Begin(moveHand, 1, new Vector3(-22, 35, 0));
            yield return new WaitForSeconds(1);
        }
     
    }

    private void HideMoveHand()
    {
        StopCoroutine("ShowMoveHand");
        moveHand.SetActive(false);
        trailTop.SetActive(false);
        trailBottom.SetActive(false);
    }

	void Update ()
	{
		// Releases page the tips only while they show; the help that follows is paged by its dialogs.
		if (Input.GetMouseButtonUp(0) && bg.enabled) {
			ShowMessage();
		}
	}
	
	private void ShowMessage()
	{
		if(curMessageIndex == GameConst.firstTimesTips.Length)
		{
			bg.enabled = false;
			lblMessage.enabled = false;
            HideMoveHand();
            ShowHelpMessage();
			return;
		}

		// The hand shows only with the first tip: Start shows tip 0 and leaves the index at 1, so
		// the first tap hides the hand.
		if (curMessageIndex >= 1)
			HideMoveHand();
		
		lblMessage.text = GameConst.firstTimesTips[curMessageIndex];
		curMessageIndex++;
	}

    public void ShowHelpMessage()
    {
        if (helpMsgIndex == GameConst.firstTimesHelp.Length)
        {
            GameObject go = GameObject.FindGameObjectWithTag("Tsukumon");
            if (go != null)
            {
                TsukumonController tsukumon = go.GetComponent<TsukumonController>();
                Vector3 pos = SingletonMono<MoveCamera>.Instance.transform.position + SingletonMono<MoveCamera>.Instance.transform.forward * 3;
                go.transform.position = pos;
            }
            gameObject.SetActive(false);
            return;
        }

        ConversationType type = ConversationType.ME;
		string name = "わたし";
        // Help indices 1 to 5 belong to the navigator; index 0 and any index from 6 on keep the
        // player as speaker.
        switch (helpMsgIndex)
        {
            case 1:
            case 2:
            case 3:
            case 4:
			case 5:
                type = ConversationType.NAVIGATOR;
				name = "ごとうさん";
                break;
        }
        // The pointer effect and hand show only for help indices 3 and 4.
        if (helpMsgIndex >= 3 && helpMsgIndex <= 4)
        {
            helpEffect.SetActive(true);
            helpHand.SetActive(true);
        }
        else
        {
            helpEffect.SetActive(false);
            helpHand.SetActive(false);
        }
			
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(type, name, GameConst.firstTimesHelp[helpMsgIndex], ShowHelpMessage, 0.25f));
        helpMsgIndex++;
    }
}
