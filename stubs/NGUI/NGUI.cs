// Stand-in for NGUI, the UI library: the widgets keep their state (text, sprite name, fill, value)
// and draw nothing; tweens and springs run their timeline on the frame loop; AddChild copies a
// prefab under a parent.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    /// <summary>Called with the new value whenever it changes; the scene wires it.</summary>
    public System.Action<float> onChange;

    public float value
    {
        get { return mValue; }
        set
        {
            value = Mathf.Clamp01(value);
            if (mValue == value)
                return;
            mValue = value;
            if (onChange != null)
                onChange(value);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    /// <summary>The children, in order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in transform)
            list.Add(t);
        return list;
    }

    /// <summary>Lays the children out; here nothing is drawn and nothing reads their places.</summary>
    public void Reposition()
    {
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go)
            go.SetActive(state);
    }

    /// <summary>A copy of the prefab under the parent, named as the prefab, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

/// <summary>Runs from 0 to 1 over duration after delay (or back), then disables itself and
/// calls onFinished.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public float factor;
    /// <summary>Called once each time the tween reaches its end; the scene wires it.</summary>
    public System.Action onFinished;
    int m_Direction = 1;
    float m_Waited;

    public void ResetToBeginning()
    {
        factor = m_Direction < 0 ? 1f : 0f;
        m_Waited = 0;
    }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(int direction)
    {
        m_Direction = direction;
        enabled = true;
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (m_Waited < delay)
        {
            m_Waited += dt;
            return;
        }
        factor = Mathf.Clamp01(factor + m_Direction * (duration > 0 ? dt / duration : 1f));
        if (factor == (m_Direction > 0 ? 1f : 0f))
        {
            enabled = false;
            if (onFinished != null)
                onFinished();
        }
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.m_Direction = 1;
        tween.ResetToBeginning();
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.to;
        tween.to = alpha;
        return tween;
    }
}

/// <summary>Runs its timeline; the position it would move to is not drawn here.</summary>
public class TweenPosition : UITweener
{
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin<TweenPosition>(go, duration);
    }
}

public class TweenScale : UITweener
{
}

/// <summary>Pulls the object's position to target, faster with more strength, then disables itself.</summary>
public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;
    public bool worldSpace;
    public bool ignoreTimeScale;

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
            sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        Vector3 pos = worldSpace ? transform.position : transform.localPosition;
        pos = Vector3.Lerp(pos, target, 1f - (float)System.Math.Exp(-strength * dt));
        if (Vector3.Distance(pos, target) < 0.01f)
        {
            pos = target;
            enabled = false;
        }
        if (worldSpace)
            transform.position = pos;
        else
            transform.localPosition = pos;
    }
}

public static class Localization
{
    /// <summary>The chosen language, kept in PlayerPrefs.</summary>
    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
        set { PlayerPrefs.SetString("Language", value); }
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The UI camera that handles the touches.</summary>
    public static Camera currentCamera;

    void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }
}

public static class NGUIMath
{
    /// <summary>A world point as seen by worldCam, placed in relativeTo's parent space of the UI.</summary>
    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
    {
        Vector3 pos = worldCam.WorldToScreenPoint(worldPos);
        if (relativeTo == null || relativeTo.parent == null)
            return pos;
        return relativeTo.parent.InverseTransformPoint(pos);
    }
}
