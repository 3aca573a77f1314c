// Stand-in for the engine's AnimationBlendMode (UnityEngine): how a state mixes with the others.
namespace UnityEngine
{
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1,
	}
}
