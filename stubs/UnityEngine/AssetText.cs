// Stand-in support (UnityEngine): reads the asset text format of README.md (prefabs, single assets, bundles) and the plain files (.png, .txt, .wav).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace UnityEngine
{
	/// <summary>
	/// Turns asset files into engine objects: LoadFile reads one file (a .png into a Texture2D, a
	/// .txt into a TextAsset, a .wav into an AudioClip whose length comes from its RIFF chunks,
	/// anything else as XML), and LoadBundle reads each child of an &lt;AssetBundle&gt; root as a
	/// named asset. XML loading runs in two passes: Create and CreateTree make the objects and
	/// queue each created asset and component with its element in mPending, then Finish sets their
	/// fields from attributes and child elements, so references resolve in any written order. A
	/// reference is a "#" path in the same GameObject tree, the name of an asset in the same
	/// bundle, or a Resources.Load name.
	/// </summary>
	internal sealed class AssetText
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		static readonly string[] NoAttributes = { };

		// Fields set after every object exists: the element, and the prefab root for "#" paths.
		struct Pending
		{
			internal object Target;
			internal XmlElement Element;
			internal GameObject Root;
			internal string[] Reserved;
		}

		readonly string mFile;
		// The bundle's named assets, for references by name.
		readonly List<KeyValuePair<string, Object>> mNamed = new List<KeyValuePair<string, Object>>();
		readonly List<Pending> mPending = new List<Pending>();

		AssetText(string file)
		{
			mFile = file;
		}

		// One asset from a file under Assets/Resources: .prefab, .png, .txt, .wav or .asset.
		internal static Object LoadFile(string file, string defaultName)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object asset;
			if (ext == ".png")
			{
				Texture2D tex = new Texture2D(2, 2);
				if (!tex.LoadImage(File.ReadAllBytes(file))) Debug.LogWarning("Not a PNG image: " + file);
				asset = tex;
			}
			else if (ext == ".txt")
			{
				asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
			}
			else if (ext == ".wav")
			{
				AudioClip clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
				clip.length = WavLength(File.ReadAllBytes(file));
				asset = clip;
			}
			else
			{
				AssetText reader = new AssetText(file);
				XmlElement root = Open(file);
				if (ext == ".prefab" && root.Name != "GameObject") throw new FormatException(file + ": a prefab's root element must be <GameObject>");
				asset = reader.Create(root, defaultName);
				reader.Finish();
				return asset;
			}
			asset.name = defaultName;
			return asset;
		}

		// A bundle file: <AssetBundle main="NAME"> with named assets.
		internal static AssetBundle LoadBundle(string file)
		{
			XmlElement root = Open(file);
			if (root.Name != "AssetBundle") throw new FormatException(file + ": a bundle's root element must be <AssetBundle>");
			AssetText reader = new AssetText(file);
			foreach (XmlElement e in Elements(root))
			{
				string name = e.GetAttribute("name");
				reader.mNamed.Add(new KeyValuePair<string, Object>(name, reader.Create(e, name)));
			}
			reader.Finish();
			AssetBundle bundle = new AssetBundle();
			bundle.mAssets.AddRange(reader.mNamed);
			string main = root.GetAttribute("main");
			foreach (KeyValuePair<string, Object> kv in reader.mNamed)
			{
				if (kv.Key == main)
				{
					bundle.mMain = kv.Value;
					break;
				}
			}
			return bundle;
		}

		static XmlElement Open(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			return doc.DocumentElement;
		}

		static IEnumerable<XmlElement> Elements(XmlElement parent)
		{
			foreach (XmlNode n in parent.ChildNodes)
			{
				XmlElement e = n as XmlElement;
				if (e != null) yield return e;
			}
		}

		// Seconds of sound in a RIFF/WAVE file (0 when unreadable).
		static float WavLength(byte[] data)
		{
			int byteRate = 0;
			for (int pos = 12; pos + 8 <= data.Length;)
			{
				string id = Encoding.ASCII.GetString(data, pos, 4);
				int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "fmt " && pos + 20 <= data.Length) byteRate = BitConverter.ToInt32(data, pos + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
				if (size < 0) break;
				pos += 8 + size + (size & 1);
			}
			return 0f;
		}

		// Type names: global namespace or UnityEngine, over every loaded assembly.
		internal static Type ResolveType(string name)
		{
			Type t;
			if (sTypes.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (t != null) break;
			}
			if (t == null) throw new FormatException("unknown type " + name);
			sTypes[name] = t;
			return t;
		}

		// Makes the object of an asset element (a GameObject tree, a texture, a material, a clip or any
		// other engine object type); its fields are set by Finish.
		Object Create(XmlElement e, string defaultName)
		{
			if (e.Name == "GameObject") return CreateTree(e, null, null, defaultName);
			return CreateAsset(e, ResolveType(e.Name), defaultName);
		}

		Object CreateAsset(XmlElement e, Type type, string defaultName)
		{
			Object asset;
			string[] reserved = new string[] { "name" };
			if (type == typeof(Texture2D))
			{
				asset = new Texture2D(IntAttribute(e, "width", 2), IntAttribute(e, "height", 2));
				reserved = new string[] { "name", "width", "height" };
			}
			else if (type == typeof(Material))
			{
				asset = new Material(Shader.Find(e.GetAttribute("shader")));
				reserved = new string[] { "name", "shader" };
			}
			else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				asset = (Object)ObjectCopier.NewInstance(type);
			}
			else
			{
				throw new FormatException("<" + e.Name + "> is not an asset type");
			}
			string name = e.GetAttribute("name");
			asset.name = name.Length > 0 ? name : defaultName ?? "";
			mPending.Add(new Pending { Target = asset, Element = e, Root = null, Reserved = reserved });
			return asset;
		}

		static int IntAttribute(XmlElement e, string name, int otherwise)
		{
			string s = e.GetAttribute(name);
			return s.Length > 0 ? int.Parse(s, CultureInfo.InvariantCulture) : otherwise;
		}

		GameObject CreateTree(XmlElement e, GameObject root, Transform parent, string defaultName)
		{
			string name = e.GetAttribute("name");
			GameObject go = new GameObject(name.Length > 0 ? name : defaultName ?? "", true);
			if (root == null) root = go;
			if (parent != null)
			{
				go.mTransform.mParent = parent;
				parent.mChildren.Add(go.mTransform);
			}
			if (e.HasAttribute("tag")) go.tag = e.GetAttribute("tag");
			if (e.HasAttribute("layer")) go.layer = int.Parse(e.GetAttribute("layer"), CultureInfo.InvariantCulture);
			if (e.HasAttribute("active")) go.mActiveSelf = bool.Parse(e.GetAttribute("active"));
			if (e.HasAttribute("position")) go.mTransform.localPosition = (Vector3)ParseText(e.GetAttribute("position"), typeof(Vector3), null);
			if (e.HasAttribute("rotation")) go.mTransform.localRotation = Quaternion.Euler((Vector3)ParseText(e.GetAttribute("rotation"), typeof(Vector3), null));
			if (e.HasAttribute("scale")) go.mTransform.localScale = (Vector3)ParseText(e.GetAttribute("scale"), typeof(Vector3), null);
			// Components added by RequireComponent are taken by the element of their type when written.
			List<Component> claimed = new List<Component>();
			foreach (XmlElement child in Elements(e))
			{
				if (child.Name == "GameObject")
				{
					CreateTree(child, root, go.mTransform, null);
					continue;
				}
				Type type = ResolveType(child.Name);
				if (!typeof(Component).IsAssignableFrom(type)) throw new FormatException("<" + child.Name + "> is not a component type");
				Component c = null;
				foreach (Component existing in go.mComponents)
				{
					if (existing.GetType() == type && !claimed.Contains(existing))
					{
						c = existing;
						break;
					}
				}
				if (c == null) c = go.AddComponent(type);
				claimed.Add(c);
				mPending.Add(new Pending { Target = c, Element = child, Root = root, Reserved = NoAttributes });
			}
			return go;
		}

		// Sets the fields of every object made, once all exist (so references in any order resolve).
		void Finish()
		{
			for (int i = 0; i < mPending.Count; i++)
			{
				Pending p = mPending[i];
				SetMembers(p.Target, p.Element, p.Root, p.Reserved);
			}
		}

		void SetMembers(object target, XmlElement e, GameObject root, string[] reserved)
		{
			Type type = target.GetType();
			foreach (XmlAttribute a in e.Attributes)
			{
				if (Array.IndexOf(reserved, a.Name) >= 0) continue;
				MemberInfo m = FindMember(type, a.Name);
				if (m == null) throw new FormatException("<" + e.Name + ">: " + type.Name + " has no field or property " + a.Name);
				SetMember(target, m, ParseText(a.Value, MemberType(m), root));
			}
			foreach (XmlElement child in Elements(e))
			{
				MemberInfo m = FindMember(type, child.Name);
				if (m == null) throw new FormatException("<" + e.Name + ">: " + type.Name + " has no field or property " + child.Name);
				SetMember(target, m, ParseElement(child, MemberType(m), root));
			}
		}

		// A public or [SerializeField] field of that name, else a settable public property.
		static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Flags);
				if (f != null && !f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return f;
			}
			PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0) return p;
			return null;
		}

		static Type MemberType(MemberInfo m)
		{
			FieldInfo f = m as FieldInfo;
			return f != null ? f.FieldType : ((PropertyInfo)m).PropertyType;
		}

		static void SetMember(object target, MemberInfo m, object value)
		{
			FieldInfo f = m as FieldInfo;
			if (f != null) f.SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value, null);
		}

		static Type ItemType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static object MakeCollection(Type t, List<object> items)
		{
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			IList list = (IList)Activator.CreateInstance(t);
			foreach (object o in items) list.Add(o);
			return list;
		}

		// A child element setting a field: an array or List (its <i> items), an inline engine asset, or
		// a nested class or struct.
		object ParseElement(XmlElement e, Type t, GameObject root)
		{
			Type item = ItemType(t);
			if (item != null)
			{
				List<object> items = new List<object>();
				foreach (XmlElement i in Elements(e))
				{
					if (i.Name != "i") throw new FormatException("<" + e.Name + ">: items are written <i>");
					items.Add(ParseItem(i, item, root));
				}
				return MakeCollection(t, items);
			}
			if (typeof(Object).IsAssignableFrom(t)) return CreateAsset(e, t, e.Name);
			object value = t.IsValueType ? Activator.CreateInstance(t) : ObjectCopier.NewInstance(t);
			SetMembers(value, e, root, NoAttributes);
			return value;
		}

		// An <i> item: its text for a simple value or a reference; its attributes and children for a
		// nested class or an inline asset.
		object ParseItem(XmlElement i, Type t, GameObject root)
		{
			bool simple = t.IsPrimitive || t.IsEnum || t == typeof(string) || IsVectorLike(t);
			bool hasElements = false;
			foreach (XmlElement child in Elements(i)) hasElements = true;
			if (simple || (typeof(Object).IsAssignableFrom(t) && i.Attributes.Count == 0 && !hasElements))
			{
				return ParseText(i.InnerText, t, root);
			}
			return ParseElement(i, t, root);
		}

		static bool IsVectorLike(Type t)
		{
			return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);
		}

		static float[] Floats(string s, Type t)
		{
			string[] parts = s.Split(',');
			float[] f = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++) f[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
			int need = t == typeof(Vector2) ? 2 : t == typeof(Vector3) ? 3 : t == typeof(Color) ? 3 : 4;
			if (f.Length < need || f.Length > (t == typeof(Color) ? 4 : need)) throw new FormatException("\"" + s + "\" is not a " + t.Name);
			return f;
		}

		// An attribute's (or a simple item's) value for the type.
		object ParseText(string s, Type t, GameObject root)
		{
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s.Trim());
			if (t == typeof(bool)) return bool.Parse(s.Trim());
			if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(s.Trim(), t, CultureInfo.InvariantCulture);
			if (IsVectorLike(t))
			{
				float[] f = Floats(s, t);
				if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
				if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
				if (t == typeof(Quaternion)) return new Quaternion(f[0], f[1], f[2], f[3]);
				if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
				return new Rect(f[0], f[1], f[2], f[3]);
			}
			if (typeof(Object).IsAssignableFrom(t)) return Reference(s.Trim(), t, root);
			Type item = ItemType(t);
			if (item != null)
			{
				List<object> items = new List<object>();
				if (s.Trim().Length > 0)
				{
					foreach (string part in s.Split(',')) items.Add(ParseText(item == typeof(string) ? part : part.Trim(), item, root));
				}
				return MakeCollection(t, items);
			}
			throw new FormatException("a " + t.Name + " can't be written as an attribute");
		}

		// "#" or "#A/B": an object of the same tree; else the name of an asset of the same bundle, else
		// Resources.Load(name, type).
		Object Reference(string s, Type t, GameObject root)
		{
			if (s.Length == 0) return null;
			if (s[0] == '#')
			{
				if (root == null) throw new FormatException("\"" + s + "\": a path outside a GameObject tree");
				Transform tr = s.Length == 1 ? root.mTransform : root.mTransform.Find(s.Substring(1).TrimStart('/'));
				if (tr == null) throw new FormatException("\"" + s + "\": no such object under " + root.name);
				Object found = ForType(tr.gameObject, t);
				if (found == null) throw new FormatException("\"" + s + "\": no " + t.Name + " there");
				return found;
			}
			if (t == typeof(Shader)) return Shader.Find(s);
			foreach (KeyValuePair<string, Object> kv in mNamed)
			{
				if (kv.Key != s || kv.Value == null) continue;
				Object found = ForType(kv.Value, t);
				if (found != null) return found;
			}
			Object loaded = Resources.Load(s, t);
			if (loaded == null) Debug.LogWarning(Path.GetFileName(mFile) + ": no asset " + s + " of type " + t.Name);
			return loaded;
		}

		static Object ForType(Object o, Type t)
		{
			if (t.IsInstanceOfType(o)) return o;
			GameObject go = o as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
			return null;
		}
	}
}
