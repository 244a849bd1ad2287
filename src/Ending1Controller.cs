/*
 * Plays the first ending as a chain of conversation dialogs. Each dialog gets the method that
 * opened it as its callback, which runs when the dialog hides, so every dismissal shows the next
 * line. After the last line of conversation1, PlaySE4S swaps the navigator animators, waits, then
 * starts FallBell. FallBell shows the bell and then runs conversation2. Once conversation2 ends, a
 * sound plays and RoomMain loads after 7.6 seconds with the "ending1" argument.
 */
using UnityEngine;
using System.Collections;

public class Ending1Controller : ManualSingletonMono<Ending1Controller> {

	public Animator naviCharacter1;
	public Animator naviCharacter4;
	public GameObject bell;

	int msg1Index = 0;
	int msg2Index = 0;

	string[] conversation1 = new string[] {
		"やっぱり　おかね　が好きです！",
		"（えーーーーーーーー！！）",
		"そうきたかーー……",
		"あれ？だめですか？",
		"いや、素直なのは\nいいことだと……思うよ",
		"えへへ、\nありがとうございます～！",
		"じゃあ早速……",
		"おかね、来ーーーーーい！！"
	};

	string[] conversation2 = new string[] { 
		"あ、かねってこっち……",
		"（ゴーン……）"
	};

	void Start () {
		naviCharacter1.gameObject.SetActive(true);
		naviCharacter4.gameObject.SetActive(false);
		naviCharacter1.CrossFade ("Tutorial1", 0.5f);
		ShowConversation1 ();
	}

	public void ShowConversation1 () {
		// Runs after the last line has been dismissed, because msg1Index only reaches the array
		// length once every line has been shown.
		if (msg1Index == conversation1.Length) {
			StartCoroutine(PlaySE4S());
			return;
		}

		ConversationType conversationType = ConversationType.ME;
		string name = "わたし";
		// Indices 1, 2, 4, 6 and 7 are spoken by the navigator; the others use the player's name
		// and style.
		switch (msg1Index) {
		case 1:
		case 2:
		case 4:
		case 6:
		case 7:
			conversationType = ConversationType.NAVIGATOR;
			name = "ごとうさん";
			break;
		}

		// Each audio cue plays as the line at that index opens.
		switch (msg1Index) {
		case 1: 
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
			break;
		case 2:
			SingletonMono<AudioManager>.Instance.PlayBGM(Audio.COLLECTION);
			break;
		case 6:
			SingletonMono<AudioManager>.Instance.StopBGM();
			break;
		}

		UIManager.Instance.ShowDialog (DialogName.UIConversation, 
		                               new ConversationContent (conversationType, 
		                                                        name, 
		                                                        conversation1 [msg1Index], 
		                                                        ShowConversation1));
		msg1Index++;
	}

	/// <summary>
	/// The 1 second and 4 second waits set the timing for the character swap and the bell drop that
	/// follow.
	/// </summary>
	IEnumerator PlaySE4S () {
		yield return new WaitForSeconds(1);
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BIKKURI);
		naviCharacter1.gameObject.SetActive(false);
		naviCharacter4.gameObject.SetActive(true);
		naviCharacter4.CrossFade ("Tutorial4", 0.5f);

		yield return new WaitForSeconds (4);
		SingletonMono<AudioManager>.Instance.StopSFX(Audio.HEYA_MIMAWASU);
		StartCoroutine(FallBell());
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
	} 

	public IEnumerator FallBell () {
		bell.SetActive(true);
		yield return new WaitForSeconds (0.84f);
		ShowConversation2 ();
	}

	public void ShowConversation2 () {
		if (msg2Index == conversation2.Length) {
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.PROLOGUE_TITLE);
			StartCoroutine(ReturnRoomMain());
			return;
		}

		UIManager.Instance.ShowDialog (DialogName.UIConversation,
		                               new ConversationContent (ConversationType.ME,
		                                                        "わたし",
		                                                        conversation2 [msg2Index],
		                                                        ShowConversation2));
		msg2Index++;
	}

	/// <summary>
	/// The 7.6 second wait gives the sound started in ShowConversation2 time to play before the
	/// scene changes.
	/// </summary>
	public IEnumerator ReturnRoomMain () {
		yield return new WaitForSeconds (7.6f);
		Navigator.LoadScene (Scene.RoomMain, new object[] { "ending1", "true" });
	}
}
