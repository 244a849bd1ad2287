/*
 * Shows the opening tutorial lines with a typewriter effect, one per click, then hands over to
 * conversation 1 and hides itself.
 */
using UnityEngine;

public class UITutorialStart : SingletonMono<UITutorialStart>
{
    public int index = 0;
    public UILabel lblMessage;
    public TypewriterEffect effect;
    public UISprite triangle;
    

    private string[] messages = new string[] { 
        "長期休暇を利用して、私一人",
        "おばあちゃんが昔住んでいたおうちに\n久しぶりに来ました",
        "しばらく放っておいた\nおうちのメンテナンスも兼ねています",
        "バカンス兼バイトってところでしょうか……",
    };

    void Start()
    {
        ShowNext(true);
    }

    void OnClick()
    {
        ShowNext();
    }

    public void ShowNext(bool force = false)
    {
        // The end check comes before the triangle gate, so once the fourth line is set, any click
        // hands over.
        if (index == messages.Length)
        {
            ManualSingletonMono<TutorialController>.Instance.ShowConversation1();
            gameObject.SetActive(false);
            return;
        }

        // Clicks are ignored while the triangle is hidden, which lasts until the typewriter
        // finishes; Start passes force so the first line shows at once.
        if (!force && !triangle.enabled)
            return;

        triangle.enabled = false;
        lblMessage.text = messages[index];
        effect.ResetToBeginning();
        EventDelegate.Add(effect.onFinished, ShowTriangle);
        index++;
    }

    public void ShowTriangle()
    {
        triangle.enabled = true;
    }
}
