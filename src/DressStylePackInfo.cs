/*
 * Builds a style pack asset from an XML element: its name, preview and icon atlas names, the items
 * parsed through DressStyleItemInfo, the distinct model packs those items use, and priority
 * backgrounds kept only if the global info lists them. ToString dumps each non-null list for
 * logging, and the two getters return the preview and atlas name arrays themselves.
 */
using UnityEngine;
using System.Xml;

public class DressStylePackInfo : ScriptableObject
{
	public string[]	previews = null;
	public string[] iconAtlases = null;
	public DressStyleItemInfo[]	items = null;
	public string[]	prioBgs = null;
	public string[]	modelPacks = null;
	
	public byte[] itemNewFlags = null;

	public override string ToString()
	{
		string	str = "[DressStylePackInfo]:\n";
		if (previews != null){
			str += "previews: ---------------------\n";
			foreach(var fileName in previews){
				str += fileName + "\n";
			}
		}
		if (iconAtlases != null){
			str += "icon atlases: ---------------------\n";
			foreach(var fileName in iconAtlases){
				str += fileName + "\n";
			}
		}
		if (items != null){
			str += "items: ---------------------\n";
			foreach(var item in items){
				str += item + "\n";
			}
		}
		if (prioBgs != null){
			str += "prio bgs: ---------------------\n";
			foreach(var fileName in prioBgs){
				str += fileName + "\n";
			}
		}
		if (modelPacks != null){
			str += "model packs: ---------------------\n";
			foreach(var fileName in modelPacks){
				str += fileName + "\n";
			}
		}

		return str;
	}
	
	/// <summary>
	/// Sections are read in order: name, previews, icon atlases, items, priority backgrounds; if no
	/// item parses, the method returns false before backgrounds are read, leaving prioBgs null.
	/// </summary>
	public bool initFromXmlNode(XmlNode pRootNode, DressGlobalInfo pGlobalInfo)
	{
		if (pRootNode == null){
			Debug.LogWarning("DressStylePackInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}
		
		// Sets the Unity object name inherited from ScriptableObject, so the pack is identified by
		// its name attribute.
		name = pRootNode.Attributes["name"].Value;

		XmlNodeList	nodes = null;
		nodes = pRootNode.SelectNodes("preview");
		if (nodes != null){
			System.Collections.Generic.List<string>	previewNames = new System.Collections.Generic.List<string>();
			foreach(XmlNode node in nodes){
				previewNames.Add(node.Attributes["name"].Value);
			}
			previews = previewNames.ToArray();
		}

		nodes = pRootNode.SelectNodes("icon_atlas");
		if (nodes != null){
			System.Collections.Generic.List<string>	atlasNames = new System.Collections.Generic.List<string>();
			foreach(XmlNode node in nodes){
				atlasNames.Add(node.Attributes["name"].Value);
			}
			iconAtlases = atlasNames.ToArray();
		}

		nodes = pRootNode.SelectNodes("item");
		if (nodes != null){
			System.Collections.Generic.List<DressStyleItemInfo>	infos = new System.Collections.Generic.List<DressStyleItemInfo>();
			System.Collections.Generic.List<string>	modelPackNames = new System.Collections.Generic.List<string>();
			for (int i=0; i<nodes.Count; i++){
				DressStyleItemInfo	info = new DressStyleItemInfo();
				if (info.initFromXmlNode(nodes[i])){
					infos.Add(info);
					// Model pack names are deduplicated in first-seen order: items using packs A,
					// B, A give modelPacks A, B.
					if (!modelPackNames.Contains(info.modelPack))
						modelPackNames.Add(info.modelPack);
				}else{
					Debug.LogWarning("DressStylePackInfo->initFromXmlNode: style pack item info data [" + i + "] init failed.");
				}
			}
			items = infos.ToArray();
			modelPacks = modelPackNames.ToArray();
		}
		if (items.Length <= 0){
			Debug.LogWarning("DressStylePackInfo->initFromXmlNode: can NOT found any style pack item info data.");
			return false;
		}

		nodes = pRootNode.SelectNodes("prio_bg");
		if (nodes != null){
			System.Collections.Generic.List<string>	prioBgNames = new System.Collections.Generic.List<string>();
			DressGlobalItemInfo[] globalBgInfos = pGlobalInfo.bgInfos;
			foreach(XmlNode node in nodes){
				bool	found = false;
				string bgName = node.Attributes["name"].Value;
				// Linear search by name through the global background list; an unmatched name is
				// logged and dropped, so prioBgs can be shorter than the prio_bg element count.
				for (int i=0; i<globalBgInfos.Length; i++){
					if (bgName == globalBgInfos[i].name){
						found = true;
						break;
					}
				}
				if (found){
					prioBgNames.Add(bgName);
				}else{
					Debug.LogWarning("DressStylePackInfo->initFromXmlNode: prior bg [" + bgName + "] can't found in global background infos.");
				}
			}
			prioBgs = prioBgNames.ToArray();
		}

		return true;
	}
	
	/// <summary>
	/// Preview names are the only textures this pack reports needing.
	/// </summary>
	public string[] GetAllNeededTextures()
	{
		return previews;
	}
	
	public string[] GetAllNeededUIAtlases()
	{
		return iconAtlases;
	}
}
