/*
 * Plays the ending scene in two scripted conversations. Start waits two seconds, then runs the
 * first conversation. That conversation ends by showing only character40. NaviEnding clicks call
 * ShowHunted and then Next. Next plays the Tutorial3 animation, waits, and starts the second
 * conversation. That conversation ends by showing the selectEnding panel. Each conversation keeps
 * its own index field, and the step methods pass themselves to the dialog as its callback, so the
 * lines follow one after another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndingController : ManualSingletonMono<EndingController>
{
    public Animator naviCharacter1;
    public Animator naviCharacter3;
    public GameObject naviEnding;
    public Animator character40;
    public Animator cameraAuto;
    public GameObject selectEnding;
    private string[] conversation1 = new string[]{
        "あれ？ごとうさんどうしたんですか？\nフィーバータイム？",
        "ううん、違うよ。あの……",
        "実はおいらが最後のつくもんなんだ",
        "え……",
        "だから……その……\nおいらとも遊んでくれるかな？",
        "はい！もちろんですよ",
    };
    private string[] conversation2 = new string[]{
        "にゃー……",
        "やっぱりおばあちゃんと同じ匂いがする",//1
        "ふふふ",
        "今までありがとう。\n最初にした約束、覚えてる？",
        "あ、そういえば……",
        "みんなを見つけてくれて",
        "みんなと遊んでくれてありがとう",
        "約束どおり\nつくもんの宝物をあげる！",    //7
        "えっと……どんなものなんでしょう？",    //8
        "じゃ～ん、\nみっつの中から好きなものを選んでね",
    };
    /// <summary>
    /// Hides all three characters and shows naviEnding first, so the opening two-second pause shows
    /// only the navigator pose.
    /// </summary>
    IEnumerator Start()
    {
        naviCharacter1.gameObject.SetActive(false);
        naviCharacter3.gameObject.SetActive(false);
        character40.gameObject.SetActive(false);
        naviEnding.SetActive(true);
        yield return new WaitForSeconds(2f);
        ShowConversation1();
    }
    /// <summary>
    /// Zero-based positions of the next line to show. Each call advances one by one, and neither is
    /// ever reset, so each conversation runs once per scene load.
    /// </summary>
    private int msg1Index, msg2Index;
    public void ShowConversation1()
    {
        // Past the last line, the scene switches to character40 alone, which is the character
        // NaviEnding's clicks act on.
        if (msg1Index == conversation1.Length)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(false);
            naviEnding.SetActive(false);
            character40.gameObject.SetActive(true);
            return;
        }
        // Lines default to the player. Indices 1, 2 and 4 are switched to the navigator speaker
        // and title.
        ConversationType conversationFrom = ConversationType.ME;
        string txtTitle = "わたし";
        switch (msg1Index)
        {
            case 1:
            case 2:
            case 4:
                conversationFrom = ConversationType.NAVIGATOR;
                txtTitle = "ごとうさん";
                break;
        }
        // The ending music starts with the second line, the navigator's first reply, not at scene
        // start.
        if (msg1Index == 1)
        {
            AudioManager.Instance.PlayBGM(Audio.ENDING1);
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation1[msg1Index], new EventDelegate.Callback(ShowConversation1), 0.25f));
        msg1Index++;
    }

    public void ShowConversation2()
    {
        // After all ten lines, the selectEnding panel appears, with the UISelectEnding buttons. No
        // further dialog is queued.
        if (msg2Index == conversation2.Length)
        {
            selectEnding.SetActive(true);
            return;
        }
        ConversationType conversationFrom = ConversationType.ME;
        string txtTitle = "わたし";
        switch (msg2Index)
        {
            case 0:
            case 1:
            case 3:
            case 5:
            case 6:
            case 7:
            case 9:
                conversationFrom = ConversationType.NAVIGATOR;
                txtTitle = "ごとうさん";
                break;
        }
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation2[msg2Index], new EventDelegate.Callback(ShowConversation2), 0.25f));
        msg2Index++;
    }
    /// <summary>
    /// Called on every click of NaviEnding. It leaves character40 as the only visible character and
    /// plays its "hunted" state.
    /// </summary>
    public void ShowHunted()
    {
        naviCharacter1.gameObject.SetActive(false);
        naviCharacter3.gameObject.SetActive(false);
        naviEnding.SetActive(false);
        character40.gameObject.SetActive(true);
        character40.Play("hunted");
    }
    public void Next()
    {
        StartCoroutine(ShowAnimTutorial3());
    }
    /// <summary>
    /// Waits 1.667 seconds after the 0.5-second cross-fade before switching to naviCharacter1. This
    /// lets Tutorial3 play before the second conversation begins.
    /// </summary>
    public IEnumerator ShowAnimTutorial3()
    {
        naviCharacter1.gameObject.SetActive(false);
        naviCharacter3.gameObject.SetActive(true);
        naviEnding.SetActive(false);
        character40.gameObject.SetActive(false);
        naviCharacter3.CrossFade("Tutorial3", 0.5f);
        yield return new WaitForSeconds(1.667f);
        ShowAnimTutorial1();
    }
    public void ShowAnimTutorial1()
    {
        // Starts the second conversation before swapping characters. Its first line is therefore
        // queued in the same frame as the Tutorial1 cross-fade.
        ShowConversation2();
        naviCharacter1.gameObject.SetActive(true);
        naviCharacter3.gameObject.SetActive(false);
        naviEnding.SetActive(false);
        character40.gameObject.SetActive(false);
        naviCharacter1.CrossFade("Tutorial1", 0.5f);
    }
}
