/*
 * Turns drag or touch input into moves on the current block. While the game is not paused, control
 * records where a drag starts and passes later positions to controlBlock, which compares the
 * offset with serialized thresholds. Diagonal drags rotate the block about forward or right and
 * horizontal ones about up. A vertical drag drops it: gravity goes on and the block is frozen to
 * vertical motion. rotateCoroutine lets only one rotation run at a time. The game hands in each
 * block with setBlockToBeControl and brackets input with startBlockControl and endBlockControl.
 */
using System.Collections;
using UnityEngine;

public class BlockController : Singleton<BlockController>
{
	/// <summary>
	/// Angle in degrees per gesture, as Quaternion.AngleAxis takes; time in seconds for the turn.
	/// </summary>
	[SerializeField] float blockRotationAngle;
	[SerializeField] float blockRotationTime;
	/// <summary>
	/// Thresholds in screen pixels; the diagonal one is tested first.
	/// </summary>
	[SerializeField] float blockHorizontalDragFactor;
	[SerializeField] float blockVerticalDragFactor;
	[SerializeField] float blockDiagonalDragFactor;

	public bool BlockIsControlling{ get; private set; }

	Block block;
	/// <summary>
	/// The last dropped block, released from its freeze when the next one drops.
	/// </summary>
	Block previousBlock;

	Coroutine controlCoroutine;
	Coroutine rotateCoroutine;

	/// <summary>
	/// Anchor of the current gesture; reset after each move, so a continued drag must cross a
	/// threshold again.
	/// </summary>
	Vector2 dragRawPosition = Vector2.zero;

    protected BlockController() {}

	/// <summary>
	/// previousBlock is left alone, so the next drop still releases the block dropped before.
	/// </summary>
	public void setBlockToBeControl(Block block)
	{
		this.block = block;

		BlockIsControlling = false;
	}

	public void startBlockControl()
	{
		// The guard keeps a second input loop from starting.
		if(controlCoroutine == null)
		{
			controlCoroutine = StartCoroutine( control() );
		}
	}

	public void endBlockControl()
	{
		if(controlCoroutine != null)
		{
			StopCoroutine(controlCoroutine);
			controlCoroutine = null;
		}

		if(rotateCoroutine != null)
		{
			StopCoroutine(rotateCoroutine);
			rotateCoroutine = null;
		}

		// Any rotation stopped above is left part-way, and the unfinished block then falls under
		// gravity.
		if(block)
		{
			block.UseGravity = true;
		}

		block = null;
		previousBlock = null;
	}

	IEnumerator control()
	{		
		while(true)
		{
			// Yielding first makes input handling begin on the frame after the start.
			yield return null;

			if(!GameManager.Instance.GamePaused)
			{
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) // Mobile app
				{
					if(Input.touchCount > 0)
					{
						Touch touch = Input.GetTouch(0);
						if(touch.phase == TouchPhase.Began)
						{
							dragRawPosition = touch.position;
						}
						else if(touch.phase == TouchPhase.Moved)
						{
							controlBlock(touch.position);
						}
					}
				}
				else // Editor
				{
					if(Input.GetMouseButtonDown(0))
					{
						dragRawPosition = Input.mousePosition;
					}
					else if( Input.GetMouseButton(0) )
					{
						controlBlock(Input.mousePosition);
					}
				}
			}
		}
	}

	void controlBlock(Vector2 dragPosition)
	{
		if(block == null || rotateCoroutine != null) return;

		// Anchor minus current position: start (100,200) and now (40,260) give (60,-60), which
		// with a diagonal factor of 50 matches the x-positive, y-negative case and rotates about
		// right.
		Vector2 dragDistance = dragRawPosition - dragPosition;

		// Diagonals are tested before straight moves, so a drag past both thresholds rotates
		// diagonally.
		if(dragDistance.x > blockDiagonalDragFactor && dragDistance.y > blockDiagonalDragFactor)
		{
			rotateCoroutine = StartCoroutine( rotate(block.transform, Vector3.forward, blockRotationAngle, blockRotationTime) );
			dragRawPosition = dragPosition;
		}
		else if(dragDistance.x < -blockDiagonalDragFactor && dragDistance.y < -blockDiagonalDragFactor)
		{
			rotateCoroutine = StartCoroutine( rotate(block.transform, Vector3.forward, -blockRotationAngle, blockRotationTime) );
			dragRawPosition = dragPosition;
		}
		else if(dragDistance.x > blockDiagonalDragFactor && dragDistance.y < -blockDiagonalDragFactor)
		{
			rotateCoroutine = StartCoroutine( rotate(block.transform, Vector3.right, blockRotationAngle, blockRotationTime) );
			dragRawPosition = dragPosition;
		}
		else if(dragDistance.x < -blockDiagonalDragFactor && dragDistance.y > blockDiagonalDragFactor)
		{
			rotateCoroutine = StartCoroutine( rotate(block.transform, Vector3.right, -blockRotationAngle, blockRotationTime) );
			dragRawPosition = dragPosition;
		}
		else if(dragDistance.x < -blockHorizontalDragFactor) // Left
		{
			rotateCoroutine = StartCoroutine( rotate(block.transform, Vector3.up, -blockRotationAngle, blockRotationTime) );
			dragRawPosition = dragPosition;
		}
		else if(dragDistance.x > blockHorizontalDragFactor) // Right
		{
			rotateCoroutine = StartCoroutine( rotate(block.transform, Vector3.up, blockRotationAngle, blockRotationTime) );
			dragRawPosition = dragPosition;
		}
		else if(dragDistance.y > blockVerticalDragFactor && !GameManager.Instance.IsLookDown) // Up
		{
			// Marks the block as dropped; this branch is skipped while IsLookDown is set.
			BlockIsControlling = true;

			block.UseGravity = true;
			block.onConstraints();

			if(previousBlock)
			{
				// Only the newest dropped block stays frozen to vertical motion.
				previousBlock.offConstraintsImmediately();
			}
			previousBlock = block;

			dragRawPosition = dragPosition;
			// With no block, gestures are ignored until setBlockToBeControl gives a new one.
			block = null;
		}

		// A rotation time of zero or less snaps inside StartCoroutine, whose body has then already
		// cleared the handle, so it is not kept.
		if(blockRotationTime <= 0f) rotateCoroutine = null;
	}

	// Rotate around local origin
	IEnumerator rotate(Transform target, Vector3 axis, float angle, float time)
	{
		BlockIsControlling = true;

		Quaternion from = target.rotation;
		// Multiplying on the left turns the block about the world axis, so 90 degrees about up is
		// a quarter turn whatever its current tilt.
		Quaternion to = Quaternion.AngleAxis(angle, axis) * from;

		float t = 0;
		// On the last frame t / time reaches or passes 1, and Slerp clamps it; the assignment
		// after the loop lands exactly on the target.
		while(t < time)
		{
			yield return null;
			t += Time.deltaTime;

			block.transform.rotation = Quaternion.Slerp(from, to, t / time);
		}

		block.transform.rotation = to;

		BlockIsControlling = false;
		// Clearing the handle lets controlBlock accept the next gesture.
		rotateCoroutine = null;
	}
}
