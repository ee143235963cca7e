/*
 * Spawns and swaps the player-controlled block. Each spawn picks a random pooler and one of 64
 * Euler rotations, applies the shared pastel material and the next pastel colour, and hands the
 * block to BlockController. Colours cycle through BlockColor.pastelBlockColor from a random start
 * chosen in Awake, and setFloorBlock takes a colour from the same sequence. changeBlock replaces
 * only the shape and rotation and keeps the colour. The fade coroutines switch the current block's
 * material to alpha-blended rendering, lerp its alpha, and restore opaque rendering after fading
 * back in. currentblock is the state that every spawn, swap and fade shares.
 */
using UnityEngine;
using System.Collections;

public class RandomBlockCreator : Singleton<RandomBlockCreator> {

	[ SerializeField ]
	private GameObjectPooler[] blockPoolers;
	[ SerializeField ]
	private MeshRenderer floorBlockMeshRenderer;
	[ SerializeField ]
	private Material pastelBlockMaterial;

	/// <summary>
	/// The block last handed to BlockController; fades and changeBlock act on whatever block this
	/// holds at the time.
	/// </summary>
	private Block currentblock;

	/// <summary>
	/// Position in the pastel colour cycle; getBlockColor reads it and then increments it, so it
	/// keeps growing and is wrapped only when it is read.
	/// </summary>
	private int pastelBlockColorIndex;

	/// <summary>
	/// Every combination of 0/90/180/270 on each axis gives 4x4x4 = 64 entries but only 24 distinct
	/// axis-aligned orientations, so some orientations come up more often than others.
	/// </summary>
	private Quaternion[] blockRotation = new Quaternion[]{ 
		Quaternion.Euler( 0, 0, 0 ),
		Quaternion.Euler( 0, 0, 90 ),
		Quaternion.Euler( 0, 0, 180 ),
		Quaternion.Euler( 0, 0, 270 ),
		Quaternion.Euler( 0, 90, 0 ),
		Quaternion.Euler( 0, 90, 90 ),
		Quaternion.Euler( 0, 90, 180 ),
		Quaternion.Euler( 0, 90, 270 ), 
		Quaternion.Euler( 0, 180, 0 ), 
		Quaternion.Euler( 0, 180, 90 ), 
		Quaternion.Euler( 0, 180, 180 ), 
		Quaternion.Euler( 0, 180, 270 ), 
		Quaternion.Euler( 0, 270, 0 ), 
		Quaternion.Euler( 0, 270, 90 ), 
		Quaternion.Euler( 0, 270, 180 ), 
		Quaternion.Euler( 0, 270, 270 ),
		Quaternion.Euler( 90, 0, 0 ), 
		Quaternion.Euler( 90, 0, 90 ),
		Quaternion.Euler( 90, 0, 180 ),
		Quaternion.Euler( 90, 0, 270 ),
		Quaternion.Euler( 90, 90, 0 ),
		Quaternion.Euler( 90, 90, 90 ),
		Quaternion.Euler( 90, 90, 180 ),
		Quaternion.Euler( 90, 90, 270 ),
		Quaternion.Euler( 90, 180, 0 ),
		Quaternion.Euler( 90, 180, 90 ),
		Quaternion.Euler( 90, 180, 180 ),
		Quaternion.Euler( 90, 180, 270 ),
		Quaternion.Euler( 90, 270, 0 ),
		Quaternion.Euler( 90, 270, 90 ),
		Quaternion.Euler( 90, 270, 180 ),
		Quaternion.Euler( 90, 270, 270 ),
		Quaternion.Euler( 180, 0, 0 ),
		Quaternion.Euler( 180, 0, 90 ),
		Quaternion.Euler( 180, 0, 180 ),
		Quaternion.Euler( 180, 0, 270 ),
		Quaternion.Euler( 180, 90, 0 ),
		Quaternion.Euler( 180, 90, 90 ),
		Quaternion.Euler( 180, 90, 180 ),
		Quaternion.Euler( 180, 90, 270 ),
		Quaternion.Euler( 180, 180, 0 ),
		Quaternion.Euler( 180, 180, 90 ),
		Quaternion.Euler( 180, 180, 180 ),
		Quaternion.Euler( 180, 180, 270 ),
		Quaternion.Euler( 180, 270, 0 ),
		Quaternion.Euler( 180, 270, 90 ),
		Quaternion.Euler( 180, 270, 180 ),
		Quaternion.Euler( 180, 270, 270 ),
		Quaternion.Euler( 270, 0, 0 ),
		Quaternion.Euler( 270, 0, 90 ),
		Quaternion.Euler( 270, 0, 180 ),
		Quaternion.Euler( 270, 0, 270 ),
		Quaternion.Euler( 270, 90, 0 ),
		Quaternion.Euler( 270, 90, 90 ),
		Quaternion.Euler( 270, 90, 180 ),
		Quaternion.Euler( 270, 90, 270 ),
		Quaternion.Euler( 270, 180, 0 ),
		Quaternion.Euler( 270, 180, 90 ),
		Quaternion.Euler( 270, 180, 180 ),
		Quaternion.Euler( 270, 180, 270 ),
		Quaternion.Euler( 270, 270, 0 ),
		Quaternion.Euler( 270, 270, 90 ),
		Quaternion.Euler( 270, 270, 180 ),
		Quaternion.Euler( 270, 270, 270 ),
	};

	protected RandomBlockCreator(){
	}
		
	public void Awake(){

		// The integer Random.Range excludes its maximum, so with 6 colours the start index is 0 to
		// 5; an empty colour array would make the modulo in getBlockColor divide by zero.
		pastelBlockColorIndex = Random.Range( 0, BlockColor.pastelBlockColor.Length );
	}

	public void setFloorBlock(){

		// The material is assigned before the colour so the colour lands on the newly assigned
		// material; each call consumes one colour from the cycle.
		floorBlockMeshRenderer.material = getBlockMaterial();
		floorBlockMeshRenderer.material.color = getBlockColor();
	}

	public void getRandomBlock( Vector3 position ){

		// Picks the shape by choosing a pooler at random.
		GameObject pooledObject = blockPoolers[ Random.Range( 0, blockPoolers.Length ) ].getPooledObject();
		currentblock = pooledObject.GetComponent< Block >();

		currentblock.Position = position;
		currentblock.Rotation = blockRotation[ Random.Range( 0, blockRotation.Length ) ];
		currentblock.Material = getBlockMaterial();
		currentblock.Color = getBlockColor();
		// Position, rotation, material and colour are all set before the block is activated.
		currentblock.Active = true;

		BlockController.Instance.setBlockToBeControl ( currentblock );
	}

	public void changeBlock(){

		// The implicit bool on Unity objects is false when the reference is null or destroyed, so
		// nothing happens before the first spawn.
		if( currentblock ){
			
			Material tempMaterial = currentblock.Material;
			Color tempColor = currentblock.Color;
			// The world position is read from the transform, so the replacement appears where the
			// block is now rather than where it spawned.
			Vector3 tempPosition = currentblock.transform.position;

			// The old block is deactivated before a new pooled object is requested; the random
			// pick may return the same shape.
			currentblock.Active = false;
			currentblock = null;

			GameObject pooledObject = blockPoolers[ Random.Range( 0, blockPoolers.Length ) ].getPooledObject();
			currentblock = pooledObject.GetComponent< Block >();

			currentblock.Position = tempPosition;
			currentblock.Rotation = blockRotation[ Random.Range( 0, blockRotation.Length ) ];
			// Reusing the old material and colour leaves pastelBlockColorIndex unchanged, so a
			// swap does not advance the colour cycle.
			currentblock.Material = tempMaterial;
			currentblock.Color = tempColor;
			currentblock.Active = true;

			ParticleManager.Instance.playBlockChangeParticle ( tempPosition, tempColor );

			SoundManager.Instance.play ( SoundManager.Sound.BlockChange );

			// BlockController must be handed the replacement, or it would still control the
			// deactivated block.
			BlockController.Instance.setBlockToBeControl ( currentblock );
		}
	}

	/// <summary>
	/// Does nothing when no block is current; the coroutine reads currentblock every frame, so a
	/// block swapped in mid-fade receives the remaining frames.
	/// </summary>
	public void changeCurrentBlockAlphaToZero( float time ){

		if( currentblock ){

			StartCoroutine( _changeCurrentBlockAlphaToZero( time ) );
		}
	}

	private IEnumerator _changeCurrentBlockAlphaToZero( float time ){

		// Queue 3000 is Unity's transparent queue; together with the blend, mode and keyword
		// changes it lets the colour's alpha show, which the opaque setup restored below ignores.
		currentblock.Material.renderQueue = 3000;
		currentblock.Material.SetFloat("_Mode", 3);
		currentblock.Material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha );
		currentblock.Material.EnableKeyword ("_ALPHAPREMULTIPLY_ON");

		// Starts from the material's current colour, so a fade begun partway through another fade
		// continues from the alpha already reached.
		Color from = currentblock.Material.color;
		Color to = from;
		to.a = 0f;

		float t = 0f;

		// t accumulates frame time, and Color.Lerp clamps t/time to 1 on the frame that
		// overshoots; for example, with time 0.5 at 60 fps the fade takes about 30 frames. With
		// time of zero or less the loop is skipped.
		while( t < time ){

			t += Time.deltaTime;
			currentblock.Material.color = Color.Lerp( from, to, t / time );

			yield return null;
		}

		// Sets the exact target, because the last lerp may have been cut short by the frame
		// timing.
		currentblock.Material.color = to;
	}

	/// <summary>
	/// Assumes the material is already in transparent mode from changeCurrentBlockAlphaToZero,
	/// because this coroutine switches the mode only at its end.
	/// </summary>
	public void changeCurrentBlockAlphaToOne( float time ){

		if( currentblock ){

			StartCoroutine( _changeCurrentBlockAlphaToOne( time ) );
		}
	}

	/// <summary>
	/// Fades alpha up first and restores opaque rendering only after alpha reaches 1, so the block
	/// stays blended during the fade.
	/// </summary>
	private IEnumerator _changeCurrentBlockAlphaToOne( float time ){
		
		Color from = currentblock.Material.color;
		Color to = from;
		to.a = 1f;

		float t = 0f;

		while( t < time ){

			t += Time.deltaTime;
			currentblock.Material.color = Color.Lerp( from, to, t / time );

			yield return null;
		}

		currentblock.Material.color = to;

		// Queue 2000 is Unity's geometry queue; these four lines undo the transparent setup
		// applied in the fade to zero.
		currentblock.Material.renderQueue = 2000;
		currentblock.Material.SetFloat("_Mode", 0);
		currentblock.Material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero );
		currentblock.Material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
	}

	/// <summary>
	/// Returns the same serialized material for the floor and for every block.
	/// </summary>
	private Material getBlockMaterial(){

		return pastelBlockMaterial;
	}
		
	private Color getBlockColor (){

		// Post-increment returns the current slot and then advances; with 5 colours and the index
		// at 4 it returns entry 4, and the next call computes 5 % 5 = 0 and wraps to entry 0.
		return BlockColor.pastelBlockColor[ pastelBlockColorIndex++ % BlockColor.pastelBlockColor.Length ];
	}

}
