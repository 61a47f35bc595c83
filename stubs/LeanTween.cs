// Stand-in for the LeanTween tween library, which no package serves: LTRect and the move, alpha and
// scale tweens that src/ starts, with the options it passes. Tweens advance once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTRect
{
    public float x, y, width, height, alpha = 1;

    public LTRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>Reading the rect sets GUI.color's alpha to the rect's, so what is drawn with it fades.</summary>
    public Rect rect
    {
        get
        {
            Color color = GUI.color;
            color.a = alpha;
            GUI.color = color;
            return new Rect(x, y, width, height);
        }
    }
}

public enum LeanTweenType { easeOutQuad, easeOutBack }

/// <summary>Options come in pairs: "ease" a LeanTweenType, "onComplete" an Action&lt;int&gt;, "onCompleteParam" its int.</summary>
public static class LeanTween
{
    private class Tween
    {
        public float time, elapsed;
        public LeanTweenType ease;
        public Action<float> apply;
        public Action<int> onComplete;
        public int onCompleteParam;
    }

    /// <summary>Advances the tweens in the scene's Update.</summary>
    private class Runner : MonoBehaviour
    {
        private void Update() => LeanTween.Update();
    }

    private static readonly List<Tween> tweens = new List<Tween>();

    public static void move(LTRect rect, Vector2 to, float time, object[] options)
    {
        float fromX = rect.x, fromY = rect.y;
        Add(time, options, t => { rect.x = fromX + (to.x - fromX) * t; rect.y = fromY + (to.y - fromY) * t; });
    }

    public static void alpha(LTRect rect, float to, float time, object[] options)
    {
        float from = rect.alpha;
        Add(time, options, t => rect.alpha = from + (to - from) * t);
    }

    public static void scale(LTRect rect, Vector2 to, float time, object[] options)
    {
        float fromWidth = rect.width, fromHeight = rect.height;
        Add(time, options, t => { rect.width = fromWidth + (to.x - fromWidth) * t; rect.height = fromHeight + (to.y - fromHeight) * t; });
    }

    /// <summary>A time of 0 applies at once; the first tween of a scene starts its runner.</summary>
    private static void Add(float time, object[] options, Action<float> apply)
    {
        Tween tween = new Tween { time = time, apply = apply };
        for (int i = 0; i + 1 < options.Length; i += 2)
            switch ((string)options[i])
            {
                case "ease": tween.ease = (LeanTweenType)options[i + 1]; break;
                case "onComplete": tween.onComplete = (Action<int>)options[i + 1]; break;
                case "onCompleteParam": tween.onCompleteParam = (int)options[i + 1]; break;
            }
        if (time <= 0)
        {
            Finish(tween);
            return;
        }
        if (GameObject.Find("LeanTween") == null)
        {
            tweens.Clear();
            new GameObject("LeanTween").AddComponent<Runner>();
        }
        tweens.Add(tween);
    }

    private static void Update()
    {
        foreach (Tween tween in tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed >= tween.time)
            {
                tweens.Remove(tween);
                Finish(tween);
            }
            else
                tween.apply(Ease(tween.ease, tween.elapsed / tween.time));
        }
    }

    private static void Finish(Tween tween)
    {
        tween.apply(1);
        tween.onComplete?.Invoke(tween.onCompleteParam);
    }

    /// <summary>easeOutBack overshoots the end a little before settling; easeOutQuad slows into it.</summary>
    private static float Ease(LeanTweenType ease, float t)
    {
        float left = t - 1;
        if (ease == LeanTweenType.easeOutBack)
            return 1 + left * left * (2.70158f * left + 1.70158f);
        return 1 - left * left;
    }
}
