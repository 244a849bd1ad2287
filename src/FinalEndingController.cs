/*
 * Runs the final ending as two navigator dialogs. The first conversation plays a reunion and then
 * reloads into EndingRM with ending=true. That reload calls Start again, and the continue_ending
 * parameter routes it to the second conversation instead. The second conversation announces the
 * unlocked ending and returns to Top, recording that the ending was played.
 */
using UnityEngine;
public class FinalEndingController : ManualSingletonMono<FinalEndingController>
{
    public Animator naviCharacter1;
    public Animator naviCharacter4;
    public GameObject cover;

    private string[] conversation1 = new string[]{
        "みんなとの思い出が\n私にとっては宝物です！",
        "え……?",
        "みんなとたくさん遊んで……",
        "たくさん楽しかったから……",
        "これ以上なんていらないです",
        "……にゃー!!",
        "ありがとう\nおいらも、",
        "おいらたちもだよ！",
        "たくさん遊んでくれて\nありがとう！",
        "みんなとっても\nしあわせ",
        "ほら、見て見て！",
        "つくもん、\nみんなでてきたよ！",
    };
    private string[] conversation2 = new string[]{
        "コンプリート達成\nおめでとう！",
        "エンディングがいつでも\n見られるようになったよ！",//1
        "部屋画面の「設定」\nから見てね！",
        "それと……",
        "「おみやげ」をコンプリートすると\nもう一つのエンディングが解放されるよ",//4
        "「おみやげ」はつくもんと\n仲良くなると",
        "みんな持ってきてくれるようになるよ",
        "つくもんともっともっと遊んでね！",
    };
    /// <summary>
    /// Zero-based next-line indices, advanced once per call as each dialog passes its own method
    /// back as the callback.
    /// </summary>
    private int msg1Index, msg2Index;
    void Start()
    {
        naviCharacter1.gameObject.SetActive(true);
        naviCharacter4.gameObject.SetActive(false);
        naviCharacter1.CrossFade("Tutorial1", 0.5f);

        // A "true" continue_ending parameter skips straight to the second conversation. Any other
        // value, including absence, plays the first.
        if(Navigator.GetParams("continue_ending", true) == "true")
        {
            ShowConversation2();
        }
        else
        {
            ShowConversation1();
        }
    }

    public void ShowConversation1()
    {
        if (msg1Index == conversation1.Length)
        {
            ShowAllCharacter();
            return;
        }
        ConversationType conversationFrom = ConversationType.ME;
        string txtTitle = "わたし";
        switch (msg1Index)
        {
            // Navigator lines are 1 and 5 through 11. The rest are spoken by the player.
            case 1:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
                conversationFrom = ConversationType.NAVIGATOR;
                txtTitle = "ごとうさん";
                break;
        }
        if(msg1Index == 5)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter4.gameObject.SetActive(true);
            naviCharacter4.CrossFade("Tutorial4", 0.5f);
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.JOUKA, false);
            SingletonMono<AudioManager>.Instance.PlayBGM(Audio.ENDING2);
        }
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation1[msg1Index], new EventDelegate.Callback(ShowConversation1), 0.25f));
        msg1Index++;
    }

    public void ShowConversation2()
    {
        if (msg2Index == conversation2.Length || (msg2Index == 2 && SingletonMono<GameConfig>.Instance.playedEnding))
        {
            if (msg2Index == conversation2.Length)
            {
                SingletonMono<GameConfig>.Instance.Save("play_ending", "on");
                SingletonMono<GameConfig>.Instance.playedEnding = true;

                var userInfo = UserInfoService.GetUserInfo();
                // Adds id 40 to the unlocked list at most once, and saves user info only when the
                // list actually changed.
                if (!userInfo.LastUnlockedTsukumon.Contains(40))
                {
                    userInfo.LastUnlockedTsukumon.Add(40);
                    UserInfoService.SaveUserInfo(userInfo, false);
                }
            }
            Navigator.LoadScene(Scene.Top);

            return;
        }    

        // Every line in this conversation is attributed to the navigator.
        ConversationType conversationFrom = ConversationType.NAVIGATOR;
        string txtTitle = "ごとうさん";
        switch (msg2Index)
        {
            case 1:
                SingletonMono<AudioManager>.Instance.BGMSource.volume = 0.6f;
                TweenAlpha.Begin(cover, 1f, 1f);
                break;
            case 2:
                SingletonMono<AudioManager>.Instance.PlaySFX(Audio.SE_ENDING, false);
                break;
        }
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(conversationFrom, txtTitle, conversation2[msg2Index], new EventDelegate.Callback(ShowConversation2), 0.25f));
        msg2Index++;
    }

    public void ShowAllCharacter()
    {
        Navigator.LoadScene(Scene.EndingRM, "ending", "true");
    }
}
