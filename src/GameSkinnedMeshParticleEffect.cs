using UnityEngine;

/// <summary>
/// The flash shown on a dressed item; photos raise its emit ratios.
/// </summary>
[AddComponentMenu("Game/Effect/Skinned Mesh Particle Effect")]
public class GameSkinnedMeshParticleEffect : MonoBehaviour
{
	public float emitCountRatioMin = 1.0f;
	public float emitCountRatioMax = 2.0f;
}
