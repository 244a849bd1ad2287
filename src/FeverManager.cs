/*
 * Runs a ten-second share prompt. ShareDemo shows the countdown and a cover, then starts the timer
 * coroutine, which hides both when it reaches zero. CancelCountDown stops the timer early, and OK
 * swaps the countdown for the share panel until CancelShare closes it.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine.UI;

public class FeverManager : MonoBehaviour {

	public GameObject countdown;
	public GameObject shareContent;
	public Text messageCountdown;
    public GameObject coverNGUI;

	IEnumerator CounDown()
	{
		// Counts from 10 down to 0, so the text is set eleven times and the panels close after ten
		// one-second waits.
		int count=10;
		while (true)
		{
			messageCountdown.text=string.Format("あと<color=red>{0}</color>秒以内にシェアでフィーバータイム突入！！",count.ToString());
			if (count<=0)
			{
                    coverNGUI.SetActive(false);
				countdown.SetActive(false);
				yield break;
			}
			yield return new WaitForSeconds(1);
			count--;
		}
	}

	public void ShareDemo()
	{
		countdown.SetActive(true);
        coverNGUI.SetActive(true);
		// Started by name because StopCoroutine with a string only stops coroutines that were
		// started by that name.
		StartCoroutine("CounDown");
	}
	public void CancelCountDown()
	{
		StopCoroutine("CounDown");
        coverNGUI.SetActive(false);
		countdown.SetActive(false);
	}

	public void OK()
	{
		// The cover stays active here; only CancelShare hides it afterwards.
		StopCoroutine("CounDown");
		countdown.SetActive(false);
		shareContent.SetActive(true);
	}
	public void CancelShare()
	{
		shareContent.SetActive(false);
        coverNGUI.SetActive(false);
	}
	public void LineShare()
    {
		// Passes this object's name with the request; ShareSuccess and ShareFailed only log what
		// they receive.
		SocialShare.ShareLine("Test share line", string.Empty, gameObject.name);	
            
    }
	public void TwitterShare()
    {
		SocialShare.ShareTwitter("Test share twitter", string.Empty, gameObject.name);	

	
    }
	public void ShareSuccess(string msg)
	{
		Logger.d ("ShareSuccess: "+msg);
	}
	public void ShareFailed(string msg)
	{
		Logger.d ("ShareFailed: "+msg);
	}
}
