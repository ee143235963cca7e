/*
 * Plays, stops and emits four inspector-assigned particle systems for the background, new record,
 * plus-one and block-change effects.
 */
using UnityEngine;

public class ParticleManager : Singleton<ParticleManager>
{
	[SerializeField]
	private ParticleSystem backgroundParticle;
	
	[SerializeField]
	private ParticleSystem newRecordParticle;

	[SerializeField]
	private ParticleSystem plus1Particle;

	[SerializeField]
	private ParticleSystem blockChangeParticle;
	
	protected ParticleManager() {}

	public void playBackgroundParticle()
	{
		backgroundParticle.Play();
	}

	public void stopBackgroundParticle()
	{
		backgroundParticle.Stop();
	}

	public void playNewRecordParticle()
	{
		// Passing true also plays the child particle systems.
		newRecordParticle.Play(true);
	}

	public void playPlus1Particle(int particleCount)
	{
		// Emits exactly particleCount particles at once, for example 2 for a combo score of 2.
		plus1Particle.Emit(particleCount);
	}

	public void playBlockChangeParticle(Vector3 position, Color color)
	{
		blockChangeParticle.transform.position = position;
		
		Color playColor = color;
		// Keeps the system's configured start alpha and takes only the RGB channels from color.
		playColor.a = blockChangeParticle.startColor.a;
		blockChangeParticle.startColor = playColor;
		blockChangeParticle.Play();
	}
}
