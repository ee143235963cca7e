/*
 * Animates the camera with three independent coroutines: move, rotate around a point and
 * orthographic zoom. Their handles double as the IsMoving, IsRotating and IsZooming flags.
 * Starting an animation stops the running one of the same kind, and each coroutine clears its own
 * handle when it finishes. Awake records the starting pose and size, so reset can stop all three
 * and restore them.
 */
using System.Collections;
using UnityEngine;

public class MainCamera : Singleton<MainCamera>
{
	private Camera mainCamera;
	
	private Vector3 initialPosition = Vector3.zero;
	private Quaternion initialRotation = Quaternion.identity;
	private float initialOrthographicSize;
	
	private Coroutine moveCoroutine = null;
	private Coroutine rotateAroundCoroutine = null;
	private Coroutine zoomCoroutine = null;
	
	public bool IsMoving { get { return moveCoroutine != null; } }
	public bool IsRotating { get { return rotateAroundCoroutine != null; } }
	public bool IsZooming { get { return zoomCoroutine != null; } }
	
	protected MainCamera() {}

	public void Awake()
	{
		mainCamera = GetComponent<Camera>();

		initialOrthographicSize = mainCamera.orthographicSize;
		initialPosition = transform.position;
		initialRotation = transform.rotation;
	}
	
	public void reset()
	{
		// A stopped coroutine leaves its handle set, so each one is nulled here to keep the flags
		// false.
		if (moveCoroutine != null)
		{
			StopCoroutine(moveCoroutine);
			moveCoroutine = null;
		}
		
		if (rotateAroundCoroutine != null)
		{
			StopCoroutine(rotateAroundCoroutine);
			rotateAroundCoroutine = null;
		}
		
		if (zoomCoroutine != null)
		{
			StopCoroutine(zoomCoroutine);
			zoomCoroutine = null;
		}
		
		mainCamera.orthographicSize = initialOrthographicSize;
		transform.position = initialPosition;
		transform.rotation = initialRotation;
	}
	
	public void move(Vector3 to, float time)
	{
		if (moveCoroutine != null)
		{
			StopCoroutine(moveCoroutine);
			moveCoroutine = null;
		}
		
		// A time of zero or less snaps at once: the body ends inside StartCoroutine, so its handle
		// is not kept.
		Coroutine coroutine = StartCoroutine(_move(to, time));
		moveCoroutine = time > 0.0f ? coroutine : null;
	}
	
	private IEnumerator _move(Vector3 to, float time)
	{
		float t = 0.0f;
		// Each frame moves t/time of the remaining gap, stops after 30% of time and then snaps.
		// Example: with time 1 and 0.1 s frames it lerps by 0.1, 0.2 and 0.3, leaving 0.9 × 0.8 ×
		// 0.7 ≈ 0.5 of the distance for the final snap.
		float compareTime = time * 0.3f;
		
		while (t < compareTime)
		{
			t += Time.deltaTime;
			transform.position = Vector3.Lerp(transform.position, to, t / time);
			
			yield return null;
		}
		
		transform.position = to;
		
		moveCoroutine = null;
	}

	public void rotateAround(Vector3 point, Vector3 axis, float angle, float time)
	{
		if (rotateAroundCoroutine != null)
		{
			StopCoroutine(rotateAroundCoroutine);
			rotateAroundCoroutine = null;
		}
		
		// As in move, a time of zero or less ends at once.
		Coroutine coroutine = StartCoroutine(_rotateAround(point, axis, angle, time));
		rotateAroundCoroutine = time > 0.0f ? coroutine : null;
	}
	
	private IEnumerator _rotateAround(Vector3 point, Vector3 axis, float angle, float time)
	{
		Vector3 fromPosition = transform.position;
		// The target pose is fixed at the start: the position is swung by angle about axis through
		// point, and the rotation is turned by the same angle.
		Vector3 toPosition = point + Quaternion.AngleAxis(angle, axis) * (fromPosition - point);
		
		Quaternion fromRotation = transform.rotation;
		Quaternion toRotation = Quaternion.AngleAxis(angle, axis) * fromRotation;
		
		float t = 0.0f;
		
		while (t < time)
		{
			// Because it yields first, the first change lands on the next frame. Position moves in
			// a straight line between the two poses, not along the arc.
			yield return null;
			
			t += Time.deltaTime;
			
			transform.position = Vector3.Lerp(fromPosition, toPosition, t / time);
			transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t / time);
		}
		
		transform.position = toPosition;
		transform.rotation = toRotation;
		
		rotateAroundCoroutine = null;
	}
	
	public void zoom(float to, float time)
	{
		if (zoomCoroutine != null)
		{
			StopCoroutine(zoomCoroutine);
			zoomCoroutine = null;
		}
		
		// As in move, a time of zero or less ends at once.
		Coroutine coroutine = StartCoroutine(_zoom(to, time));
		zoomCoroutine = time > 0.0f ? coroutine : null;
	}

	private IEnumerator _zoom(float to, float time)
	{
		float t = 0.0f;
		// This uses the same easing as _move: orthographicSize lerps t/time of the remaining gap
		// for 30% of time, then snaps to the target.
		float compareTime = time * 0.3f;
		
		while (t < compareTime)
		{
			t += Time.deltaTime;
			mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, to, t / time);
			
			yield return null;
		}
		
		mainCamera.orthographicSize = to;
		
		zoomCoroutine = null;
	}
}
