/*
 * Turns a global dress configuration XML node into a ScriptableObject that holds a base URL and
 * item list for each of four pack kinds (style, model, skin and background), plus a list of
 * display categories. DressGlobalInfo.initFromXmlNode reads the five sections in a fixed order. It
 * hands each matching child element to DressGlobalItemInfo or DressGlobalCategoryInfo, and these
 * fill their own fields from attributes and report success. An item that fails is logged and
 * dropped. A missing section, a missing base_url or a section left with no valid items stops the
 * whole load. ToString dumps the loaded data for logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using UnityEngine;

/// <summary>
/// Each field stays null until its section loads. Sections are assigned as they are read, so a load
/// that fails partway leaves the earlier sections filled and the later ones at their previous
/// values.
/// </summary>
public class DressGlobalInfo : ScriptableObject {
	public string stylePackBaseUrl = null;
	public DressGlobalItemInfo[] stylePackInfos = null;

	public string modelPackBaseUrl = null;
	public DressGlobalItemInfo[] modelPackInfos = null;

	public string skinPackBaseUrl = null;
	public DressGlobalItemInfo[] skinPackInfos = null;

	public string bgBaseUrl = null;
	public DressGlobalItemInfo[] bgInfos = null;

	public DressGlobalCategoryInfo[] categoryInfos = null;

	//----------------------------
	public override string ToString()
	{
		// Builds the dump by repeated string concatenation. A null array prints only its heading
		// and base URL.
		string msg = "[DressGlobalInfo]: \n";

		msg += "style pack infos ----------------\n" + "base url: " + stylePackBaseUrl+"\n";
		if (stylePackInfos != null)
		{
			foreach (DressGlobalItemInfo styleInfo in stylePackInfos)
			{
				msg += styleInfo.ToString()+"\n";
			}
		}

		// This heading says asset packs, but the section prints modelPackBaseUrl and
		// modelPackInfos.
		msg += "asset pack infos ------------------\n" + "base url: " + modelPackBaseUrl+"\n";
		if (modelPackInfos != null)
		{
			foreach (DressGlobalItemInfo assetInfo in modelPackInfos)
			{
				msg += assetInfo+"\n";
			}
		}

		msg += "skin pack infos ------------------\n" + "base url: " + skinPackBaseUrl + "\n";
		if (skinPackInfos != null)
		{
			foreach (DressGlobalItemInfo skinInfo in skinPackInfos)
			{
				msg += skinInfo + "\n";
			}
		}

		msg += "bg infos ------------------\n" + "base url: " + bgBaseUrl + "\n";
		if (bgInfos != null)
		{
			foreach (DressGlobalItemInfo bgInfo in bgInfos)
			{
				msg += bgInfo + "\n";
			}
		}

		msg += "category infos ------------------\n";
		if (categoryInfos != null)
		{
			foreach (DressGlobalCategoryInfo categoryInfo in categoryInfos)
			{
				msg += categoryInfo+"\n";
			}
		}
		return msg;
	}

	//----------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		// Returns true only when all five sections load. Each failing check returns false at once,
		// so later sections are not read.
		if (pRootNode == null)
		{
			Debug.LogWarning("DressGlobalInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		XmlNode typedNode = null;

		XmlNodeList items = null;

		// style packs
		typedNode = pRootNode.SelectSingleNode("style_pack_infos");
		if (typedNode == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found <style_pack_infos> node !");
			return false;
		}
		// The null-conditional leaves the URL null when the attribute is absent, and the next
		// check turns that into a failed load; an empty string value passes.
		stylePackBaseUrl = typedNode.Attributes["base_url"]?.Value;
		if (stylePackBaseUrl == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found [base_url] in <" + typedNode.Name + "> !");
			return false;
		}
		
		items = typedNode.ChildNodes;
		// ChildNodes counts every child node, including ones with other names that the loop below
		// skips. So this check only catches an element with no children at all; a section whose
		// children all have other names fails later, at the itemList count check.
		if (items.Count <= 0)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: there is NOT any child node in <" + typedNode.Name + "> !");
			return false;
		}

		List<DressGlobalItemInfo> itemList = new List<DressGlobalItemInfo>();

		// The index i logged on failure is the position among all child nodes, not among matching
		// elements. For example, the third child is logged as [2] even if it is the first
		// style_pack_info.
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Name == "style_pack_info")
			{
				DressGlobalItemInfo item = new DressGlobalItemInfo();
				if (item.initFromXmlNode(items[i]))
				{
					itemList.Add(item);
				}
				else
				{
					Debug.LogWarning("DressGlobalInfo->initFromXmlNode: style pack info data [" + i + "] init failed.");
				}
			}
		}	
		
		// Unlike a single bad item, an empty result fails the load. The array is only replaced on
		// success, so a failed reload keeps the old style pack array.
		if (itemList.Count > 0)
		{
			stylePackInfos = itemList.ToArray();
		}
		else
		{
			Debug.LogWarning("DressGlobalInfo->initFromXmlNode: can NOT found any style pack info data.");
			return false;
		}
		
		
		// asset packs
		typedNode = pRootNode.SelectSingleNode("model_pack_infos");
		if (typedNode == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found <model_pack_infos> node !");
			return false;
		}
		modelPackBaseUrl = typedNode.Attributes["base_url"]?.Value;
		if (modelPackBaseUrl == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found [base_url] in <" + typedNode.Name + "> !");
			return false;
		}
		
		items = typedNode.ChildNodes;
		if (items.Count <= 0)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: there is NOT any child node in <" + typedNode.Name + "> !");
			return false;
		}

		List<DressGlobalItemInfo> itemList2 = new List<DressGlobalItemInfo>();

		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Name == "model_pack_info")
			{
				DressGlobalItemInfo item = new DressGlobalItemInfo();
				if (item.initFromXmlNode(items[i]))
				{
					itemList2.Add(item);
				}
				else
				{
					Debug.LogWarning("DressGlobalInfo->initFromXmlNode: model pack info data [" + i + "] init failed.");
				}
			}
		}	
		
		if (itemList2.Count > 0)
		{
			modelPackInfos = itemList2.ToArray();
		}
		else
		{
			Debug.LogWarning("DressGlobalInfo->initFromXmlNode: can NOT found any model pack info data.");
			return false;
		}


		// skin packs
		typedNode = pRootNode.SelectSingleNode("skin_pack_infos");
		if (typedNode == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found <skin_pack_infos> node !");
			return false;
		}
		skinPackBaseUrl = typedNode.Attributes["base_url"]?.Value;
		if (skinPackBaseUrl == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found [base_url] in <" + typedNode.Name + "> !");
			return false;
		}

		items = typedNode.ChildNodes;
		if (items.Count <= 0)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: there is NOT any child node in <" + typedNode.Name + "> !");
			return false;
		}
		
		List<DressGlobalItemInfo> itemList3 = new List<DressGlobalItemInfo>();
		
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Name == "skin_pack_info")
			{
				DressGlobalItemInfo item = new DressGlobalItemInfo();
				if (item.initFromXmlNode(items[i]))
				{
					itemList3.Add(item);
				}
				else
				{
					Debug.LogWarning("DressGlobalInfo->initFromXmlNode: skin pack info data [" + i + "] init failed.");
				}
			}
		}	
		
		if (itemList3.Count > 0)
		{
			skinPackInfos = itemList3.ToArray();
		}
		else
		{
			Debug.LogWarning("DressGlobalInfo->initFromXmlNode: can NOT found any skin pack info data.");
			return false;
		}


		// bg
		typedNode = pRootNode.SelectSingleNode("bg_infos");
		if (typedNode == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found <bg_infos> node !");
			return false;
		}
		bgBaseUrl = typedNode.Attributes["base_url"]?.Value;
		if (bgBaseUrl == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found [base_url] in <" + typedNode.Name + "> !");
			return false;
		}
		
		items = typedNode.ChildNodes;
		if (items.Count <= 0)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: there is NOT any child node in <" + typedNode.Name + "> !");
			return false;
		}
		
		List<DressGlobalItemInfo> itemList4 = new List<DressGlobalItemInfo>();

		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Name == "bg_info")
			{
				DressGlobalItemInfo item = new DressGlobalItemInfo();
				if (item.initFromXmlNode(items[i]))
				{
					itemList4.Add(item);
				}
				else
				{
					Debug.LogWarning("DressGlobalInfo->initFromXmlNode: bg info data [" + i + "] init failed.");
				}
			}
		}
		
		if (itemList4.Count > 0)
		{
			bgInfos = itemList4.ToArray();
		}
		else
		{
			Debug.LogWarning("DressGlobalInfo->initFromXmlNode: can NOT found any bg info data.");
			return false;
		}


		// category
		typedNode = pRootNode.SelectSingleNode("category_infos");
		if (typedNode == null)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: can NOT found <category_infos> node !");
			return false;
		}		
		
		// Categories have no base_url, so this section skips that check; the remaining steps
		// mirror the pack sections.
		items = typedNode.ChildNodes;
		if (items.Count <= 0)
		{
			Debug.LogError("DressGlobalInfo->initFromXmlNode: there is NOT any child node in <" + typedNode.Name + "> !");
			return false;
		}
		
		List<DressGlobalCategoryInfo> itemList5 = new List<DressGlobalCategoryInfo>();
		
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].Name == "category_info")
			{
				DressGlobalCategoryInfo item = new DressGlobalCategoryInfo();
				if (item.initFromXmlNode(items[i]))
				{
					itemList5.Add(item);
				}
				else
				{
					Debug.LogWarning("DressGlobalInfo->initFromXmlNode: category info data [" + i + "] init failed.");
				}
			}
		}	
		
		if (itemList5.Count > 0)
		{
			categoryInfos = itemList5.ToArray();
		}
		else
		{
			Debug.LogWarning("DressGlobalInfo->initFromXmlNode: can NOT found any category info data.");
			return false;
		}

		return true;
	}
}

/// <summary>
/// One entry of a pack or background list. Serializable lets Unity store these arrays inside the
/// DressGlobalInfo asset.
/// </summary>
[Serializable]
public class DressGlobalItemInfo {
	public int id = 0;
	public string name = null;	
	public int version = 0;
	public string path = null;
	public bool embedded = false;
	
	//---------------------
	public override string ToString()
	{
		return "[DressGlobalItemInfo]: name-[" + name + "], id-[" + id + "], ver-[" + version + "], path-[" + path + "]";
	}	
	
	//--------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		// All five attributes are required. A missing one makes the indexer return null and the
		// .Value access throw, and a non-integer id or version makes int.Parse throw. So a bad
		// entry raises an exception out of DressGlobalInfo.initFromXmlNode rather than reaching
		// its per-item warning; for a non-null node this method only ever returns true.
		if (pRootNode == null)
		{
			Debug.LogWarning("DressGlobalItemInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}
		
		id		= int.Parse(pRootNode.Attributes["id"].Value);
		name	= pRootNode.Attributes["name"].Value;
		version	= int.Parse(pRootNode.Attributes["version"].Value);
		path	= pRootNode.Attributes["path"].Value;
		// Only the exact lowercase text "true" counts; "True" or "1" give false.
		embedded= (pRootNode.Attributes["embedded"].Value == "true");

		return true;
	}
}

/// <summary>
/// A category's name and weight, plus an optional focus position, scale and angle and an optional
/// list of animation names.
/// </summary>
[Serializable]
public class DressGlobalCategoryInfo {
	public string name = null;
	public int weight = 0;

	public Vector3 focusPos = Vector3.zero;
	public float focusScale = 0;
	public float focusAngle = 0;

	public string[] specAnims = null;

	//------------
	public override string ToString()
	{
		return "[DressGlobalCategoryInfo]: name-[" + name + "], weight-[" + weight + "]";
	}

	//------------------
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null)
		{
			Debug.LogWarning("DressGlobalCategoryInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}

		XmlAttribute attr = null;
		
		// name and weight are required and throw when missing or malformed; the focus and
		// animation attributes below are optional.
		name   = pRootNode.Attributes["name"].Value;
		weight = int.Parse(pRootNode.Attributes["weight"].Value);
	
		// Reset first, so an absent focus_pos gives (0,0,0) rather than a value left over from an
		// earlier load.
		focusPos = Vector3.zero;
		attr = pRootNode.Attributes["focus_pos"];
		if (attr != null)
		{
			// Expects at least three comma-separated numbers, e.g. "0,1.2,-3" gives (0, 1.2, -3);
			// fewer throws IndexOutOfRangeException and extra values are ignored. Numbers take the
			// invariant culture, whatever the device's locale.
			string[] poses = attr.Value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
			focusPos.x = float.Parse(poses[0], CultureInfo.InvariantCulture);
			focusPos.y = float.Parse(poses[1], CultureInfo.InvariantCulture);
			focusPos.z = float.Parse(poses[2], CultureInfo.InvariantCulture);
		}

		attr = pRootNode.Attributes["focus_scale"];
		// An absent attribute gives 0. A present one is parsed with the invariant culture, so
		// "1.5" reads as 1.5 on any device locale.
		focusScale = (attr == null) ? 0f : float.Parse(attr.Value, CultureInfo.InvariantCulture);

		attr = pRootNode.Attributes["focus_angle"];
		focusAngle = (attr == null) ? 0f : float.Parse(attr.Value, CultureInfo.InvariantCulture);

		attr = pRootNode.Attributes["spec_anims"];
		if (attr != null)
		{
			// Spaces are stripped before splitting and empty pieces are dropped, so " walk,
			// jump,,wave " gives [walk, jump, wave]. Without the attribute, specAnims keeps its
			// previous value, which is null for a new object.
			string animNames = attr.Value.Replace(" ", string.Empty);
			specAnims = animNames.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
		}

		return true;
	}
}

//EOF
