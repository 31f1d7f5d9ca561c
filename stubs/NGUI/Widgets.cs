// Stand-in for NGUI (global namespace): the root, panels, widgets (label, sprite, texture), TweenScale and NGUITools.
// Nothing is drawn: widgets keep the state the game sets (text, sprite name, fill, colour, size).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // Every enabled root, in the order they were enabled.
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    // The height of the screen in UI units; the stand-in always scales to manualHeight.
    public int activeHeight { get { return manualHeight; } }

    private void OnEnable() { list.Add(this); }

    private void OnDisable() { list.Remove(this); }
}

public class UIPanel : MonoBehaviour
{
    // How far the content has scrolled from where it started (SpringPanel moves the panel and shifts this back),
    // so the visible area stays in place while the panel moves.
    internal Vector2 clipOffset;

    public Transform cachedTransform { get { return transform; } }

    public GameObject cachedGameObject { get { return gameObject; } }

    // The visible area: the screen in UI units of the root above (the stand-in does not clip to a smaller region).
    public Vector2 GetViewSize()
    {
        UIRoot root = null;
        for (var t = transform; t != null && root == null; t = t.parent) root = t.GetComponent<UIRoot>();
        float height = root != null ? root.activeHeight : Screen.height;
        return new Vector2(height * Screen.width / Screen.height, height);
    }

    // The corners of the visible area in world space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] worldCorners
    {
        get
        {
            var size = GetViewSize();
            float x0 = clipOffset.x - size.x / 2f, x1 = clipOffset.x + size.x / 2f;
            float y0 = clipOffset.y - size.y / 2f, y1 = clipOffset.y + size.y / 2f;
            return new[]
            {
                transform.TransformPoint(new Vector3(x0, y0, 0)), transform.TransformPoint(new Vector3(x0, y1, 0)),
                transform.TransformPoint(new Vector3(x1, y1, 0)), transform.TransformPoint(new Vector3(x1, y0, 0))
            };
        }
    }
}

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Center }

    [System.Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public Color color = Color.white;
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    public int width { get; set; } = 100;

    public int height { get; set; } = 100;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // With no atlas to read a native size from, only the position is snapped to whole units.
    public void MakePixelPerfect()
    {
        var p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    private string _text = "";

    public string text { get { return _text; } set { _text = value ?? ""; } }
}

public class UISprite : UIWidget
{
    private float _fillAmount = 1f;

    public string spriteName = "";

    public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget { }

// A scale tween: the game only switches it on and off.
public class TweenScale : MonoBehaviour { }

public static class NGUITools
{
    // A copy of the prefab under parent, at the parent's origin, keeping the prefab's name.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab, parent.transform);
        go.name = prefab.name;
        var t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }
}
