// Stand-in for the engine's Shader (UnityEngine): a named shader; every name is found.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		// One shader object per name; null only for a null or empty name.
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader shader;
			if (!sShaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				sShaders[name] = shader;
			}
			return shader;
		}

		internal static void ResetAll()
		{
			sShaders.Clear();
		}
	}
}
