// Stand-in for NGUI (global namespace): layout and scrolling. UIGrid lays its children out in cells, SpringPanel
// moves a panel to a position over a few frames, UIScrollBar keeps a value and reports its changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Set to lay the children out on the next Update.
    public bool repositionNow;

    // Puts the active children in cells, line after line (maxPerLine 0: a single line), starting at the
    // top left, or centred on the grid's origin with the Center pivot.
    public void Reposition()
    {
        var children = Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(t => t.gameObject.activeSelf).ToList();
        if (sorting == Sorting.Alphabetic) children = children.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        int count = children.Count;
        if (count == 0) return;
        int perLine = maxPerLine > 0 ? Math.Min(maxPerLine, count) : count;
        int lines = (count + perLine - 1) / perLine;
        int cols = arrangement == Arrangement.Horizontal ? perLine : lines;
        int rows = arrangement == Arrangement.Horizontal ? lines : perLine;
        float dx = pivot == UIWidget.Pivot.Center ? -(cols - 1) * cellWidth / 2f : 0f;
        float dy = pivot == UIWidget.Pivot.Center ? (rows - 1) * cellHeight / 2f : 0f;
        for (int i = 0; i < count; i++)
        {
            int col = arrangement == Arrangement.Horizontal ? i % perLine : i / perLine;
            int row = arrangement == Arrangement.Horizontal ? i / perLine : i % perLine;
            var t = children[i];
            t.localPosition = new Vector3(dx + col * cellWidth, dy - row * cellHeight, t.localPosition.z);
        }
    }

    private void Start() { Reposition(); }

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    // Which ways the content can be dragged; set in the prefab (NGUI works them out from its movement setting).
    public bool canMoveHorizontally { get; set; } = true;
    public bool canMoveVertically { get; set; }

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    // Scrolls the content back to where it started.
    public void ResetPosition()
    {
        var p = panel;
        var spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        transform.localPosition += new Vector3(p.clipOffset.x, p.clipOffset.y, 0);
        p.clipOffset = Vector2.zero;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIScrollBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // With more than one step the value snaps to 0, 1/(n-1), ..., 1.
    public int numberOfSteps;

    private float _value;

    public float value
    {
        get { return Snap(_value); }
        set
        {
            float v = Snap(Mathf.Clamp01(value));
            if (v == _value) return;
            _value = v;
            EventDelegate.Execute(onChange);
        }
    }

    // A click on the bar moves its thumb one step on (a tenth without steps), back to 0 after the end.
    private void OnClick()
    {
        float step = numberOfSteps > 1 ? 1f / (numberOfSteps - 1) : 0.1f;
        value = value >= 1f - step / 2 ? 0f : value + step;
    }

    private float Snap(float v)
    {
        return numberOfSteps > 1 ? Mathf.RoundToInt(v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1) : v;
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public OnFinished onFinished;
    private Vector3 _target;
    private float _strength;

    // Starts moving the panel on go towards the local position pos; stronger springs arrive sooner.
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var spring = go.GetComponent<SpringPanel>();
        if (spring == null) spring = go.AddComponent<SpringPanel>();
        spring._target = pos;
        spring._strength = strength;
        spring.enabled = true;
        return spring;
    }

    private void Update()
    {
        var from = transform.localPosition;
        float t = 1f - (float)Math.Exp(-_strength * Time.deltaTime);
        var to = (_target - from).magnitude < 0.01f ? _target : Vector3.Lerp(from, _target, t);
        transform.localPosition = to;
        var panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= new Vector2(to.x - from.x, to.y - from.y);
        if (to != _target) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    // Raised with the child's index each time the view centres on a child.
    public event Action<int> CenterOnChildByIndex;

    // The index (among this object's children) of the active child nearest the centre of the panel's view; -1 if none.
    public int GetClosestChildIndex()
    {
        var center = ViewCenter();
        int best = -1;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            float d = (child.position - center).sqrMagnitude;
            if (d < bestDistance) { bestDistance = d; best = i; }
        }
        return best;
    }

    // As NGUI does when enabled: springs the panel so that the nearest child sits in the centre.
    private void OnEnable()
    {
        int index = GetClosestChildIndex();
        if (index < 0) return;
        var panel = FindPanel();
        if (panel != null)
        {
            var pt = panel.cachedTransform;
            var offset = pt.InverseTransformPoint(transform.GetChild(index).position) - pt.InverseTransformPoint(ViewCenter());
            var scroll = panel.GetComponent<UIScrollView>();
            if (scroll != null && !scroll.canMoveHorizontally) offset.x = 0f;
            if (scroll != null && !scroll.canMoveVertically) offset.y = 0f;
            offset.z = 0f;
            SpringPanel.Begin(panel.cachedGameObject, pt.localPosition - offset, 8f);
        }
        if (CenterOnChildByIndex != null) CenterOnChildByIndex(index);
    }

    private UIPanel FindPanel()
    {
        for (var t = transform; t != null; t = t.parent)
        {
            var panel = t.GetComponent<UIPanel>();
            if (panel != null) return panel;
        }
        return null;
    }

    private Vector3 ViewCenter()
    {
        var panel = FindPanel();
        if (panel == null) return transform.position;
        var corners = panel.worldCorners;
        return (corners[0] + corners[2]) * 0.5f;
    }
}
