/*
 * Loads a skin pack from XML: the names of the UI atlases holding its icons, and a list of skin
 * items, each with a name, an optional icon and atlas reference, and a basic flag. initFromXmlNode
 * fills both arrays from direct <icon_atlas> and <item> children, and it returns false only when
 * no item loads.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public class DressSkinPackInfo : ScriptableObject {
	public string[] iconAtlases = null;
	public DressSkinItemInfo[] items = null;

	//---------------------------
	public override string ToString()
	{
		string msg = "[DressSkinPackInfo]:\n";
		
		if (iconAtlases != null)
		{
			msg += "icon atlases: ---------------------\n";
			foreach (var atlas in iconAtlases)
			{
				msg += atlas + "\n";
			}
		}	

		if (items != null)
		{
			msg += "items: ---------------------\n";
			foreach (var item in items)
			{
				msg += item + "\n";
			}
		}

		return msg;
	}

	//---------------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressSkinPackInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}
		
		this.name = pRootNode.Attributes["name"].Value;

		XmlNodeList itemInfos = null;
		
		itemInfos = pRootNode.SelectNodes("icon_atlas");
		if (itemInfos != null)
		{
			List<string> itemList = new List<string>();
			
			foreach (XmlNode node in itemInfos)
			{
				// Each <icon_atlas> must carry a name attribute. Unlike items, an empty atlas list
				// is allowed.
				itemList.Add(node.Attributes["name"].Value);
			}
			
			iconAtlases = itemList.ToArray();			
		}	

		itemInfos = pRootNode.SelectNodes("item");
		if (itemInfos != null)
		{
			List<DressSkinItemInfo> itemList = new List<DressSkinItemInfo>();
			
			for (int i = 0; i < itemInfos.Count; i++)
			{
				DressSkinItemInfo item = new DressSkinItemInfo();
				if (item.initFromXmlNode(itemInfos[i]))
				{
					itemList.Add(item);
				}
				else
				{
					Debug.LogWarning("DressSkinPackInfo->initFromXmlNode: skin pack item info data [" + i + "] init failed.");
				}
			}
			
			items = itemList.ToArray();			
		}	
		
		if (items.Length <= 0)
		{
			Debug.LogWarning("DressSkinPackInfo->initFromXmlNode: can NOT found any skin pack item info data.");
			return false;
		}

		return true;
	}

	//---------------------
	public string[] GetAllNeededUIAtlases()
	{
		// Returns the stored array itself rather than a copy, so callers share any later changes.
		return this.iconAtlases;
	}
}

[System.Serializable]
public class DressSkinItemInfo {
	public string name = null;
	public string icon = null;
	public string iconInUiAtlas = null;

	public bool isBasic = false;

	//-------------------
	public override string ToString()
	{
		return "[DressSkinItemInfo]: name-[" + name + "], icon-[" + icon + "], in_uiatlas-[" + iconInUiAtlas + "]";
	}	

	//--------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressSkinItemInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		XmlAttribute attr = null;
		
		name      = pRootNode.Attributes["name"].Value;

		// icon and in_uiatlas are optional. When absent, they keep their previous values, which
		// are null for a new object.
		attr = pRootNode.Attributes["icon"];
		if (attr != null)
		{
			icon      = attr.Value;
		}

		attr = pRootNode.Attributes["in_uiatlas"];
		if (attr != null)
		{
			iconInUiAtlas = attr.Value;
		}

		attr = pRootNode.Attributes["is_basic"];
		// Only the exact text "true" sets the flag; absence or any other text gives false.
		this.isBasic = (attr != null) ? (attr.Value == "true") : false;

		return true;
	}
}

//EOF
