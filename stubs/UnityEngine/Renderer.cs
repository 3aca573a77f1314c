// Stand-in for the engine's Renderer (UnityEngine): draws nothing; keeps its material and enabled state.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool mEnabled = true;
		[SerializeField]
		private Material mSharedMaterial;
		// Whether mSharedMaterial is already this renderer's own copy.
		private bool mInstanced;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public Material sharedMaterial
		{
			get { return mSharedMaterial; }
			set
			{
				mSharedMaterial = value;
				mInstanced = false;
			}
		}

		// This renderer's own material: a copy of the shared one made on first use, or the one set.
		public Material material
		{
			get
			{
				if (!mInstanced && mSharedMaterial != null)
				{
					Material copy = new Material(mSharedMaterial);
					copy.name = mSharedMaterial.name + " (Instance)";
					mSharedMaterial = copy;
				}
				mInstanced = true;
				return mSharedMaterial;
			}
			set
			{
				mSharedMaterial = value;
				mInstanced = true;
			}
		}
	}
}
