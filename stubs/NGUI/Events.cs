// Stand-in for NGUI (global namespace): UICamera (the event sender; Click is how the start clicks an object),
// UIEventListener and EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // A tap on go, as NGUI delivers it: OnPress(true), OnPress(false), then OnClick, each sent as a message
    // to the MonoBehaviours of go. Nothing happens if go is not active.
    public static void Click(GameObject go)
    {
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick");
    }

    private static void Notify(GameObject go, string message, params object[] args)
    {
        if (go == null || !go.activeInHierarchy) return;
        foreach (var mb in go.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, args);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    // The listener of go, added on first use.
    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    private EventDelegate(Callback callback) { _callback = callback; }

    // Adds the callback unless the list already holds it.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (var d in list)
            if (d._callback == callback) return d;
        var added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d._callback == callback) > 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray())
            if (d._callback != null) d._callback();
    }
}

// A button wired in its prefab to a handler: on a click it sends functionName, with the button, to target's scripts.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        foreach (var mb in target.GetComponents<MonoBehaviour>()) Engine.Send(mb, functionName, gameObject);
    }
}
