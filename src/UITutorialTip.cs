/*
 * Sets the tip label to the given message text.
 */
using UnityEngine;

public class UITutorialTip : SingletonMono<UITutorialTip>
{
	public UILabel lblMessage;
    
    public void Show(string message)
    {
        lblMessage.text = message;
    }

}
