// Stand-in for NGUI's interaction types: UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIInput,
// UIProgressBar, UIScrollView, UIAnchor, UICamera and UIDrawCall. Clicks arrive as the OnClick
// message (a test or the host sends it); nothing is raycast, laid out or drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    /// <summary>A disabled button ignores clicks.</summary>
    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] string mNormalSprite;

    public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; } }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : UIWidgetContainer
{
    /// <summary>Toggles sharing a non-zero group are radio buttons: one of them is on.</summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value) return;
            mIsActive = value;
            if (value && group != 0)
            {
                foreach (UIToggle t in FindObjectsOfType<UIToggle>())
                {
                    if (t != this && t.group == group) t.value = false;
                }
            }
            EventDelegate.Execute(onChange);
        }
    }

    void OnClick()
    {
        if (enabled) value = group != 0 || !value;
    }
}

/// <summary>A text field: value is what the player typed.</summary>
public class UIInput : UIWidgetContainer
{
    public string value = string.Empty;
}

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Moves the content back to its start; nothing is laid out here.</summary>
    public void ResetPosition() { }
}

public class UIAnchor : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    /// <summary>The object under the touch; nothing is raycast, so only a test sets it.</summary>
    public static GameObject hoveredObject { get; set; }

    /// <summary>The last hit of a touch; nothing is raycast, so it stays empty.</summary>
    public static RaycastHit lastHit;
}

public class UIDrawCall : MonoBehaviour
{
    /// <summary>Frees unused draw calls; nothing is drawn, so there are none.</summary>
    public static void ReleaseInactive() { }
}
