// Stand-in for FingerGestures, the touch gesture library: its static gesture events, which the
// host raises for the touches it stands for.
using System;
using UnityEngine;

public static class FingerGestures
{
    public static event Action<Vector2, Vector2, float> OnPinchMove;
    public static event Action<Vector2, Vector2> OnDragBegin;
    public static event Action<Vector2, Vector2> OnDragMove;
    public static event Action<Vector2> OnDragEnd;

    public static void RaisePinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (OnPinchMove != null)
            OnPinchMove(fingerPos1, fingerPos2, delta);
    }

    public static void RaiseDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (OnDragBegin != null)
            OnDragBegin(fingerPos, startPos);
    }

    public static void RaiseDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (OnDragMove != null)
            OnDragMove(fingerPos, delta);
    }

    public static void RaiseDragEnd(Vector2 fingerPos)
    {
        if (OnDragEnd != null)
            OnDragEnd(fingerPos);
    }
}
