// Stand-in for DOTween: sequences of linear tweens that Engine.Frame advances.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace DG.Tweening;

public enum Ease { InOutSine, InBack, InSine, InCubic }

public delegate void TweenCallback();

public static class DOTween
{
    internal static readonly List<Sequence> sequences = new();

    public static Sequence Sequence()
    {
        var sequence = new Sequence();
        sequences.Add(sequence);
        return sequence;
    }

    internal static void Update(float deltaTime) => sequences.RemoveAll(s => s.Update(deltaTime));
}

public class Tween
{
    internal float at, duration;
    internal Action<float> apply;
}

public class Tweener<T> : Tween where T : struct
{
    private readonly Func<T> get;
    private readonly Action<T> set;
    private readonly T end;
    private T? from;

    internal Tweener(Func<T> get, Action<T> set, T end, float duration)
    {
        (this.get, this.set, this.end, this.duration) = (get, set, end, duration);
        apply = Goto;
    }

    /// <summary>
    /// The ease is ignored, so every tween in this stub runs linearly, unlike DOTween, which shapes
    /// progress by the chosen ease.
    /// </summary>
    public Tweener<T> SetEase(Ease ease) => this;

    public Tweener<T> From(T value)
    {
        set(value);
        return this;
    }

    private void Goto(float t)
    {
        from ??= get();
        set((T)(from.Value + ((dynamic)end - from.Value) * t));
    }
}

public class Sequence
{
    private readonly List<Tween> tweens = new();
    private float end, last, elapsed;

    public Sequence Append(Tween tween) => Insert(end, tween);

    public Sequence Join(Tween tween) => Insert(last, tween);

    public Sequence Insert(float atPosition, Tween tween)
    {
        tweens.Add(tween);
        tween.at = last = atPosition;
        end = Math.Max(end, atPosition + tween.duration);
        return this;
    }

    public Sequence AppendCallback(TweenCallback callback) => Append(new Tween() { apply = _ => callback() });

    internal bool Update(float deltaTime)
    {
        elapsed += deltaTime;
        foreach (var tween in tweens.Where(t => t.at <= elapsed).ToList())
        {
            var progress = tween.duration > 0 ? Math.Min(1, (elapsed - tween.at) / tween.duration) : 1;
            tween.apply(progress);
            if (progress == 1)
            {
                tweens.Remove(tween);
            }
        }
        return tweens.Count == 0;
    }
}

public static class ShortcutExtensions
{
    public static Tweener<float> DOFade(this TMP_Text target, float endValue, float duration) => new(() => target.color.a, a => target.color = target.color with { a = a }, endValue, duration);

    public static Tweener<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) => new(() => target.localScale, s => target.localScale = s, endValue, duration);

    public static Tweener<float> DOLocalMoveY(this Transform target, float endValue, float duration) => new(() => target.localPosition.y, y => target.localPosition = target.localPosition with { y = y }, endValue, duration);
}
