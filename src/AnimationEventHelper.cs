/*
 * An empty component that declares nothing but a public parameterless constructor.
 */
using UnityEngine;

public class AnimationEventHelper : MonoBehaviour
{
	public AnimationEventHelper() {}
}
