/*
 * Loads a model pack description from XML into two lists. Items each carry a material made of a
 * shader and texture/color property blocks, and assets each name a model, the file holding it and
 * the slots it occupies. DressModelPackInfo.initFromXmlNode builds both lists by handing each
 * <item> and <asset> child to its info class, which in turn parses nested <material>, <property>
 * and <slot> elements. The GetAllNeeded methods then collapse these lists into distinct texture
 * names, distinct shader names and a file-to-model map, so they rely on a completed load.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using UnityEngine;

public class DressModelPackInfo : ScriptableObject {
	public DressModelItemInfo[] items = null;
	public DressModelAssetInfo[] assets = null;

	//------------------
	public override string ToString()
	{
		string msg = "[DressAssetPackInfo]\n";
		
		if (items != null)
		{
			foreach (DressModelItemInfo item in items)
			{
				msg += item + "\n";
			}
		}

		if (assets != null)
		{
			foreach (DressModelAssetInfo asset in assets)
			{
				msg += asset + "\n";
			}
		}

		return msg;
	}

	//----------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressAssetPackInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		// Sets the Unity object name of this ScriptableObject from the required name attribute; a
		// missing attribute throws.
		this.name = pRootNode.Attributes["name"].Value;

		XmlNodeList itemInfos = null;

		// Only direct <item> children are selected. An item whose init returns false is logged and
		// skipped.
		itemInfos = pRootNode.SelectNodes("item");
		if (itemInfos != null)
		{
			List<DressModelItemInfo> itemList = new List<DressModelItemInfo>();

			for (int i = 0; i < itemInfos.Count; i++)
			{
				DressModelItemInfo item = new DressModelItemInfo();
				if (item.initFromXmlNode(itemInfos[i]))
				{
					itemList.Add(item);
				}
				else
				{
					Debug.LogWarning("DressAssetPackInfo->initFromXmlNode: asset pack item info data [" + i + "] init failed.");
				}
			}
			
			items = itemList.ToArray();			
		}	

		// An empty item list fails the load before any assets are read, leaving assets unchanged.
		if (items.Length <= 0)
		{
			Debug.LogWarning("DressAssetPackInfo->initFromXmlNode: can NOT found any asset pack item info data.");
			return false;
		}


		itemInfos = pRootNode.SelectNodes("asset");
		if (itemInfos != null)
		{
			List<DressModelAssetInfo> itemList = new List<DressModelAssetInfo>();

			for (int i = 0; i < itemInfos.Count; i++)
			{
				DressModelAssetInfo item = new DressModelAssetInfo();
				if (item.initFromXmlNode(itemInfos[i]))
				{
					itemList.Add(item);
				}
				else
				{
					Debug.LogWarning("DressAssetPackInfo->initFromXmlNode: asset pack model info data [" + i + "] init failed.");
				}
			}

			assets = itemList.ToArray();			
		}	
		
		if (assets.Length <= 0)
		{
			Debug.LogWarning("DressAssetPackInfo->initFromXmlNode: can NOT found any asset pack model info data.");
			return false;
		}



		return true;
	}

	//--------------
	public List<string> GetAllNeededTextures()
	{
		// Gathers each distinct texture name from every item's common block and all of its skin
		// blocks, in order of first appearance. For example, items using [a,b] and [b,c] give
		// [a,b,c]. List.Contains keeps duplicates out at a linear cost per name.
		List<string> allTextures = new List<string>();

		foreach (var item in items)
		{
			if (item.materialInfo.commonPropertyInfo != null)
			{
				// textures is null when a property block has only colors.
				string[] cpTextures = item.materialInfo.commonPropertyInfo.textures ?? new string[0];
				foreach (var texture in cpTextures)
				{
					if (!allTextures.Contains(texture))
					{
						allTextures.Add(texture);
					}
				}
			}

			if (item.materialInfo.skinPropertyInfos != null)
			{
				foreach (var skinInfo in item.materialInfo.skinPropertyInfos)
				{	
					foreach (var texture in skinInfo.textures ?? new string[0])
					{
						if (!allTextures.Contains(texture))
						{
							allTextures.Add(texture);
						}
					}
				}
			}
		}		

		return allTextures;
	}

	//---------------------
	public Dictionary<string, Dictionary<string, string>> GetAllNeededModelAssets()
	{
		// This local dictionary shadows the items field and maps in-file name to (model name to
		// asset name). For assets (x, m1, f1), (y, m1, f1) and (z, m2, f2), the result is {f1:
		// {m1: x}, f2: {m2: z}}; when two assets share a file and model, the first asset's name is
		// kept.
		Dictionary<string, Dictionary<string, string>> items = new Dictionary<string, Dictionary<string, string>>();

		foreach (var asset in this.assets)
		{
			Dictionary<string, string> models = null;
			if (items.ContainsKey(asset.inFile))
			{
				models = items[asset.inFile];
			}
			else
			{
				models = new Dictionary<string, string>();
				items.Add(asset.inFile, models);
			}

			if (!models.ContainsKey(asset.model))
			{
				models.Add(asset.model, asset.name);
			}
		}

		return items;
	}

	//-----------------
	public List<string> GetAllNeededShaders()
	{
		// Distinct shader names in item order, taken after DressMaterialInfo has already replaced
		// any Transparent/Cutout/ shader.
		List<string> allShaders = new List<string>();

		foreach (var item in items)
		{
			if (!allShaders.Contains(item.materialInfo.shaderName))
			{
				allShaders.Add(item.materialInfo.shaderName);
			}
		}
		
		return allShaders;
	}
}

/// <summary>
/// Links an item name to an asset name and its material. materialInfo is non-null on every item
/// that initFromXmlNode accepted.
/// </summary>
[System.Serializable]
public class DressModelItemInfo {
	public string name = null;
	public string assetName = null;
	public DressMaterialInfo materialInfo;

	//------------------
	public override string ToString()
	{
		return "[DressAssetItemInfo]: name-[" + name + "], model_name-[" + assetName + "], material-[" + materialInfo + "]";
	}	

	//--------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressAssetItemInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}
		
		name      = pRootNode.Attributes["name"].Value;
		assetName = pRootNode.Attributes["asset_name"].Value;		

		// The first direct <material> child is used. Without one, or if it fails to parse, the
		// item is rejected and the pack skips it.
		XmlNode materialNode = pRootNode.SelectSingleNode("material");
		if (materialNode == null)
		{
			Debug.LogWarning("DressAssetItemInfo->initFromXmlNode: can NOT found material node !");
			return false;
		}
		materialInfo = new DressMaterialInfo();
		if (!materialInfo.initFromXmlNode(materialNode))
		{
			Debug.LogWarning("DressAssetItemInfo->initFromXmlNode: material info parse failed !");
			return false;
		}

		return true;
	}
}

/// <summary>
/// slotMaskCode has one bit per occupied DressSlot, and slotLayerMaskCodes holds one byte per slot
/// value; both are indexed by the same enum value.
/// </summary>
[System.Serializable]
public class DressModelAssetInfo {
    public string name = null;
	public string model = null;
	public string inFile = null;
	public int slotMaskCode = 0;
	public byte[] slotLayerMaskCodes = new byte[32];

	//---------------------
	public override string ToString()
	{
		string msg = "[DressAssetModelInfo]: name - " + this.name + ", model - " + this.model + ", in file - " + this.inFile + "\n";

		msg += "slot: " + this.slotMaskCode + "\n";
		for (int i = 0; i < 32; i++)
		{
			if (this.slotLayerMaskCodes[i] != 0)
			{
				msg += i + ": " + this.slotLayerMaskCodes[i] + ", ";
			}
		}

		return msg;
	}

	//---------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressAssetModelInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		name   = pRootNode.Attributes["name"].Value;
		model  = pRootNode.Attributes["model"].Value;
		inFile = pRootNode.Attributes["in_file"].Value;

		XmlNodeList slotInfos = pRootNode.SelectNodes("slot");		
		if (slotInfos == null)
		{
			Debug.LogWarning("DressAssetModelInfo->initFromXmlNode: can NOT found slot infos.");
			return false;
		}

		// The mask is rebuilt from zero on each load. An asset with no <slot> children still
		// loads, with mask 0.
		this.slotMaskCode = 0;
		foreach (XmlNode slotInfo in slotInfos)
		{
			string slotName = slotInfo.Attributes["name"].Value;
			// Enum.IsDefined with a string matches enum member names exactly, case included;
			// unknown names are logged and skipped.
			if (System.Enum.IsDefined(typeof(DressSlot), slotName))
			{
				int slotValue = (int)System.Enum.Parse(typeof(DressSlot), slotName);
				// The & 0x1f keeps the shift count within 0..31 for the 32-bit mask; for example,
				// a slot value of 3 sets 1 << 3 = 8.
				this.slotMaskCode |= ((1 << (slotValue & 0x1f)));

				string layerCode = slotInfo.Attributes["layer"].Value;
				// layer is read as a base-2 string, so "101" stores 5, and more than eight digits
				// overflow a byte and throw. A repeated slot name keeps the last layer and sets
				// the same mask bit again. The index uses the unmasked slot value, so slot values
				// must be below 32 to fit the array.
				this.slotLayerMaskCodes[slotValue] = System.Convert.ToByte(layerCode, 2);
			}
			else
			{
				Debug.LogWarning("DressAssetModelInfo->initFromXmlNode: slot [" + slotName + "] is NOT defined.");
			}
		}

		return true;
	}
}

/// <summary>
/// skinNames and skinPropertyInfos are parallel: index i of each describes the same skin, and
/// ToString relies on this.
/// </summary>
[System.Serializable]
public class DressMaterialInfo {
	public string shaderName = null;

	public DressMaterialPropertyInfo commonPropertyInfo = null;
	public string[] skinNames = null;
	public DressMaterialPropertyInfo[] skinPropertyInfos = null;
	
	//------------------------
	public override string ToString()
	{
		string msg = "[DressMaterialInfo]: \n";
		msg += "shader : " + this.shaderName + "\n";
		msg += "common: " + this.commonPropertyInfo + "\n";
		if (skinNames != null)
		{
			for (int i = 0; i < skinNames.Length; i++)
			{
				msg += skinNames[i] + ": " + this.skinPropertyInfos[i];
			}
		}
		return msg;
	}

	//-------------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressMaterialInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		this.shaderName = pRootNode.Attributes["shader"].Value;
		// Any shader under Transparent/Cutout/ is replaced with Unlit/Texture before anything else
		// reads shaderName.
		if (this.shaderName.StartsWith("Transparent/Cutout/"))
		{
			this.shaderName = "Unlit/Texture";
		}
		
		XmlNodeList propertyInfos = pRootNode.SelectNodes("property");
		if (propertyInfos != null)
		{
			List<string> itemSkinNames = new  List<string>();
			List<DressMaterialPropertyInfo> itemList = new List<DressMaterialPropertyInfo>();
			
			for (int i = 0; i < propertyInfos.Count; i++)
			{
				XmlNode node = propertyInfos[i];
				DressMaterialPropertyInfo item = new DressMaterialPropertyInfo();
				if (item.initFromXmlNode(propertyInfos[i]))
				{
					XmlAttribute attr = node.Attributes["skin"];
					// A property block without a skin attribute is the common block. Only the
					// first such block is kept; later ones are logged and ignored.
					if (attr == null)
					{
						if (commonPropertyInfo == null)
						{
							commonPropertyInfo = item;
						}
						else
						{
							Debug.LogWarning("DressMaterialInfo->initFromXmlNode: material common property info data already initialized, don't need this data [" + i + "].");
						}
					}
					else
					{
						itemSkinNames.Add(attr.Value);
						itemList.Add(item);
					}
				}
				else
				{
					Debug.LogWarning("DressMaterialInfo->initFromXmlNode: material property info data [" + i + "] init failed.");
				}
			}
				
			// Both arrays are set together from lists built in step, so their lengths match; with
			// no skin blocks, both stay null.
			if (itemSkinNames.Count > 0)
			{
				skinNames = itemSkinNames.ToArray();
				skinPropertyInfos = itemList.ToArray();
			}
		}	

		// A material needs at least a common block or one skin block.
		if (commonPropertyInfo == null && skinNames == null)
		{
			Debug.LogWarning("DressMaterialInfo->initFromXmlNode: can NOT found any material property info data.");
			return false;
		}

		return true;
	}	
}

/// <summary>
/// texturePropertys/textures and colorePropertys/coloreValues are two parallel pairs. A pair stays
/// null when the block has none of that kind.
/// </summary>
[System.Serializable]
public class DressMaterialPropertyInfo {
	public string[] texturePropertys = null;
	public string[] textures	     = null;

	public string[] colorePropertys  = null;
	public Color[] coloreValues	 = null;

	public override string ToString()
	{
		string msg = "[DressMaterialPropertyInfo]: \n";

		if (texturePropertys != null)
		{
			msg += "textures: -------------------\n";
			for (int i = 0; i < texturePropertys.Length; i++)
			{
				msg += texturePropertys[i] + " = " + this.textures[i];
			}
		}

		if (colorePropertys != null)
		{
			msg += "colors: -------------------\n";
			for (int i = 0; i < colorePropertys.Length; i++)
			{
				msg += colorePropertys[i] + " = " + this.coloreValues[i];
			}
		}

		return msg;
	}

	//------------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressMaterialPropertyInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		XmlNodeList childInfos = pRootNode.ChildNodes;
		if (childInfos == null)
		{
			Debug.LogWarning("DressMaterialPropertyInfo->initFromXmlNode: there is NOT any child node.");
			return false;
		}

		List<string> propertyList = new List<string>();
		List<string> textureValueList = new List<string>();

		List<string> colorePropertyList = new List<string>();
		List<Color>  coloreValueList    = new List<Color>();	

		// Only children named texture or color are read, in document order; all other children are
		// skipped.
		foreach (XmlNode node in childInfos)
		{
			if (node.Name == "texture")
			{	
				// The element's first attribute supplies both the property name and its value. For
				// example, <texture tex_a="body"/> gives property tex_a and texture body. An
				// element with no attributes makes the index throw.
				XmlAttribute attr = node.Attributes[0];
				propertyList.Add(attr.Name);
				textureValueList.Add(attr.Value);
			}
			else if (node.Name == "color")
			{
				XmlAttribute attr = node.Attributes[0];
				colorePropertyList.Add(attr.Name);
				// Four comma-separated floats are expected, read with the invariant culture:
				// "1,0.5,0,1" gives Color(1, 0.5, 0, 1). Fewer than four throws and extras are
				// ignored. Empty pieces are kept, so "1,,0,1" fails to parse.
				string[] colores = attr.Value.Split(new char[]{','});
				Color c = new Color(float.Parse(colores[0], CultureInfo.InvariantCulture), float.Parse(colores[1], CultureInfo.InvariantCulture), float.Parse(colores[2], CultureInfo.InvariantCulture), float.Parse(colores[3], CultureInfo.InvariantCulture));
				coloreValueList.Add(c);
			}
		}

		if (propertyList.Count > 0)
		{
			texturePropertys = propertyList.ToArray();
			textures         = textureValueList.ToArray();
		}

		if (colorePropertyList.Count > 0)
		{
			colorePropertys  = colorePropertyList.ToArray();
			coloreValues     = coloreValueList.ToArray();
		}
		
		// Returns true even when no texture or color was found, and DressMaterialInfo still
		// accepts such a block.
		return true;
	}
}

//EOF
