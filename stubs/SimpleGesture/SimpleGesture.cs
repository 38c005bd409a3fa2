// Stand-in for the SimpleGesture asset: four-axis swipes. A swipe is one touch from Began to Ended
// whose longer axis moves past MinDistance pixels; handlers are dropped when a scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GestureInfoSwipe
{
    public Vector2 firstPosition;
    public Vector2 endPosition;
}

public static class SimpleGesture
{
    public const float MinDistance = 100;
    private static readonly List<Action<GestureInfoSwipe>> up = new List<Action<GestureInfoSwipe>>(), down = new List<Action<GestureInfoSwipe>>(),
        left = new List<Action<GestureInfoSwipe>>(), right = new List<Action<GestureInfoSwipe>>();
    private static Vector2? start;

    static SimpleGesture()
    {
        Host.SceneUnloading += () => { up.Clear(); down.Clear(); left.Clear(); right.Clear(); };
        Host.EarlyUpdate += Watch;
    }

    public static void On4AxisSwipeUp(Action<GestureInfoSwipe> handler) => up.Add(handler);
    public static void On4AxisSwipeDown(Action<GestureInfoSwipe> handler) => down.Add(handler);
    public static void On4AxisSwipeLeft(Action<GestureInfoSwipe> handler) => left.Add(handler);
    public static void On4AxisSwipeRight(Action<GestureInfoSwipe> handler) => right.Add(handler);

    private static void Watch()
    {
        if (Input.touchCount != 1)
        {
            start = null;
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began) start = touch.position;
        if (touch.phase != TouchPhase.Ended || start == null) return;
        Vector2 d = touch.position - start.Value;
        var info = new GestureInfoSwipe { firstPosition = start.Value, endPosition = touch.position };
        start = null;
        List<Action<GestureInfoSwipe>> handlers;
        if (Math.Abs(d.x) >= Math.Abs(d.y)) handlers = Math.Abs(d.x) < MinDistance ? null : d.x > 0 ? right : left;
        else handlers = Math.Abs(d.y) < MinDistance ? null : d.y > 0 ? up : down;
        if (handlers != null)
            foreach (var h in handlers.ToArray()) h(info);
    }
}
