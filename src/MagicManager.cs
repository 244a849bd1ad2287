/*
 * Runs one magic effect at a time and survives scene loads. UseMagic parks the magic and the
 * requested time in tmpMagic and tmpTime. With no time given, it opens a chain of conversation
 * dialogs whose callbacks show the description and then either spawn souvenirs or call StartTimer.
 * StartTimer is the only place that promotes tmpMagic to currentMagic, records its id and sets
 * TimeManager's remaining time. EndMagic clears both fields, resets the item UI and sends a Google
 * Analytics "Use Item" event.
 */
using UnityEngine;

public class MagicManager : SingletonMono<MagicManager> {
		
	private Magic currentMagic;
	public Magic CurrentMagic {
		get { return currentMagic; }
		private set { currentMagic = value; }
	}

	private Magic tmpMagic;
	/// <summary>
	/// -1 is the sentinel for no explicit duration, meaning the magic's own EffectTime is used.
	/// </summary>
	private float tmpTime = -1;

	void Awake(){
		DontDestroyOnLoad (gameObject);
	}

	public void UseMagic(Magic magic, float time = -1){
		Debug.Log ("Use magic: " + magic.Id);
		tmpMagic = magic;
		tmpTime = time;
		// For example, UseMagic(m) plays the dialog chain, while UseMagic(m, 90) skips every
		// dialog and sets remainMagicTime to 90.
		if (tmpTime == -1) {
			// Magics that generate souvenirs end their chain in GenSouvenir instead of StartTimer,
			// so they never become currentMagic.
			if (magic.GenSouvenirNum > 0) {
				UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("さ～～～、魔法をかけるよ！", new EventDelegate.Callback (ShowDescriptionAndGenSouvenir), 0.25f));
			} else {
				UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("さ～～～、魔法をかけるよ！", new EventDelegate.Callback (ShowDescriptionAndStartTimer), 0.25f));
			}
		} else {
			StartTimer ();
		}
	}

	public void EndMagic() {
		// The id is read before currentMagic is cleared, because it becomes the analytics label
		// below.
		int magicId = currentMagic.Id;
		currentMagic = null;
        tmpMagic = null;
		UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("魔法がとけたみたいだね", 0.25f));
		if (RoomManager.Instance != null) {
			if (UserInfoUI.Instance != null) {
				UserInfoUI.Instance.CheckLvUp (false);
				UserInfoUI.Instance.UpdateMagicTime (0);
			}
			UIItemDialogHandler.isUseItem = false;

		}

		// **** Google Analytics
		EventHitBuilder builder = new EventHitBuilder ();
		builder.SetEventCategory ("Item");
		builder.SetEventAction ("Use Item");
		builder.SetEventLabel (magicId.ToString());
		builder.SetEventValue (UIItemDialogHandler.huntedNum);
		builder.SetCustomDimension (1, Navigator.CurrentSceneName);
		builder.SetCustomDimension (4, UserInfoService.GetIdString ());

		// Runs only on the first item use ever recorded. It starts a session, tags dimension 3 and
		// saves "is_use_item" as "on", so later calls skip this block.
		if (!SingletonMono<GameConfig>.Instance.isUseItem) {
			GoogleAnalyticsV3.getInstance ().StartSession();
			builder.SetCustomDimension (3, "Used Item");
			UIItemDialogHandler.magicId = -1;
			SingletonMono<GameConfig>.Instance.isUseItem = true;
			SingletonMono<GameConfig>.Instance.Save ("is_use_item", "on");
		}

        GAv3.getInstance ().LogEvent (builder);
	}

	public void ShowDescriptionAndGenSouvenir() {
		UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent (tmpMagic.Description, new EventDelegate.Callback (GenSouvenir), 0.25f));
	}

	public void ShowDescriptionAndStartTimer() {
		UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent (tmpMagic.Description, new EventDelegate.Callback (StartTimer), 0.25f));
	}

	public void StartTimer() {
		currentMagic = tmpMagic;
		UserInfoService.SetMagicId (tmpMagic.Id);
		if (tmpTime == -1) {
            // EffectTime is scaled by 60, so an EffectTime of 5 gives 300.
            TimeManager.Instance.remainMagicTime = tmpMagic.EffectTime * 60;
        } else {
			TimeManager.Instance.remainMagicTime = tmpTime;
        }
	}

	public void GenSouvenir() {
		// Souvenirs are spawned at once only in the main room. Elsewhere the main room's counter
		// is set to 40 instead.
		if (RoomManager.Instance.currentRoom == RoomType.ROOM_MAIN) {
			for(int count = 0; count < tmpMagic.GenSouvenirNum; ++count) {
				RoomManager.Instance.SpawnSouvenir(0);
			}
		} else {
			RoomCounter counter = null;
			// Stops at the first counter whose Room is ROOM_MAIN.
			for (int i = 0; i < TimeManager.Instance.counters.Count; ++i) {
				counter = TimeManager.Instance.counters [i];
				if (counter.Room == RoomType.ROOM_MAIN) {
					break;
				}
			}
			counter.CurrentSouNum = 40;
		}
	}

}
