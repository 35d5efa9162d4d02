// Stand-in for DOTween (DG.Tweening), not the real one: tweens move their target frame by frame, driven by a behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening;

/// <summary>
/// Only these two eases exist here, unlike DOTween's full set. The curves match DOTween's, so at
/// half time OutQuad gives 0.75 and InQuad 0.25.
/// </summary>
public enum Ease { OutQuad, InQuad }

public class Tween
{
    internal float delay, duration, time;
    internal Ease ease;
    internal Action start, complete;
    internal Action<float> update;

    private Tween With(Action change)
    {
        change();
        return this;
    }

    public Tween SetDelay(float value) => With(() => delay = value);
    public Tween SetEase(Ease value) => With(() => ease = value);
    public Tween OnStart(Action action) => With(() => start += action);
    public Tween OnPlay(Action action) => OnStart(action);
    public Tween OnComplete(Action action) => With(() => complete = action);

    // True once ended; OnStart and OnPlay run after the delay.
    internal bool Step(float seconds)
    {
        if ((time += seconds) < delay)
        {
            return false;
        }
        start?.Invoke();
        start = null;
        var t = duration > 0 ? Math.Min(1, (time - delay) / duration) : 1;
        update?.Invoke(ease == Ease.InQuad ? t * t : t * (2 - t));
        if (t < 1)
        {
            return false;
        }
        complete?.Invoke();
        return true;
    }
}

public class DOTween : MonoBehaviour
{
    private static readonly List<Tween> tweens = [];
    private static DOTween driver;

    internal static Tween Add(Tween tween)
    {
        driver ??= new GameObject("[DOTween]").AddComponent<DOTween>();
        tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (var tween in tweens.ToList().Where(tween => tween.Step(Time.deltaTime)))
        {
            tweens.Remove(tween);
        }
    }

    public static void KillAll()
    {
        tweens.Clear();
        driver = null;
    }
}

public static class DOVirtual
{
    public static Tween DelayedCall(float delay, Action callback) => DOTween.Add(new Tween { delay = delay, complete = callback });
}

public static class ShortcutExtensions
{
    // From where the target is when the tween starts.
    private static Tween To(Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
    {
        var tween = new Tween { duration = duration };
        return DOTween.Add(tween.OnStart(() =>
        {
            var from = get();
            tween.update = t => set(from + (end(from) - from) * t);
        }));
    }

    private static Tween Move(Transform target, Func<Vector3, Vector3> end, float duration) =>
        To(() => target.position, v => target.position = v, end, duration);

    public static Tween DOScale(this Transform target, Vector3 end, float duration) =>
        To(() => target.localScale, v => target.localScale = v, from => end, duration);

    public static Tween DORotate(this Transform target, Vector3 end, float duration) =>
        To(() => target.eulerAngles, v => target.eulerAngles = v, from => end, duration);

    public static Tween DOMove(this Transform target, Vector3 end, float duration) => Move(target, from => end, duration);
    public static Tween DOMoveX(this Transform target, float x, float duration) => Move(target, from => new Vector3(x, from.y, from.z), duration);
    public static Tween DOMoveY(this Transform target, float y, float duration) => Move(target, from => new Vector3(from.x, y, from.z), duration);
}
