// Small working replacement for the NGUI UI kit: the widgets, tween, grid and helpers the game calls.
using AnimationOrTween;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float alpha = 1f;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

// Lays its children out in a row, one cell apart, when asked to reposition.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        int i = 0;
        foreach (var child in transform.GetComponentsInChildren<Transform>())
            if (child.parent == transform)
                child.localPosition = new Vector3(cellWidth * i++, 0, 0);
    }
}

// Moves its own transform between from and to over duration; enabled while it plays.
public class TweenTransform : MonoBehaviour
{
    public Transform from;
    public Transform to;
    public float duration = 1f;

    Direction direction = Direction.Forward;
    float factor;

    public void PlayForward() => Play(Direction.Forward);
    public void PlayReverse() => Play(Direction.Reverse);

    void Play(Direction d)
    {
        direction = d;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction == Direction.Forward ? 0f : 1f;
        Sample();
    }

    void Update()
    {
        factor = System.Math.Clamp(factor + (int)direction * Time.deltaTime / duration, 0f, 1f);
        Sample();
        if (factor == (direction == Direction.Forward ? 1f : 0f))
            enabled = false;
    }

    /// <summary>
    /// Only the position moves. NGUI's TweenTransform also blends rotation and scale between from
    /// and to.
    /// </summary>
    void Sample() => transform.position = Vector3.Lerp(from.position, to.position, factor);
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab) as GameObject;
        var t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = new Vector3(1, 1, 1);
        go.layer = parent.layer;
        return go;
    }
}

public static class NGUIDebug
{
    public static void Log(string text) => System.Console.WriteLine(text);
}
