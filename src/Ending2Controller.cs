/*
 * Plays the second ending by chaining dialogs and coroutines through callbacks. Conversation1 runs
 * line by line, and its last line makes the bottle appear. PlaySE4S then swaps the animators and
 * starts conversation2 along with the character container. The end of conversation2 opens the lid
 * in ShowConversation3. That dialog's callback makes the character walk, and 1.7 seconds later
 * conversation4 shakes the bottle. FallCharacter001 then shows the group, fades the army in and
 * ends with a last line whose callback loads RoomMain with "ending2".
 */
using UnityEngine;
using System.Collections;

public class Ending2Controller : ManualSingletonMono<Ending2Controller> {
	
	public Animator naviCharacter1;
	public Animator naviCharacter4;
	
	public Animator bottle;
	public Animator bottleLid;
	public Animator character001Container;
	public Animator character001;
	
	public GameObject groupCha001;
	public Animator surpriseFX;
	public GameObject tsukumon001Army;
	
	public GameObject bottleEffect;

	int msg1Index = 0;
	int msg2Index = 0;
	int msg4Index = 0;

	string[] conversation1 = new string[] {
		"宝……って言うくらいだから、\nすっごいアイテムが欲しいです！",
		"え……",
		"（おいらは五徳猫であって\n猫型ロボットじゃないんだけど……）",
		"あれ？そういうのはだめですか？",
		"だ、だめじゃないかな……",
		"では早速……",
		"「何でも倍にする薬～～～！！」"
	};
	
	string[] conversation2 = new string[] { 
		"………………",
		"なんか………\n地味ですね………",
		"ぐぬっ",
		"そんなことないぞ！"
	};

	string msgConversation3 = "これをかければどんな物でも\n5秒ごとに倍に………";

	string[] conversation4 = new string[] {
		"あっ",
		"あっ"
	};

	string lastMsg = "あ～～～～！！！";

	
	void Start () {
		naviCharacter1.gameObject.SetActive(true);
		naviCharacter4.gameObject.SetActive(false);
		naviCharacter1.CrossFade ("Tutorial1", 0.5f);
		ShowConversation1 ();
	}
	
	public void ShowConversation1 () {
		// msg1Index equals the length only after all seven lines have been dismissed, because
		// every dialog calls back into this method when it hides.
		if (msg1Index == conversation1.Length) {
			StartCoroutine(PlaySE4S());
			return;
		}
		
		ConversationType conversationType = ConversationType.ME;
		string name = "わたし";
		// Indices 1, 2, 4, 5 and 6 use the navigator style and name.
		switch (msg1Index) {
		case 1:
		case 2:
		case 4:
		case 5:
		case 6:
			conversationType = ConversationType.NAVIGATOR;
			name = "ごとうさん";
			break;
		}
		
		switch (msg1Index) {
		case 1: 
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
			break;
		case 2:
			SingletonMono<AudioManager>.Instance.PlayBGM(Audio.COLLECTION);
			break;
		// The bottle appears together with the last line, and PlaySE4S waits until that line is
		// dismissed.
		case 6:
			SingletonMono<AudioManager>.Instance.StopBGM();
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BIKKURI);
			StartCoroutine(AppearBottle());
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
	/// The BIKKURI sound plays in ShowConversation1, so this coroutine only swaps the animators and
	/// runs the room sound for 4 seconds before the music returns.
	/// </summary>
	IEnumerator PlaySE4S () {
		yield return new WaitForSeconds(1);
		naviCharacter1.gameObject.SetActive(false);
		naviCharacter4.gameObject.SetActive(true);
		naviCharacter4.CrossFade ("Tutorial4", 0.5f);
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.HEYA_MIMAWASU);

		yield return new WaitForSeconds (4);
		SingletonMono<AudioManager>.Instance.StopSFX(Audio.HEYA_MIMAWASU);
		SingletonMono<AudioManager>.Instance.PlayBGM(Audio.COLLECTION);
		ShowConversation2 ();
		character001Container.gameObject.SetActive (true);
	} 
	
	/// <summary>
	/// Sets the bottle to its idle state once its 1.5 second appearance has finished.
	/// </summary>
	public IEnumerator AppearBottle () {
		bottleEffect.SetActive(true);
		bottle.gameObject.SetActive(true);
		yield return new WaitForSeconds (1.5f);
		bottle.CrossFade ("BottleIdle",0.25f);
	}
	
	public void ShowConversation2 () {
		// The lid-opening dialog starts before the container's first move animation, in the same
		// frame.
		if (msg2Index == conversation2.Length) {
			ShowConversation3 ();
			character001Container.Play("MoveCharacter001_1");
			return;
		}
		
		ConversationType conversationType = ConversationType.ME;
		string name = "わたし";
		
		// Only indices 2 and 3 are navigator lines; index 2 also switches to naviCharacter4 with
		// its "Tutorial2" animation.
		switch (msg2Index) {
		case 2:
		case 3:
			conversationType = ConversationType.NAVIGATOR;
			name = "ごとうさん";
			break;
		}
		
		switch (msg2Index) {
		case 2: 
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
			naviCharacter1.gameObject.SetActive(false);
			naviCharacter4.gameObject.SetActive(true);
			naviCharacter4.CrossFade ("Tutorial2", 0.5f);
			break;
		}
		
		
		UIManager.Instance.ShowDialog (DialogName.UIConversation, 
		                               new ConversationContent (conversationType, 
		                                                        name, 
		                                                        conversation2 [msg2Index], 
		                                                        ShowConversation2));
		msg2Index++;
	}
	
	/// <summary>
	/// A single dialog, so the callback goes straight to Character001Walk rather than back into
	/// this method.
	/// </summary>
	public void ShowConversation3 () {
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.OPEN_BOTTLE);
		bottleLid.Play ("Open");
		UIManager.Instance.ShowDialog (DialogName.UIConversation, 
		                               new ConversationContent (ConversationType.NAVIGATOR, 
		                                                        "ごとうさん", 
		                                                        msgConversation3, 
		                                                        Character001Walk));
	}
	
	public void ShowConversation4 () {
		if (msg4Index == conversation4.Length) {
			
			FallCharacter001();
			return;
		}
		
		// Index 0 plays the shake and surprise once per run; BottleIdleAnim puts the bottle back
		// to idle 0.34 seconds later.
		if (msg4Index == 0) {
			SingletonMono<AudioManager>.Instance.StopBGM();
			bottle.CrossFade ("Bottle_Shake", 0.25f);
			surpriseFX.gameObject.SetActive (true);
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BIKKURI);
			StartCoroutine(BottleIdleAnim());
		}
		
		ConversationType conversationType = ConversationType.ME;
		string name = "わたし";
		
		// The first of the two lines belongs to the player and the second to the navigator.
		if (msg4Index == 1) {
			conversationType = ConversationType.NAVIGATOR;
			name = "ごとうさん";
		}
		
		UIManager.Instance.ShowDialog (DialogName.UIConversation, 
		                               new ConversationContent (conversationType, 
		                                                        name, 
		                                                        conversation4 [msg4Index], 
		                                                        ShowConversation4));
		msg4Index++;
	}

	IEnumerator BottleIdleAnim () {
		yield return new WaitForSeconds (0.34f);
		bottle.CrossFade ("BottleIdle", 0.25f);
	}
	
	/// <summary>
	/// The second container move and the walk start together; DelayShowConversation4 waits 1.7
	/// seconds before conversation4 begins.
	/// </summary>
	public void Character001Walk () {
		character001Container.Play("MoveCharacter001_2");
		character001.Play ("walk");
		StartCoroutine(DelayShowConversation4());
	}
	
	
	IEnumerator DelayShowConversation4 () {
		yield return new WaitForSeconds (1.7f);
		ShowConversation4 ();
	}
	
	public void FallCharacter001 () {
		groupCha001.SetActive (true);
		StartCoroutine(ShowArmy());
	}
	
	/// <summary>
	/// After 1.6 seconds, tsukumon001Army fades to alpha 1 over one second, and the last message
	/// opens when that tween finishes.
	/// </summary>
	IEnumerator ShowArmy () {
		yield return new WaitForSeconds (1.6f);
		TweenAlpha ta = TweenAlpha.Begin(tsukumon001Army,1,1);
		EventDelegate.Add(ta.onFinished, ShowLastMessage);
	}
	
	/// <summary>
	/// The last dialog's callback is ReturnRoomMain, so dismissing it ends the scene.
	/// </summary>
	public void ShowLastMessage () {
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
		UIManager.Instance.ShowDialog (DialogName.UIConversation, 
		                               new ConversationContent (ConversationType.NAVIGATOR, 
		                                                        "ごとうさん", 
		                                                        lastMsg, 
		                                                        ReturnRoomMain));
	}
	
	public void ReturnRoomMain () {
		Navigator.LoadScene (Scene.RoomMain, new object[] { "ending2", "true" });
	}
}
