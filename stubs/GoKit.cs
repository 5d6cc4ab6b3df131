// Stand-in for the GoKit tween library: tweens a transform's position (or only waits) on the frame loop
// and calls the completion handler when done.
using System;
using UnityEngine;

public class GoTweenConfig {
    internal Vector3? targetPosition;

    public GoTweenConfig position(Vector3 end) {
        targetPosition = end;
        return this;
    }
}

public abstract class AbstractGoTween {
    internal Tween tween;
}

public class GoTween : AbstractGoTween {
    public GoTween setOnCompleteHandler(Action<AbstractGoTween> onComplete) {
        tween.done = () => onComplete(this);
        return this;
    }
}

public static class Go {
    public static GoTween to(object target, float duration, GoTweenConfig config) {
        Action<float> step = null;
        if (config.targetPosition.HasValue && target is Transform trans) {
            Vector3 from = trans.position, end = config.targetPosition.Value;
            step = t => trans.position = Vector3.Lerp(from, end, t);
        }
        return new GoTween { tween = Tween.Add(target, null, duration, step) };
    }

    public static void killAllTweensWithTarget(object target) {
        Engine.tweens.RemoveAll(t => t.target == target && t.kind == null);
    }
}
