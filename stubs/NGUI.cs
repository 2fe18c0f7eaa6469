// Stand-in for the NGUI widgets and helpers that the game's UI scripts call (UILabel, UISprite,
// UISlicedSprite, UIPanel, UIImageButton, UIButtonSound, NGUITools, TweenPosition,
// ActiveAnimation), written from those calls. Widgets keep their state; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;
    /// <summary>Sizes the sprite to its image; the placeholder art has no size to take.</summary>
    public void MakePixelPerfect() { }
}

public class UISlicedSprite : UISprite { }

public class UIPanel : MonoBehaviour
{
    /// <summary>Centre x, y and size z, w of the area the panel shows.</summary>
    public Vector4 clipRange;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite = "";
    public string hoverSprite = "";
    public string pressedSprite = "";
}

public class UIButtonSound : MonoBehaviour
{
    public AudioClip audioClip;
}

public static class NGUITools
{
    /// <summary>No audio output here: the clip is not heard.</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }
}

/// <summary>Moves its object's localPosition to a target over a duration, in the frames that follow.</summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1;
    float elapsed;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    public void Reset() { elapsed = 0; }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        transform.localPosition = from + (to - from) * t;
        if (t >= 1) enabled = false;
    }
}

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public class ActiveAnimation : MonoBehaviour
{
    public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
    {
        anim.Play();
        return null;
    }
}
