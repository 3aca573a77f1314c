// Stand-in for the engine's Texture (UnityEngine): the base of every texture (a size and a name).
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width
		{
			get { return 0; }
		}

		public virtual int height
		{
			get { return 0; }
		}
	}
}
