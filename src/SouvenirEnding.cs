/*
 * Plays the souvenir ending as four chained conversations, joined by fades of blackCover. Each of
 * the first three ends by fading the cover in and starting the next after the fade. The second
 * conversation shows roomEntrance as a separate scene, and the third returns to the room. After
 * the third, ShowAllSouvenir reveals souCam with an animated label and then runs the fourth
 * conversation. The fourth saves the play_sou_ending flag and loads RoomMain. The three Show*
 * animation methods each leave exactly one navigator Animator active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SouvenirEnding : ManualSingletonMono<SouvenirEnding>
{
    public Animator naviDancing;
    public Animator naviCharacter1;
    public Animator naviCharacter3;
    public GameObject blackCover;
    public GameObject roomEntrance;
    public GameObject lblEndingText;
    public GameObject souCam;
    private string[] conversation1 = new string[]{
        "あれ？ごとうさん、どうしたんですか？",
        "おいらから\nおみやげ長者にお祝い！",//1
        "そっか、私、おみやげを\nコンプリートしたんですね",
        "やった～",
        "おめでとう～～！！",//4
        "……そういえば、\nどうしてつくもんは",
        "おみやげを置いていってくれるんですかね？",
    };
    private string[] conversation2 = new string[]{
        "……だんごむし～！シール！\nセミの抜け殻～～！！",//0
        "あらあら、また宝物が増えたねえ～？",
        "えへへ～～～",
        "良い子にしてたから\nつくもんが",
        "いっぱいおみやげ置いていってくれたのね",//4
        "つくもん？",
        "おばあちゃん、\nつくもんってなあに？",
        "……お友達ですよ",//7
        "人を、物を、みんなを「大切にする」\n気持ちを忘れなければ",//8
        "ずっとあなたの側にいてくれる\nお友達ですよ",//9
        "ね、ごとうさん",
        "にゃーん",
        "あははー",
        "猫にさん付けなんて\n変なの～～",
        "わかってはいるんだけどねえ",
        "なんだかこの仔が\n「さん」を付けて呼べって",
        "言っているような顔をしているから",
        "にゃーん",
        "あ、返事したーーーー！！",
        "あははははーーーー！",
    };
    private string[] conversation3 = new string[]{
        "…あ、わかった",//0
        "友達だからだ",
        "?  ",
        "えへへ、\nちょっとだけ思い出したんです",
        "昔のこと",//4
        "昔のこと？",
        "えへへ、秘密！",
        "にゃーーーー！！",//7
        "何はともあれ\nコンプリートおめでとう！！",
        
    };
    private string[] conversation4 = new string[]{
        "おみやげコンプリートがいつでも\n見られるようになったよ！",
        "部屋画面の「設定」\nから見てね！",
        "それと……",
        "魔法のお札「超豪華版」は\n試してみた？",
        "魔法は全部で7種類",
        "「超豪華版」でしか使えない\n魔法もあるから",
        "試してみてね！",
    };
    void Start()
    {
        ShowAnimFever();
        ShowConversation1();
    }
    /// <summary>
    /// One next-line index per conversation, each advanced after its dialog is shown. Each is
    /// compared with its own array's length to detect the end.
    /// </summary>
    private int msg1Index, msg2Index ,msg3Index, msg4Index;

    public void ShowConversation1()
    {
        // The 0.75-second Invoke matches the fade length, so the next conversation starts under a
        // fully black cover.
        if (msg1Index == conversation1.Length)
        {
            TweenAlpha.Begin(blackCover, 0.75f, 1f);
            Invoke("ShowConversation2", 0.75f);
            return;
        }
        ConversationType conversationFrom = ConversationType.ME;
        string txtTitle = "わたし";
        switch (msg1Index)
        {
            case 1:
            case 4:
                conversationFrom = ConversationType.NAVIGATOR;
                txtTitle = "ごとうさん";
                break;
        }
        if (msg1Index == 1)
        {
            ShowAnimTutorial1();
        }
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation1[msg1Index], new EventDelegate.Callback(ShowConversation1), 0.25f));
        msg1Index++;
    }

    public void ShowConversation2()
    {
        if (msg2Index == conversation2.Length)
        {
            TweenAlpha.Begin(blackCover, 0.75f, 1f);
            Invoke("ShowConversation3", 0.75f);
            // Switches back to the dance animation while the cover is fading in, so the change is
            // hidden.
            ShowAnimFever();
            return;
        }
        // The first line reveals roomEntrance and fades the cover back out, opening the second
        // conversation.
        if(msg2Index == 0)
        {
            roomEntrance.SetActive(true);
            TweenAlpha.Begin(blackCover, 0.75f, 0f);
        }
        ConversationType conversationFrom = ConversationType.ME;
        string txtTitle = "わたし";
        switch (msg2Index)
        {
            case 11:
            case 17:
                conversationFrom = ConversationType.NAVIGATOR;
                txtTitle = "ごとうさん";
                break;
            case 1:
            case 3:
            case 4:
            case 7:
            case 8:
            case 9:
            case 10:
            case 14:
            case 15:
            case 16:
                conversationFrom = ConversationType.GRANMA;
                txtTitle = "おばあちゃん";
                break;
        }
        switch (msg2Index)
        {
            case 0:
                SingletonMono<AudioManager>.Instance.PlayBGM(Audio.SUMMER_HILL);
                SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BELL, false);
                break;
            case 10:
            case 19:
                SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BELL, false);
                break;
            case 11:
            case 17:
                SingletonMono<AudioManager>.Instance.PlaySFX(Audio.CAT, false);
                break;
        }
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation2[msg2Index], new EventDelegate.Callback(ShowConversation2), 0.25f));
        msg2Index++;
    }
    public void ShowConversation3()
    {
        if (msg3Index == conversation3.Length)
        {
            TweenAlpha.Begin(blackCover, 0.5f, 1f);
            StartCoroutine(ShowAllSouvenir());
            return;
        }
        // The first line hides roomEntrance and fades the cover out onto the room, with the
        // collection music.
        if(msg3Index == 0)
        {
            roomEntrance.SetActive(false);
            TweenAlpha.Begin(blackCover, 0.75f, 0f);
            SingletonMono<AudioManager>.Instance.PlayBGM(Audio.COLLECTION);
        }
        ConversationType conversationFrom = ConversationType.ME;
        string txtTitle = "わたし";
        switch (msg3Index)
        {
            case 2:
            case 5:
            case 7:
            case 8:
                conversationFrom = ConversationType.NAVIGATOR;
                txtTitle = "ごとうさん";
                break;
        }
        switch (msg3Index)
        {
            case 3:
                SingletonMono<AudioManager>.Instance.BGMSource.volume = 0.4f;
                break;
            case 7:
                SingletonMono<AudioManager>.Instance.PlayBGM(Audio.ENDING2);
                SingletonMono<AudioManager>.Instance.BGMSource.volume = 1f;
                break;
        }
        if (msg3Index == 2)
        {
            ShowAnimTutorial1();
        }
        else if (msg3Index == 7)
        {
            ShowAnimTutorial3();
        }
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation3[msg3Index], new EventDelegate.Callback(ShowConversation3), 0.25f));
        msg3Index++;
    }


    public void ShowConversation4()
    {
        // Both exits save the flag. A viewer who has already seen this ending leaves after two
        // lines, and a first viewer after all seven.
        if (msg4Index == conversation4.Length || (SingletonMono<GameConfig>.Instance.playedSouEnding && msg4Index == 2 ))
        {
            SingletonMono<GameConfig>.Instance.Save("play_sou_ending", "on");
            SingletonMono<GameConfig>.Instance.playedSouEnding = true;

            Navigator.LoadScene(Scene.RoomMain);
            return;
        }
        if (msg4Index == 0)
        {
            TweenAlpha.Begin(blackCover, 0.75f, 0f);
        }
        else if (msg4Index == 1)
        {
            SingletonMono<AudioManager>.Instance.BGMSource.volume = 0.4f;
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.SE_ENDING, false);
        }
        ConversationType conversationFrom = ConversationType.NAVIGATOR;
        string txtTitle = "ごとうさん";
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation4[msg4Index], new EventDelegate.Callback(ShowConversation4), 0.25f));
        msg4Index++;
    }
    /// <summary>
    /// Timeline: wait 0.6 seconds while the cover turns black. Show souCam and fade the cover out.
    /// Grow the label to 1.75 over 2 seconds while it fades in, then shrink it back to 1 over 2
    /// seconds. Then start the idle pulse and the last conversation.
    /// </summary>
    public IEnumerator ShowAllSouvenir()
    {
        yield return new WaitForSeconds(0.6f);
        souCam.SetActive(true);
        TweenAlpha.Begin(blackCover, 0.5f, 0f);
        TweenAlpha.Begin(lblEndingText, 1.5f, 1f);
        TweenScale.Begin(lblEndingText, 2f, new Vector3(1.75f, 1.75f, 1.75f));
        yield return new WaitForSeconds(2f);

        TweenScale.Begin(lblEndingText, 2f, Vector3.one);
        yield return new WaitForSeconds(2f);
        EndingTextIdle();
        ShowConversation4();

    }
    /// <summary>
    /// Pulses the label between 1 and 1.1. A scale at or below 1 targets 1.1, and anything larger
    /// targets 1. Each 1.5-second tween ends before the 1.75-second Invoke checks again. The method
    /// reschedules itself on every call and has no stop condition here.
    /// </summary>
    public void EndingTextIdle()
    {
        float targetScale = 1f;
        if(lblEndingText.transform.localScale.x <= 1f)
        {
            targetScale = 1.1f;
        }
        TweenScale.Begin(lblEndingText, 1.5f, new Vector3(targetScale, targetScale, targetScale));
        Invoke("EndingTextIdle", 1.75f);
    }
    public void ShowAnimTutorial3()
    {
        naviCharacter1.gameObject.SetActive(false);
        naviCharacter3.gameObject.SetActive(true);
        naviDancing.gameObject.SetActive(false);
        naviCharacter3.CrossFade("Tutorial4", 0.5f);
    }
    public void ShowAnimTutorial1()
    {
        naviCharacter1.gameObject.SetActive(true);
        naviCharacter3.gameObject.SetActive(false);
        naviDancing.gameObject.SetActive(false);
        naviCharacter1.CrossFade("Tutorial1", 0.5f);
    }
    public void ShowAnimFever()
    {
        naviCharacter1.gameObject.SetActive(false);
        naviCharacter3.gameObject.SetActive(false);
        naviDancing.gameObject.SetActive(true);
        naviDancing.CrossFade("Fevertime", 0.5f);
    }
}
