// Stand-in for the engine's LineRenderer (UnityEngine): keeps its points and widths (draws nothing).
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1f;
		public float endWidth = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				throw new System.IndexOutOfRangeException("LineRenderer.SetPosition: index " + index + " out of " + positions.Length);
			}
			positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}
}
