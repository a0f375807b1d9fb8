// Small working replacement for NGUI's widgets and tweens, with the members that the game calls.
// A tween runs from `from` to `to` over `duration` after `delay` (in real time unless ignoreTimeScale
// is off), through `animationCurve` when set; style Once disables it at the end.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
    public int width = 100, height = 100;
    public Vector2 localSize => new Vector2(width, height);
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

    public void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public float delay;
    public float duration = 1;
    public bool ignoreTimeScale = true;
    private float factor, startTime, direction = 1;
    private bool running;

    /// <summary>
    /// Play here only enables the tween and takes no direction; NGUI's Play(bool forward) can also
    /// run it in reverse.
    /// </summary>
    public void Play()
    {
        enabled = true;
    }

    public void ResetToBeginning()
    {
        running = false;
        factor = 0;
        direction = 1;
        Sample(0);
    }

    private void Update()
    {
        float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!running)
        {
            running = true;
            startTime = now + delay;
        }
        if (now < startTime) return;
        factor += (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / (duration > 0 ? duration : 0.0001f) * direction;
        if (style == Style.Loop && factor > 1) factor -= 1;
        else if (style == Style.PingPong && (factor > 1 || factor < 0))
        {
            factor = factor > 1 ? 2 - factor : -factor;
            direction = -direction;
        }
        else if (style == Style.Once && factor >= 1)
        {
            factor = 1;
            Sample(1);
            // The tween only disables itself at the end; NGUI also fires its onFinished callbacks
            // at this point, and this class has none.
            enabled = false;
            return;
        }
        Sample(factor);
    }

    private void Sample(float f)
    {
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f);
    }

    protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float value)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, value);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float value)
    {
        transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, value));
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float value)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, value);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void OnUpdate(float value)
    {
        float alpha = from + (to - from) * value;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = alpha;
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite == null) return;
        Color c = sprite.color;
        c.a = alpha;
        sprite.color = c;
    }
}
