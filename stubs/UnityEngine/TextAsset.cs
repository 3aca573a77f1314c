// Stand-in for the engine's TextAsset (UnityEngine): a .txt file loaded by Resources.Load.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		string mText = "";

		internal TextAsset(string text)
		{
			mText = text ?? "";
		}

		public string text
		{
			get { return mText; }
		}
	}
}
