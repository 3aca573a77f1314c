using UnityEngine;

/// <summary>
/// The flash shown on a dressed item: on Start it scales its particle system's emission rate by a
/// random ratio between its emit ratios, which photos raise.
/// </summary>
[AddComponentMenu("Game/Effect/Skinned Mesh Particle Effect")]
public class GameSkinnedMeshParticleEffect : MonoBehaviour
{
	public float emitCountRatioMin = 1.0f;
	public float emitCountRatioMax = 2.0f;

	void Start()
	{
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles != null)
		{
			particles.emissionRate *= Random.Range(emitCountRatioMin, emitCountRatioMax);
		}
	}
}
