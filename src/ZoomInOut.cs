/*
 * Scales the target by pinch and moves it by drag through FingerGestures events; the target is
 * this object by default. Zoom stays between zoomMin and zoomMax. When a drag ends, the position
 * is clamped to bounds scaled by the zoom, and a spring eases it back if it was outside them.
 */
using UnityEngine;

public class ZoomInOut : MonoBehaviour
{
	public Transform target;
	public bool allowZoom;
	public bool allowMove;
	public float zoomMin;
	public float zoomMax;
	public Vector3 moveMin;
	public Vector3 moveMax;
	public float zoomSpeed;

	float zoomAmount;

	void Awake ()
	{
		if (target == null)
		{
			target = transform;
		}

		// The starting zoom is the target's current x scale, so pinching continues from it.
		zoomAmount = CalculateZoom();
	}

	void OnEnable ()
	{
		if (allowZoom)
		{
			FingerGestures.OnPinchMove += HandleFingerGesturesOnPinchMove;
		}

		if (allowMove)
		{
			FingerGestures.OnDragBegin += HandleOnDragBegin;
			FingerGestures.OnDragMove += HandleOnDragMove;
			FingerGestures.OnDragEnd += HandleOnDragEnd;
		}
	}

	/// <summary>
	/// Unsubscribes under the same flags as OnEnable. Changing the flags while enabled would leave
	/// handlers attached.
	/// </summary>
	void OnDisable ()
	{
		if (allowZoom)
		{
			FingerGestures.OnPinchMove -= HandleFingerGesturesOnPinchMove;
		}

		if (allowMove)
		{
			FingerGestures.OnDragBegin -= HandleOnDragBegin;
			FingerGestures.OnDragMove -= HandleOnDragMove;
			FingerGestures.OnDragEnd -= HandleOnDragEnd;
		}
	}

	void HandleOnDragBegin (Vector2 fingerPos, Vector2 startPos)
	{
		// Disabling a running spring stops it from pulling the target back during a new drag.
		SpringPosition spring = target.GetComponent<SpringPosition>();

		if (spring)
		{
			spring.enabled = false;
		}
	}

	void HandleOnDragMove (Vector2 fingerPos, Vector2 delta)
	{
		// The screen delta's x and y become x and z in the target's space, and the result is added
		// to localPosition.
		Vector3 dir = target.TransformDirection(new Vector3(delta.x, 0, delta.y));
		target.localPosition += dir;
	}

	void HandleOnDragEnd (Vector2 fingerPos)
	{
		Vector3 pos = target.localPosition;
		Vector3 move = Vector3.zero;
		// Bounds grow with zoom: moveMax.x of 10 at zoom 2 allows x up to 20.
		move.x = Mathf.Clamp(pos.x, moveMin.x * zoomAmount, moveMax.x * zoomAmount);
		move.y = Mathf.Clamp(pos.y, moveMin.y * zoomAmount, moveMax.y * zoomAmount);
		move.z = Mathf.Clamp(pos.z, moveMin.z * zoomAmount, moveMax.z * zoomAmount);

		if (move != pos)
		{
			SpringPosition sp = SpringPosition.Begin(target.gameObject, move, 13);
			sp.worldSpace = false;
			sp.ignoreTimeScale = true;
		}
	}

	void HandleFingerGesturesOnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		// Example: zoomSpeed 0.01 with delta 50 adds 0.5 before clamping.
		zoomAmount += zoomSpeed * delta;
		zoomAmount = Mathf.Clamp(zoomAmount, zoomMin, zoomMax);
		target.localScale = Vector3.one * zoomAmount;
	}

	float CalculateZoom ()
	{
		return target.localScale.x;
	}
}
