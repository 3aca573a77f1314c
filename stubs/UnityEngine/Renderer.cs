// Stand-in for the engine's Renderer (UnityEngine): draws nothing; keeps its material and enabled state.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool mEnabled = true;
		[SerializeField]
		private Material mSharedMaterial;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public Material material
		{
			set { mSharedMaterial = value; }
		}
	}
}
