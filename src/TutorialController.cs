/*
 * Runs a scripted tutorial scene as a chain of steps. A timed intro coroutine fades the title and
 * cover. After that, twelve line arrays play one dialog at a time. Each ShowConversationN passes
 * itself as the dialog callback and raises its own index counter. When its array runs out, it
 * starts the next step: another conversation, a camera animation coroutine, or a player task.
 * Camera steps switch from the free moveCamera to animCamera and play a clip. Update watches the
 * tutorialHoldMove and tutorialSlideMove flags to react to the player nearing a target or holding
 * the screen. Nothing in this class calls ShowConversation1, 5, 6, 10 or 11, HideGetPointTip or
 * HideSlideMoveTip, so those steps start only through their public entry points.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
///     チュートリアルコントローラ 
///     チュートリアル時のイベントを管理する
/// </summary>
public class TutorialController : ManualSingletonMono<TutorialController>
{
    public GameObject tutorialTitle;

    public UISprite tutorialCoverBG;

    public GameObject tutorialCoverBlack;

    /// <summary>
    /// Faded out one after another during the intro while tsukumonIconRoot slides them away.
    /// </summary>
    public GameObject[] tsukumonIcons;

    public GameObject tsukumonIconRoot;

    public GameObject buttonSkip;

    public GameObject tutorialStartPopup;

    public GameObject uiTutTipPopup;

    public GameObject tsukumon1;

    public GameObject tsukumon2;

    /// <summary>
    /// Plays the TutorialCamAnim clips on animCamera; every step that switches cameras turns one of
    /// moveCamera and animCamera on and the other off.
    /// </summary>
    public Animator camAnim;

    public GameObject moveCamera;

    public GameObject animCamera;

    public GameObject holdMoveTip;
    public GameObject slideMoveTip;

    public GameObject getPointTip;

    /// <summary>
    /// Set when conversation 3 ends; Update clears it and opens conversation 4 once MoveCamera
    /// reports a distanceToTarget of 0.75 or less.
    /// </summary>
    public bool tutorialHoldMove = false;
    /// <summary>
    /// Set when conversation 9 ends; while true, Update counts how long the screen is held to
    /// decide when to show the slide hint animation.
    /// </summary>
    public bool tutorialSlideMove = false;

    public GameObject buttonHint;
    public GameObject buttonChangeCam;

    public GameObject userInfoUI;   //ユーザ情報UI

    /// <summary>
    /// Three models of the navigator; steps keep only one of them active and send all three the
    /// same CrossFade state, so the active one sets the pose for the line.
    /// </summary>
    public Animator naviCharacter1;
    public Animator naviCharacter2;
    public Animator naviCharacter3;

    public GameObject slideTrailLeft;   //スライドトレイル表示の左矢印
    public GameObject slideTrailRight;  //スライドトレイル表示の右矢印
    public GameObject slideTrailTop;    //スライドトレイル表示の上矢印
    public GameObject slideTrailBottom; //スライドトレイル表示の下矢印

    /// <summary>
    /// Value of realtimeSinceStartup, in seconds, when Start ran; subtracted at the end of
    /// conversation 12 to report how long the tutorial took.
    /// </summary>
    public float startTime;

    /// <summary>
    /// Every line of this array is spoken as わたし. Each conversationN array is read by
    /// ShowConversationN through its own msgNIndex counter.
    /// </summary>
    string[] conversation1 = {
        "ただいまー",
        "うん、掃除も終わったし、\n快適快適",
        "さすがおばあちゃん、きちんと\nみんな手入れしてくれてたから",
        "壊れてるものなんか何もないし\nおかげで快適な休みが過ごせそう！",
        "ただ……何か部屋の様子がおかしいんだよね",
        "いつも誰かがいるような\n何かに見られているような……",
        "もしかして\u3000お化け？",
        "まさかね……"
    };

    string[] conversation2 = {
        "夜はさすがに冷えるなー\n囲炉裏であったまりますかー",
        "（がさごそがさごそ）",
        "!!何、今の音？！\n囲炉裏の方から聞こえたような……"
    };

    string[] conversation3 = {
        "なんかいるー！",
        "……む、虫かな\nちょっと近くで見てみよう"
    };

    /// <summary>
    /// Hint text given to UITutorialTip for the hold-to-move step set up at the end of conversation
    /// 3.
    /// </summary>
    string tipHoldMove = "画面を長押しで前に進みます";

    string[] conversation4 = {
        "虫……じゃないよね\n見たことないし",
        "ちょっと触ってみたいかも"
    };

    string[] conversation5 = {
        "！こっち向いた！\nよし！もっとつついてみよう！",
    };

    /// <summary>
    /// Shown one line per call with no callback, so each of the three lines needs its own
    /// ShowConversation6 call.
    /// </summary>
    string[] conversation6 = {
        "！えい！",
        "！とりゃ！",
        "！とお！",
    };

    string[] conversation7 = {
        "消えちゃった……\n何だったんだろう……",
        "お化け？でも\nなんだか懐かしい感じ……",
        "つくもんだよ！忘れちゃったの？",
        "え！？"
    };

    string[] conversation8 = {
        "猫しゃべったーーーーー！！！",
        "普通の猫と一緒にするない、\n猫は猫でも五徳猫",
        "りっぱな\u3000つくもん\u3000だぞ！",
        "え、ごめんなさい……",
        "以後「ごとうさん」と呼ぶように",
        "え、は、はい……",
        "で、ではあの、ごとうさん、\nつくもんて……\u3000\u3000",
        "……\n「つくも神」は知ってる？",
        "ええと、物を大切にすると\n神様になるんですよね\u3000",
        "つくも神っていう",
        "昔おばあちゃんが教えてくれました\u3000",
        "そうそう、物だけじゃなくて\n動物や植物も\u3000",
        "みんな大切にされると\u3000\n霊魂が宿って",
        "つくも神……\n「つくもん」になるんだ！",
        "むかしはおばあちゃんが\n大切に大切にしてくれてたから",
        "おいら達も\n自由に動きまわれたんだけど……",
        "最近\nすっかり力が弱くなってきて……",
        "え……",
        "思う存分いたずら出来ないんだ！！",
        "（……その方がいいような……）",
        "それだけじゃないぞ",
        "このまま放っておくとみんなみんな",
        "力をなくして\n行き場所をなくしちゃう……",
        "……そうだ！\nおばあちゃんの孫なんだろう？",
        "……え、は、はい……\n（どうしてわかったんだろう？）",
        "おんなじ匂いがするし！\nつくもんに力を戻す手伝いをしてよ！",
        "そうですね、家にいる間は\n時間あるし、よいですよ",
        "よ～し、決まり！",
        "じゃあやり方を説明するね\nさっきつくもんがいたよね"
    };

    string[] conversation9 = {
        "はい、でも消えちゃいましたけど……",
        "十分遊んだからどこかに隠れただけだよ",
        "彼は「灰坊主（あくぼうず）」",
        "この部屋のどこかに\nまだいるはずだよ",
        "じゃあちょっと探してみます！"
    };

    /// <summary>
    /// Update switches between these texts: step 1 while the screen is released, steps 2 and 3
    /// while it is held.
    /// </summary>
    string slideMoveStep1 = "1.画面を長押しして前に進みます";
    string slideMoveStep2 = "2.横\u3000にスライドして方向転換\n3.縦\u3000にスライドして高さを変更";

    string[] conversation10 = {
        "あ、こんなところに！",
        "じゃあ早速遊んであげて\nタップして触ってあげるだけだから！"
    };

    string[] conversation11 = {
        "あれ、また逃げちゃった……",
        "ううん、今度は満足したみたい",
        "ちょっとだけ\n力を取り戻したみたいだね",
        "ちょっとだけ？",
        "うん、まだ完全に力を取り戻したわけじゃないみたい",
        "また少ししたら部屋に現れるから",
        "そしたらまた遊んであげてね",
        "遊んであげれば遊んであげるほど\nつくもんは力を取り戻すから！",
        "うん、分かりました",
        "あ、そうそう\n魂が浮かんでるでしょ？",
        "スワイプで回収してみて！"
    };

    string[] conversation12 = {
        "これは「しあわせ魂（だま）」だよ。",
        "つくもんたちの「うきうき」\n「わくわく」の表れなんだ",
        "たっくさん集めてね！",
        "つくもんたちは「うきうきわくわく」が大好きだから",
        "仲良くなればなるほど\n仲間を呼んできてくれるんだ！",
        "へ～、どれ位いるんですか？",
        "40種類位かな？",
        "（……け、けっこういる……）",
        "おばあちゃんの孫だったら出来るよ！",
        "よし！\n全種類集まった時にはお礼として",
        "つくもんの宝物をあげるぞ！",
        "（……ゴクッ……）",
        "た、宝物ってどんな……",
        "それは全員集まってからのお楽しみ！",
        "まあ、しばらくはお休みだし、\nいいですよ！",
        "よ～し\nおいらも出来るだけ協力するから",
        "一緒に頑張ろうね！"
    };

    void Start()
    {
        // 始まるまでの時間を計測
        startTime = Time.realtimeSinceStartup;

        // Reports the seconds since application start, cut to a whole number by the long cast, so
        // 12.9 s becomes 12.
        GAv3.getInstance().LogTiming("Time to Start Tutorial", (long)Time.realtimeSinceStartup, string.Empty, string.Empty);

        StartCoroutine(TutorialUpdater());

        // The title SFX starts only if it is not already playing, so it is never layered twice;
        // the room BGM is delayed 7.5 s in its own coroutine so Start returns at once.
        if (!SingletonMono<AudioManager>.Instance.IsPlaying(Audio.PROLOGUE_TITLE)) { SingletonMono<AudioManager>.Instance.PlaySFX(Audio.PROLOGUE_TITLE); }
        StartCoroutine(PlayRoomBGM(7.5f, Audio.ROOM_MAIN_NIGHT));

        // On a first run the saved point total is set to 0 before the tutorial plays; when the
        // tutorial was already finished, the player's points are kept.
        if (false == GameConfig.Instance.isFinishTut)
        {
            UserInfo userInfo = UserInfoService.GetUserInfo();
            userInfo.Point = 0;
            UserInfoService.SaveUserInfo(userInfo);
        }
    }

    /// <summary>
    /// Waits the given number of seconds of scaled game time (WaitForSeconds), then starts the
    /// given BGM.
    /// </summary>
    IEnumerator PlayRoomBGM(float time, Audio type)
    {
        yield return new WaitForSeconds(time);
        SingletonMono<AudioManager>.Instance.PlayBGM(type);
    }

    /// <summary>
    /// Intro timeline of about 8 s: 4 s idle, 1 s fade of the cover to 0.85 alpha, 0.5 s to full
    /// black, 0.5 s back to 0.75, then 2 s of icon animation before the start popup.
    /// </summary>
    IEnumerator TutorialUpdater()
    {
        moveCamera.SetActive(true);
        animCamera.SetActive(false);

        yield return new WaitForSeconds(4f);

        TweenAlpha.Begin(tutorialCoverBlack.gameObject, 1f, 0.85f);

        yield return new WaitForSeconds(1f);

        tutorialTitle.SetActive(false);
        // The title is hidden just before this fade and the cover sprite just after it, when the
        // black cover has reached alpha 1, so the change is masked.
        TweenAlpha.Begin(tutorialCoverBlack.gameObject, 0.5f, 1f);
        yield return new WaitForSeconds(0.5f);

        tutorialCoverBG.enabled = false;
        TweenAlpha.Begin(tutorialCoverBlack.gameObject, 0.5f, 0.75f);
        yield return new WaitForSeconds(0.5f);

        buttonSkip.SetActive(true);

        for (int i = 0; i < tsukumonIcons.Length; i++)
        {
            // Icon i fades over (i + 1) * 0.25 + 0.25 seconds, which gives 0.5 s, 0.75 s and 1.0 s
            // for the first three icons, so they vanish in order.
            TweenAlpha.Begin(tsukumonIcons[i], (i + 1) * 0.25f + 0.25f, 0f);
            // The root position is read in the same frame on every pass, so each pass aims the 2 s
            // slide at the same point, 1000 units right of where the root starts.
            TweenPosition.Begin(tsukumonIconRoot, 2f, new Vector3(tsukumonIconRoot.transform.localPosition.x + 1000f, tsukumonIconRoot.transform.localPosition.y, 0));
        }

        yield return new WaitForSeconds(2f);

        // Shown once the 2 s slide has finished; the intro coroutine ends here.
        tutorialStartPopup.SetActive(true);
    }

    /// <summary>
    ///     表示してるカバー（黒い画面）を閉じる
    /// </summary>
    public void HideBlackCover()
    {
        // Turns off the cover object itself, not just its alpha; called when conversation 1
        // completes.
        tutorialCoverBlack.SetActive(false);
    }

    ///<summary>
    ///     1番目の会話表示処理
    /// </summary>
    public void ShowConversation1()
    {
        //カウンター
        if (msg1Index == conversation1.Length)
        {
            // All 8 lines have been shown. The cover is removed and the chain goes straight to
            // conversation 2 without a dialog for this call.
            HideBlackCover();

            ShowConversation2();

            return;
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", conversation1[msg1Index], new EventDelegate.Callback(ShowConversation1), 0.25f));

        //会話
        msg1Index++;
    }

    /// <summary>
    /// Next line of conversation1 to show. Once it equals the array length, every further call
    /// repeats the finishing step.
    /// </summary>
    int msg1Index = 0;

    ///<summary>
    ///     2番目の会話表示処理
    /// </summary>
    public void ShowConversation2()
    {
        if (msg2Index == conversation2.Length)
        {
            // After the last line the BGM stops before the room scan SFX and the first camera
            // animation.
            SingletonMono<AudioManager>.Instance.StopBGM();
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.HEYA_MIMAWASU);

            StartCoroutine(ShowCamAnim1());

            return;
        }

        //会話が（がさごそがさごそ）の場合
        if (msg2Index == 1)
        {
            // Index 1 is the rustling line, so its sound plays along with it.
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.GASA_GOSO);
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", conversation2[msg2Index], new EventDelegate.Callback(ShowConversation2), 0.25f));

        //会話
        msg2Index++;
    }

    /// <summary>
    /// Shows tsukumon1 and gives the view to animCamera for the 8 s TutorialCamAnim1 clip. Then it
    /// returns to the free camera before conversation 3.
    /// </summary>
    public IEnumerator ShowCamAnim1()
    {
        tsukumon1.SetActive(true);

        moveCamera.SetActive(false);
        animCamera.SetActive(true);
        camAnim.Play("TutorialCamAnim1");

        yield return new WaitForSeconds(8f);

        moveCamera.SetActive(true);
        animCamera.SetActive(false);

        ShowConversation3();
    }

    int msg2Index = 0;

    ///<summary>
    ///    3番目の会話表示処理
    /// </summary>
    public void ShowConversation3()
    {
        if (msg3Index == conversation3.Length)
        {
            // The target, tip and rotation lock are set before tutorialHoldMove turns on, because
            // Update begins testing MoveCamera.distanceToTarget on the frame after the flag is
            // set.
            SingletonMono<MoveCamera>.Instance.SetTarget(tsukumon1);

            uiTutTipPopup.SetActive(true);

            holdMoveTip.SetActive(true);
            //ヒントを表示
            SingletonMono<UITutorialTip>.Instance.Show(tipHoldMove);
            //カメラ回転をロック
            SingletonMono<MoveCamera>.Instance.lockRotate = true;
            //つくもんの近くに行ったら、4番目の会話を表示する
            tutorialHoldMove = true;
            return;
        }

        // The first line restarts the night BGM, which conversation 2 stopped, and plays the
        // discovery SFX.
        if (msg3Index == 0)
        {
            SingletonMono<AudioManager>.Instance.PlayBGM(Audio.ROOM_MAIN_NIGHT);
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", conversation3[msg3Index], new EventDelegate.Callback(ShowConversation3), 0.25f));

        //会話
        msg3Index++;
    }

    int msg3Index = 0;

    ///<summary>
    ///    4番目の会話表示処理
    /// </summary>
    public void ShowConversation4()
    {
        if (msg4Index == conversation4.Length)
        {
            // After conversation 4 the collider of tsukumon1 is enabled; this method does not
            // continue the chain itself.
            tsukumon1.GetComponent<Collider>().enabled = true;
            return;
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", conversation4[msg4Index], new EventDelegate.Callback(ShowConversation4), 0.25f));

        //会話
        msg4Index++;
    }

    int msg4Index = 0;

    ///<summary>
    ///    5番目の会話表示処理
    /// </summary>
    public void ShowConversation5()
    {
        // Conversation 5 has a single line. After it, this call and every later call return
        // without any further step.
        if (msg5Index == conversation5.Length)
        {
            return;
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", conversation5[msg5Index], new EventDelegate.Callback(ShowConversation5), 0.25f));

        //会話
        msg5Index++;
    }

    int msg5Index = 0;

    ///<summary>
    ///    6番目の会話表示処理
    /// </summary>
    public void ShowConversation6()
    {
        //カウンター
        if (msg6Index == conversation6.Length)
        {
            return;
        }

        // No callback is passed here, unlike the chained conversations. Three calls show the three
        // lines; later calls do nothing.
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.ME, "わたし", conversation6[msg6Index], 0.25f));

        //会話
        msg6Index++;
    }

    int msg6Index = 0;

    ///<summary>
    ///    7番目の会話表示処理
    /// </summary>
    public void ShowConversation7()
    {
        if (msg7Index == conversation7.Length)
        {
            // After all 4 lines, the second camera animation starts.
            StartCoroutine(ShowCamAnim2());

            return;
        }

        //会話
        ConversationType speaker = ConversationType.ME;
        //話す人
        string nameSpeaker = "わたし";

        //Navが話す場合
        if (msg7Index == 2)
        {
            speaker = ConversationType.NAVIGATOR;
            nameSpeaker = "？？？？？";
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(speaker, nameSpeaker, conversation7[msg7Index], new EventDelegate.Callback(ShowConversation7), 0.25f));

        //会話
        msg7Index++;
    }
    /// <summary>
    /// Turns on naviCharacter1 and plays TutorialCamAnim2 for 4 s. animCamera then stays active
    /// through conversations 8 and 9 and is switched off when conversation 9 ends.
    /// </summary>
    public IEnumerator ShowCamAnim2()
    {
        naviCharacter1.gameObject.SetActive(true);

        moveCamera.SetActive(false);
        animCamera.SetActive(true);
        camAnim.Play("TutorialCamAnim2");

        yield return new WaitForSeconds(4f);

        ShowConversation8();
    }

    int msg7Index = 0;

    ///<summary>
    ///    8番目の会話表示処理
    /// </summary>
    public void ShowConversation8()
    {
        if (msg8Index == conversation8.Length)
        {
            StartCoroutine(ShowCamAnim3());

            return;
        }

        //会話
        ConversationType speaker = ConversationType.ME;
        //話す人
        string nameSpeaker = "わたし";

        // Indices of the 29 lines in conversation8 that the navigator speaks; Contains is the
        // System.Linq linear search over this array, which is rebuilt on each call.
        int[] typeNavigator = {
            1, 2, 4, 7, 11, 12, 13,
            14, 15, 16, 18, 20, 21,
            22, 23, 25, 27, 28
        };

        if (typeNavigator.Contains(msg8Index))
        {
            speaker = ConversationType.NAVIGATOR;
            nameSpeaker = "ごとうさん";
        }

        //効果音とBGMを再生する
        if (msg8Index == 0)
        {
            // Sound cues are tied to line indices: 0 plays a surprise SFX, 1 starts the COLLECTION
            // BGM, 17 lowers BGM volume to 0.4 and 18 restores it to 1 with an SFX.
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.BIKKURI);
        }
        else if (msg8Index == 1)
        {
            SingletonMono<AudioManager>.Instance.PlayBGM(Audio.COLLECTION);
        }
        else if (msg8Index == 18)
        {
            SingletonMono<AudioManager>.Instance.PlaySFX(Audio.NANIKA_IRU);
            SingletonMono<AudioManager>.Instance.BGMSource.volume = 1;
        }
        else if (msg8Index == 17)
        {
            SingletonMono<AudioManager>.Instance.BGMSource.volume = 0.4f;
        }

        //キャラクタのアニメションを再生する
        if (msg8Index == 0)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(true);
            naviCharacter1.CrossFade("Tutorial3", 0.5f);
            naviCharacter2.CrossFade("Tutorial3", 0.5f);
            naviCharacter3.CrossFade("Tutorial3", 0.5f);
        }
        else if (msg8Index == 4)
        {
            naviCharacter1.gameObject.SetActive(true);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(false);
            naviCharacter1.CrossFade("Tutorial1", 0.5f);
            naviCharacter2.CrossFade("Tutorial1", 0.5f);
            naviCharacter3.CrossFade("Tutorial1", 0.5f);
        }
        else if (msg8Index == 16)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(true);
            naviCharacter3.gameObject.SetActive(false);
            naviCharacter1.CrossFade("Tutorial2", 0.5f);
            naviCharacter2.CrossFade("Tutorial2", 0.5f);
            naviCharacter3.CrossFade("Tutorial2", 0.5f);
        }
        else if (msg8Index == 18)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(true);
            naviCharacter1.CrossFade("Tutorial3", 0.5f);
            naviCharacter2.CrossFade("Tutorial3", 0.5f);
            naviCharacter3.CrossFade("Tutorial3", 0.5f);
        }
        else if (msg8Index == 20)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(true);
            naviCharacter3.gameObject.SetActive(false);
            naviCharacter1.CrossFade("Tutorial2", 0.5f);
            naviCharacter2.CrossFade("Tutorial2", 0.5f);
            naviCharacter3.CrossFade("Tutorial2", 0.5f);
        }
        else if (msg8Index == 23)
        {
            naviCharacter1.gameObject.SetActive(true);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(false);
            naviCharacter1.CrossFade("Tutorial1", 0.5f);
            naviCharacter2.CrossFade("Tutorial1", 0.5f);
            naviCharacter3.CrossFade("Tutorial1", 0.5f);
        }
        else if (msg8Index == 27)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(true);
            naviCharacter1.CrossFade("Tutorial3", 0.5f);
            naviCharacter2.CrossFade("Tutorial3", 0.5f);
            naviCharacter3.CrossFade("Tutorial3", 0.5f);
        }

        int[] nameUnknown = {
            1, 2, 4
        };

        // Indices 1, 2 and 4 are already navigator lines, so this later check only swaps the name
        // for question marks and keeps the speaker type NAVIGATOR. The name ごとうさん first appears at
        // index 7.
        if (nameUnknown.Contains(msg8Index))
        {
            nameSpeaker = "？？？？？";
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(speaker, nameSpeaker, conversation8[msg8Index], new EventDelegate.Callback(ShowConversation8), 0.25f));

        //会話
        msg8Index++;
    }

    /// <summary>
    /// Plays TutorialCamAnim3 for 5 s, then starts conversation 9 with animCamera still active.
    /// </summary>
    public IEnumerator ShowCamAnim3()
    {
        moveCamera.SetActive(false);
        animCamera.SetActive(true);
        camAnim.Play("TutorialCamAnim3");

        yield return new WaitForSeconds(5f);

        ShowConversation9();
    }

    int msg8Index = 0;

    ///<summary>
    ///    9番目の会話表示処理
    /// </summary>
    public void ShowConversation9()
    {
        if (msg9Index == conversation9.Length)
        {

            //チュートリアルのスライド移動を可する
            tutorialSlideMove = true;

            // The free camera takes the pose of animCamera's first child, so the view does not
            // jump when the cameras swap below. animCamera must have a child here, because
            // GetChild(0) throws otherwise.
            moveCamera.transform.position = animCamera.transform.GetChild(0).position;
            moveCamera.transform.rotation = animCamera.transform.GetChild(0).rotation;

            animCamera.SetActive(false);
            moveCamera.SetActive(true);

            //カメラ回転をアンロック
            SingletonMono<MoveCamera>.Instance.lockRotate = false;

            //利用ガイドを表示
            holdMoveTip.SetActive(true);

            //つくもん2をアクティブを設定
            tsukumon2.SetActive(true);

            //UIのヒントをアクティブを設定
            uiTutTipPopup.SetActive(true);

            //ヒントとカメラチェンジボタンを表示
            buttonHint.SetActive(true);
            buttonChangeCam.SetActive(true);

            //BGMを再生
            SingletonMono<AudioManager>.Instance.PlayBGM(Audio.ROOM_MAIN_NIGHT);

            return;
        }

        //会話
        ConversationType speaker = ConversationType.ME;
        //話す人
        string nameSpeaker = "わたし";

        int[] typeNavigator = {
            1, 2, 3
        };

        if (typeNavigator.Contains(msg9Index))
        {
            speaker = ConversationType.NAVIGATOR;
            nameSpeaker = "ごとうさん";
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(speaker, nameSpeaker, conversation9[msg9Index], new EventDelegate.Callback(ShowConversation9), 0.25f));

        //会話
        msg9Index++;
    }

    int msg9Index = 0;

    /// <summary>
    /// Seconds the screen has been held during the slide step. Update adds to it; a release and
    /// HideSlideMoveTip clear it.
    /// </summary>
    float holdTime;

    /// <summary>
    ///    スライド操作のヒントを表示
    /// </summary>
    public IEnumerator ShowSlideMoveTip()
    {
        //長押し操作のヒントを非表示し、スライド操作のヒント画像を表示する
        holdMoveTip.SetActive(false);
        // Only the left trail shows at first. Each later leg turns off the previous trail and
        // turns on the next one.
        slideMoveTip.SetActive(true);
        slideTrailLeft.SetActive(true);
        slideTrailRight.SetActive(false);
        slideTrailTop.SetActive(false);
        slideTrailBottom.SetActive(false);

        //左スライド
        TweenPosition.Begin(slideMoveTip, 1.25f, new Vector3(-100, -80, 0));

        // Each tween is set for 1.25 s, but the next leg starts after 1 s, so each leg begins
        // wherever the icon has reached. The legs run left, right, up, then back down to (45,
        // -80).
        yield return new WaitForSeconds(1f);

        //右スライドのトレイルアイコンを表示
        slideTrailLeft.SetActive(false);
        slideTrailRight.SetActive(true);

        //右スライド
        TweenPosition.Begin(slideMoveTip, 1.25f, new Vector3(45, -80, 0));

        yield return new WaitForSeconds(1f);

        //上スライドのトレイルアイコンを表示
        slideTrailRight.SetActive(false);
        slideTrailTop.SetActive(true);

        //上スライド
        TweenPosition.Begin(slideMoveTip, 1.25f, new Vector3(45, 120, 0));

        yield return new WaitForSeconds(1f);

        //下スライドのトレイルアイコンを表示
        slideTrailTop.SetActive(false);
        slideTrailBottom.SetActive(true);

        //下スライド
        TweenPosition.Begin(slideMoveTip, 1.25f, new Vector3(45, -80, 0));

        yield return new WaitForSeconds(1f);

        // After about 4 s the icon and the last trail are hidden. Update may stop this coroutine
        // earlier; it is started and stopped by name so StopCoroutine(string) can find it.
        slideMoveTip.SetActive(false);
        slideTrailBottom.gameObject.SetActive(false);
    }

    /// <summary>
    ///    イベント処理
    /// </summary>
    void Update()
    {

        //長押しチュートリアルイベント処理
        if ((tutorialHoldMove == true) && (SingletonMono<MoveCamera>.Instance.distanceToTarget <= 0.75f))
        {
            // Cleared first so conversation 4 opens only once, even though the distance stays at
            // or below 0.75 on later frames.
            tutorialHoldMove = false;

            holdMoveTip.SetActive(false);
            uiTutTipPopup.SetActive(false);

            //4番目の会話表示
            ShowConversation4();
        }

        //スライドチュートリアルのイベント処理
        if (Input.GetMouseButton(0) && (tutorialSlideMove == true))
        {
            //スライド操作のヒントを表示
            SingletonMono<UITutorialTip>.Instance.Show(slideMoveStep2);

            //画面をタッチしている間に
            holdTime += Time.deltaTime;

            //長押し時間を過ぎたら
            if (holdTime >= SingletonMono<MoveCamera>.Instance.holdTime)
            {
                //ナビゲートキャラクタのアニメションを設定する
                naviCharacter1.gameObject.SetActive(true);
                // Once holdTime reaches MoveCamera.holdTime, naviCharacter1 is shown and the flag
                // is cleared. This stops both the counting and any repeat start of
                // ShowSlideMoveTip while the screen stays held. With a 0.5 s threshold at 60 fps,
                // this happens on about the 30th held frame.
                naviCharacter2.gameObject.SetActive(false);
                naviCharacter3.gameObject.SetActive(false);
                naviCharacter1.CrossFade("Tutorial1", 0.5f);
                naviCharacter2.CrossFade("Tutorial1", 0.5f);
                naviCharacter3.CrossFade("Tutorial1", 0.5f);

                //スライドチュートリアルを可しない
                tutorialSlideMove = false;

                //スライド操作のヒントを表示する処理を呼ぶ
                StartCoroutine("ShowSlideMoveTip");
            }
        }

        // A release is handled only if time was counted, so it does nothing after HideSlideMoveTip
        // has zeroed holdTime. holdTime stays above zero after the threshold, so releasing then
        // still resets and re-enables the step.
        if (Input.GetMouseButtonUp(0) && (holdTime > 0f))
        {
            //スライドチュートリアルを可する
            tutorialSlideMove = true;

            //スライド操作のヒントを表示
            SingletonMono<UITutorialTip>.Instance.Show(slideMoveStep1);

            //スライド操作のガイドを表示する処理を止める
            StopCoroutine("ShowSlideMoveTip");

            holdTime = 0f;
            slideMoveTip.SetActive(false);

            //スライドトレイルタ表示のアイコンを全て消す
            slideTrailLeft.SetActive(false);
            slideTrailRight.SetActive(false);
            slideTrailTop.SetActive(false);
            slideTrailBottom.SetActive(false);

            //長押し操作のヒントを表示
            holdMoveTip.SetActive(true);

            // Puts the icon back at (45, -80), where the last leg of ShowSlideMoveTip ends, so the
            // next run starts from the same place.
            slideMoveTip.transform.localPosition = new Vector3(45, -80, 0);
        }
    }

    public void Hint()
    {
        // A single navigator line with no callback, so it leaves every conversation counter
        // unchanged.
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ConversationType.NAVIGATOR, "ごとうさん", "座布団のところがあやしい～～！", 0.25f));
    }

    int msg10Index = 0;

    /// <summary>
    ///     10番目の会話表示処理
    /// </summary>
    public void ShowConversation10()
    {
        //カウンター
        if (msg10Index == conversation10.Length)
        {
            // Two lines, the second spoken by the navigator; after them the method returns without
            // a follow-up step.
            return;
        }

        //会話
        ConversationType speaker = ConversationType.ME;
        //話す人
        string nameSpeaker = "わたし";

        if (msg10Index == 1)
        {
            speaker = ConversationType.NAVIGATOR;
            nameSpeaker = "ごとうさん";
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(speaker, nameSpeaker, conversation10[msg10Index], new EventDelegate.Callback(ShowConversation10), 0.25f));

        //会話
        msg10Index++;
    }

    /// <summary>
    /// Counter for conversation11, used only by ShowConversation11.
    /// </summary>
    int msg11Index = 0;

    /// <summary>
    ///    スライド操作のUIを非表示
    /// </summary>
    public void HideSlideMoveTip()
    {
        //時間をリサイットする
        holdTime = 0f;

        //スライドチュートリアルのイベント処理を止めて
        tutorialSlideMove = false;

        //スライド操作アイコンを非表示して
        slideMoveTip.SetActive(false);

        //操作ガイドとUIを非表示する
        holdMoveTip.SetActive(false);
        // With holdTime at 0 and tutorialSlideMove off, neither slide branch of Update runs any
        // more, so this ends the hold and release handling of the slide step.
        uiTutTipPopup.SetActive(false);
    }

    /// <summary>
    ///    ポイントUIを表する
    /// </summary>
    public void ShowPointUI()
    {
        // Turns on the user info UI; called when conversation 11 ends.
        userInfoUI.SetActive(true);
    }

    /// <summary>
    ///    11番目の会話表示処理
    /// </summary>
    public void ShowConversation11()
    {
        if (msg11Index == conversation11.Length)
        {
            // After the last of the 11 lines, the point UI appears and the indicator coroutine
            // starts by name, so HideGetPointTip can stop it with StopCoroutine(string).
            ShowPointUI();

            //魂の回収インジケーター表示
            StartCoroutine("ShowGetPointTip");

            return;
        }

        //会話
        ConversationType speaker = ConversationType.ME;
        //話す人
        string nameSpeaker = "わたし";

        int[] typeNavigator = {
            1, 2, 4, 5,
            6, 7, 9, 10
        };

        if (typeNavigator.Contains(msg11Index))
        {
            speaker = ConversationType.NAVIGATOR;
            nameSpeaker = "ごとうさん";
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(speaker, nameSpeaker, conversation11[msg11Index], new EventDelegate.Callback(ShowConversation11), 0.25f));

        //会話
        msg11Index++;
    }

    /// <summary>
    ///    ヒントボタンとカメラチェンジボタンを非表示
    /// </summary>
    public void HideTipButton()
    {
        // Hides the hint and camera change buttons that conversation 9 showed.
        buttonHint.SetActive(false);
        buttonChangeCam.SetActive(false);
    }

    /// <summary>
    ///    魂獲得インジケーター表示
    /// </summary>
    public IEnumerator ShowGetPointTip()
    {
        // Loops until stopped from outside, because nothing inside ends it. The indicator moves to
        // x = -300 over 2.5 s, then to x = 300 over 2.5 s, at y = -60, a 5 s cycle.
        getPointTip.SetActive(true);

        while (true)
        {
            //右から左
            TweenPosition.Begin(getPointTip, 2.5f, new Vector3(-300, -60, 0));

            yield return new WaitForSeconds(2.5f);

            //左から右
            TweenPosition.Begin(getPointTip, 2.5f, new Vector3(300, -60, 0));

            yield return new WaitForSeconds(2.5f);
        }
    }

    /// <summary>
    ///     魂獲得インジケーター表示の処理を止める
    /// </summary>
    public void HideGetPointTip()
    {
        // Stops the looping indicator and moves the free camera to a fixed pose: position (2.7,
        // 0.6, 1.45), yaw 100 degrees. Then it continues with conversation 12.
        StopCoroutine("ShowGetPointTip");

        getPointTip.SetActive(false);

        moveCamera.transform.position = new Vector3(2.7f, 0.6f, 1.45f);
        moveCamera.transform.rotation = Quaternion.Euler(new Vector3(0f, 100f, 0));

        ShowConversation12();
    }

    int msg12Index = 0;

    /// <summary>
    ///    12番目の会話表示処理
    /// </summary>
    public void ShowConversation12()
    {
        if (msg12Index == conversation12.Length)
        {
            // First run: reports the elapsed tutorial time, cut to whole seconds (312.8 s becomes
            // 312), and loads RoomMain with first_times set to true.
            if (false == GameConfig.Instance.isFinishTut)
            {
                GAv3.getInstance().LogTiming("Time to Complete Tutorial", (long)(Time.realtimeSinceStartup - startTime), string.Empty, string.Empty);

                Navigator.LoadScene(Scene.RoomMain, "first_times", "true");
            }
            else
            {
                // A replay returns to RoomFestival if that was the previous scene; otherwise it
                // goes to RoomMain.
                if (Scene.RoomFestival == Navigator.BeforeScene)
                {
                    Navigator.LoadScene(Scene.RoomFestival);
                }
                else
                {
                    Navigator.LoadScene(Scene.RoomMain);
                }
            }

            return;
        }

        ConversationType speaker = ConversationType.ME;
        string nameSpeaker = "わたし";

        int[] typeNavigator = {
            0, 1, 2, 3, 4,
            6, 8, 9, 10, 13,
            15, 16
        };

        if (typeNavigator.Contains(msg12Index))
        {
            speaker = ConversationType.NAVIGATOR;
            nameSpeaker = "ごとうさん";
        }

        //キャラクタのアニメションを再生する
        if (msg12Index == 0)
        {
            // Poses change at indices 0, 9, 11 and 15, with the same one-visible-model pattern as
            // conversation 8.
            naviCharacter1.gameObject.SetActive(true);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(false);
            naviCharacter1.CrossFade("Tutorial1", 0.5f);
            naviCharacter2.CrossFade("Tutorial1", 0.5f);
            naviCharacter3.CrossFade("Tutorial1", 0.5f);
        }
        else if (msg12Index == 9)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(true);
            naviCharacter1.CrossFade("Tutorial3", 0.5f);
            naviCharacter2.CrossFade("Tutorial3", 0.5f);
            naviCharacter3.CrossFade("Tutorial3", 0.5f);
        }
        else if (msg12Index == 11)
        {
            naviCharacter1.gameObject.SetActive(true);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(false);
            naviCharacter1.CrossFade("Tutorial1", 0.5f);
            naviCharacter2.CrossFade("Tutorial1", 0.5f);
            naviCharacter3.CrossFade("Tutorial1", 0.5f);
        }
        else if (msg12Index == 15)
        {
            naviCharacter1.gameObject.SetActive(false);
            naviCharacter2.gameObject.SetActive(false);
            naviCharacter3.gameObject.SetActive(true);
            naviCharacter1.CrossFade("Tutorial3", 0.5f);
            naviCharacter2.CrossFade("Tutorial3", 0.5f);
            naviCharacter3.CrossFade("Tutorial3", 0.5f);
        }

        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(speaker, nameSpeaker, conversation12[msg12Index], new EventDelegate.Callback(ShowConversation12), 0.25f));

        //会話
        msg12Index++;
    }

    public void SkipTutorial()
    {
        // Opens the skip dialog only; this method does not end the tutorial or change any tutorial
        // state itself.
        UIManager.Instance.ShowDialog(DialogName.UISkipTutorial);
    }
}
