/*
 * Gives any GameObject a click callback. Get adds this listener and a Button when they are
 * missing, and hooks the Button's onClick to __Click once. __Click then hands the clicked object
 * to onClick.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点击监听：经同一物体上的 Button（没有则添加）触发 onClick
/// </summary>
public class EventTriggerListener : MonoBehaviour
{
    /// <summary>
    /// Set by assignment, so a new handler replaces the old one; while it is null, clicks are
    /// ignored.
    /// </summary>
    public System.Action<GameObject> onClick;
    /// <summary>
    /// Guards the AddListener call, so calling Get again on the same object never adds a second
    /// Button listener and one click fires onClick once.
    /// </summary>
    private bool m_isBind;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        if (!listener.m_isBind)
        {
            Button btn = go.GetComponent<Button>();
            if (btn == null)
            {
                btn = go.AddComponent<Button>();
            }
            btn.onClick.AddListener(listener.__Click);
            listener.m_isBind = true;
        }
        return listener;
    }

    void __Click()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
