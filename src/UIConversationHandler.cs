/*
 * Shows conversation text a page at a time with a typewriter effect. ConversationContent carries
 * the speaker style, title, text, the delay before a tap can close the dialog, and the callbacks
 * that run when the dialog hides. Text containing "<br>" is split into pages at those marks; other
 * text is paged in 35-character chunks. A click while the text is typing finishes it, and a click
 * after typing moves to the next page. Once the last page has been typed and the delay has passed,
 * a mouse release closes the dialog and the callbacks fire. Callers use this to chain dialogs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Constructors without a type argument use the navigator style and name. Only the constructors
/// that take a callback add one to Callbacks.
/// </summary>
[System.Serializable]
public class ConversationContent {
	
	public ConversationType ContentType  { get; set;}
	public string Title { get; set;}
	public string Content { get; set;}
	
	/// <summary>
	/// The time in seconds after a page finishes typing before a mouse release may close the
	/// dialog.
	/// </summary>
	public float WaitForEffectComplete { get; set;}
	
	public List<EventDelegate> Callbacks = new List<EventDelegate> ();
	
	public ConversationContent (string content, EventDelegate.Callback callback, float wait = 0.25f) {
		ContentType = ConversationType.NAVIGATOR;
		Title = "ごとうさん";
		Content = content;
		EventDelegate.Add(Callbacks,callback);
		WaitForEffectComplete = wait;
	}
	
	public ConversationContent (string content, float wait = 0.25f) {
		ContentType = ConversationType.NAVIGATOR;
		Title = "ごとうさん";
		Content = content;
		this.WaitForEffectComplete = wait;
	}
	
	public ConversationContent (ConversationType type, string title, string content, float wait = 0.25f) {
		ContentType = type;
		Title = title;
		Content = content;
		this.WaitForEffectComplete = wait;
	}
	
	public ConversationContent (ConversationType type, string title, string content, EventDelegate.Callback callback, float wait = 0.25f) {
		ContentType = type;
		Title = title;
		Content = content;
		EventDelegate.Add(Callbacks,callback);
		WaitForEffectComplete = wait;
	}
}

public class UIConversationHandler : GUIBaseDialogHandler {
	
	/// <summary>
	/// Example: 80 characters with no "&lt;br&gt;" give pages 0–34, 35–69 and 70–79.
	/// </summary>
	public const int LIMIT_CHAR_PER_POPUP = 35;
	
	public UILabel lblTitle;
	public UILabel lblContent;
	
	public TypewriterEffect effect;
	public UISprite sprContent;
	public UISprite sprTitle;
	
	public GameObject triangle;
	
	public const string BG_ME = "green_dlg_tile";
	public const string TITLE_ME = "green_title";
	
	public const string BG_GRANDMA = "pink_dlg_tile";
	public const string TITLE_GRANMA = "pink_title";
	
	public const string BG_NAVIGATOR = "orange_dlg_tile";
	public const string TITLE_NAVIGATOR = "orange_title";
	
	public const string BG_TUTORIAL = "white_orange_dlg_tile";
	public const string BG_ENDING = "white_dlg_tile";
	
	private ConversationContent content;
	private string[] arrText;
	private int curText;
	
	private bool readyHide = false;
	private bool isShowTextCompleted = false;
	
	public override void OnBeginShow (object parameter) {
		isShowTextCompleted = false;
		readyHide = false;
		content = parameter as ConversationContent;
		// ME uses the tutorial background with the navigator title, and NAVIGATOR uses the "me"
		// sprites. Other types keep the sprites from the previous show.
		switch (content.ContentType) {

		case ConversationType.ME:
			sprContent.spriteName = BG_TUTORIAL;
			sprTitle.spriteName = TITLE_NAVIGATOR; 

			break;
		case ConversationType.NAVIGATOR:
			sprContent.spriteName = BG_ME;
			sprTitle.spriteName = TITLE_ME; 
			break;
		case ConversationType.GRANMA:
			sprContent.spriteName = BG_GRANDMA;
			sprTitle.spriteName = TITLE_GRANMA; 
			break;
		}

		// The three ending scenes use a plain background and hide the title entirely.
		if (Navigator.CurrentScene == Scene.EndingRE || Navigator.CurrentScene == Scene.EndingRM || Navigator.CurrentScene == Scene.EndingRK) {
			sprContent.spriteName = BG_ENDING; 
			sprTitle.enabled = false;
			lblTitle.enabled = false;
		} else {
			sprTitle.enabled = true;
			lblTitle.enabled = true;
		}

		curText = 0;
		
		arrText = null;
		// Splits only when "<br>" appears after the first character; a "<br>" at index 0 leaves
		// the text in 35-character chunks.
		if (content.Content.IndexOf("<br>") > 0) {
			arrText = Regex.Split (content.Content,"<br>");
		}

		
		collider.enabled = true;
		triangle.SetActive (false);
		
		lblTitle.text = content.Title;
		
		// Each show replaces the typewriter component with a new one, so the new effect starts
		// with its own onFinished list.
		if (effect != null) {
			Destroy(effect);
		}
		effect = lblContent.gameObject.AddComponent<TypewriterEffect>();
		
		lblContent.text = GetText ();
		effect.ResetToBeginning ();
		
		EventDelegate.Add(effect.onFinished, OnEffectCompleted);
	}
	
	public void WaitEnable () {
		readyHide = true;
	}
	
	public void OnEffectCompleted () {
		// readyHide turns on after the content's delay, and the triangle shows that another click
		// will continue.
		Invoke("WaitEnable",content.WaitForEffectComplete);
		triangle.SetActive (true);
		if (arrText == null) {
			// With 80 characters, page 1 gives 70 >= 80, which is false, so clicks continue; page
			// 2 gives 105 >= 80, which marks the last page and turns off the click collider.
			if ((curText+1)*LIMIT_CHAR_PER_POPUP >= content.Content.Length) {
				collider.enabled = false;
				isShowTextCompleted = true;
			}
		} else {
			if (curText >= arrText.Length-1) {
				collider.enabled = false;
				isShowTextCompleted = true;
			}
		}

	}
	
	public void OnClick () {
		if (effect.isActive) {
			effect.Finish();
		}else {
			
			curText++;
			
			// Stops past the last page: the "<br>" pages, else the chunks of the full text.
			if (arrText != null ? curText >= arrText.Length : curText * LIMIT_CHAR_PER_POPUP > content.Content.Length-1) {
				return;
			}
			
			EventDelegate.Add(effect.onFinished, OnEffectCompleted);
			triangle.SetActive(false);
			lblContent.text = GetText ();
			effect.ResetToBeginning ();
		}
	}
	
	/// <summary>
	/// The last chunk takes whatever remains: for 80 characters on page 2, that is Substring(70,
	/// 10).
	/// </summary>
	string GetText () {
		
		if (arrText == null) {
			if (curText*LIMIT_CHAR_PER_POPUP+ LIMIT_CHAR_PER_POPUP < content.Content.Length) {
				return content.Content.Substring(curText*LIMIT_CHAR_PER_POPUP,LIMIT_CHAR_PER_POPUP);
			} else {
				return content.Content.Substring(curText*LIMIT_CHAR_PER_POPUP,content.Content.Length-curText*LIMIT_CHAR_PER_POPUP);
			}
		} else {
			return arrText[curText];
		}
	}
	
	/// <summary>
	/// Running Callbacks here is what advances the Ending controllers' conversation chains.
	/// </summary>
	public override void OnBeginHide (object parameter) {
		EventDelegate.Execute(content.Callbacks);
	}
	
	void Update () {
		if (UIManager.Instance.ShowingDialogList.Contains(DialogName.UISkipTutorial))
			return;
		
		// Closes only on a mouse release after the last page has finished typing and the delay has
		// passed; nothing closes while the skip-tutorial dialog is showing.
		if (Input.GetMouseButtonUp(0) && readyHide && isShowTextCompleted) {
			UIManager.Instance.HideDialog(DialogName.UIConversation);
		}
	}
}
