/*
 * A physics block for stacking. Its properties wrap its Rigidbody, transform and child
 * MeshRenderer. Each time it is enabled its motion is reset. On its first collision after that, it
 * asks GameManager for the next block at the contact height and registers with BlockManager.
 * During a game it also scores and plays a combo-based sound. A coroutine then clears its freeze
 * constraints once it stops or after about a second. BlockController freezes it with onConstraints
 * when it drops and releases the previous one with offConstraintsImmediately.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;

public class Block : MonoBehaviour
{
	/// <summary>
	/// Lets OnCollisionEnter act only on the first contact after each enable: OnEnable sets it and
	/// the handler clears it.
	/// </summary>
	bool bCollision;

	Rigidbody _rigidbody;
	MeshRenderer meshRenderer;
	Coroutine offConstraintsCoroutine;

	public bool Active
	{
		get{ return gameObject.activeSelf; }
		set{ gameObject.SetActive(value); }
	}

	public bool UseGravity
	{
		get{ return _rigidbody.useGravity; }
		set{ _rigidbody.useGravity = value; }
	}

	public RigidbodyConstraints Constraints
	{
		get{ return _rigidbody.constraints; }
		set{ _rigidbody.constraints = value; }
	}

	public Vector3 Position
	{
		get{ return transform.position; }
		set{ transform.position = value; }
	}

	public Quaternion Rotation
	{
		get{ return transform.rotation; }
		set{ transform.rotation = value; }
	}

	public Material Material
	{
		// Reading Renderer.material gives this renderer its own material instance, so Color
		// changes affect only this block.
		get{ return meshRenderer.material; }
		set{ meshRenderer.material = value; }
	}

	public Color Color
	{
		get{ return meshRenderer.material.color; }
		set{ meshRenderer.material.color = value; }
	}

	public bool IsKinematic
	{
		get{ return _rigidbody.isKinematic; }
		set{ _rigidbody.isKinematic = value; }
	}

	public ShadowCastingMode ShadowCastingMode
	{
		get{ return meshRenderer.shadowCastingMode; }
		set{ meshRenderer.shadowCastingMode = value; }
	}

	public void Awake()
	{
		// The properties use these without null checks, so the object needs a Rigidbody and a
		// MeshRenderer on itself or a child.
		_rigidbody = GetComponent<Rigidbody>();
		meshRenderer = GetComponentInChildren<MeshRenderer>();
	}

	public void OnEnable()
	{
		// A re-enabled block starts still and without gravity; BlockController turns gravity on
		// when the player drops it.
		bCollision = true;

		UseGravity = false;
		IsKinematic = false;

		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
	}

	public void OnCollisionEnter(Collision coll)
	{
		if(bCollision)
		{
			offConstraintsCoroutine = StartCoroutine( offConstraints() );
			// The y of the first contact point is passed on, so a block landing on a surface at y
			// 3.5 passes 3.5.
			GameManager.Instance.requestNextBlock(coll.contacts[0].point.y);
			BlockManager.Instance.add(this);

			if(GameManager.Instance.GameStarted)
			{
				ScoreManager.Instance.addScore();

				// By ScoreManager's CurrentCombo value
				switch(ScoreManager.Instance.CurrentCombo % 12)
				{
				// CurrentCombo % 12 cycles through the twelve sounds, so combo 13 plays
				// BlockStack2; a negative combo gives a negative remainder and plays nothing.
				case(0):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack1);
					break;
				case(1):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack2);
					break;
				case(2):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack3);
					break;
				case(3):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack4);
					break;
				case(4):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack5);
					break;
				case(5):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack6);
					break;
				case(6):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack7);
					break;
				case(7):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack8);
					break;
				case(8):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack9);
					break;
				case(9):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack10);
					break;
				case(10):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack11);
					break;
				case(11):
					SoundManager.Instance.play(SoundManager.Sound.BlockStack12);
					break;
				default:
					break;
				}
			}

			// Later contacts while the block rests do not request blocks or score again.
			bCollision = false;
		}
	}

	public void offConstraintsImmediately()
	{
		// Stopping the pending coroutine keeps it from clearing constraints or the handle later.
		if(offConstraintsCoroutine != null)
		{
			StopCoroutine(offConstraintsCoroutine);
			offConstraintsCoroutine = null;
		}

		Constraints = RigidbodyConstraints.None;
	}

	public void onConstraints()
	{
		// Only Y translation stays free, so a dropped block falls straight down without drifting
		// or turning.
		Constraints = RigidbodyConstraints.FreezePositionX |
			RigidbodyConstraints.FreezePositionZ |
			RigidbodyConstraints.FreezeRotationX |
			RigidbodyConstraints.FreezeRotationY |
			RigidbodyConstraints.FreezeRotationZ;
	}

	IEnumerator offConstraints()
	{
		// Waits at most one second of frame time, about 60 frames at 60 fps, and stops early if
		// the block is at rest or no game is running.
		float maximumLoopingTime = 1f;
		float time = 0f;
		while(time < maximumLoopingTime)
		{
			time += Time.deltaTime;

			// Unity's Vector3 == is approximate, so a nearly stopped block counts as at rest.
			if(_rigidbody.velocity == Vector3.zero || !GameManager.Instance.GameStarted) break;

			yield return null;
		}

		Constraints = RigidbodyConstraints.None;
		// Clearing the handle tells offConstraintsImmediately that nothing is pending.
		offConstraintsCoroutine = null;
	}
}
