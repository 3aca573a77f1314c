/*
 * Holds one dress style item's settings, read from one XML element's attributes, with a ToString
 * for logging; DressStylePackInfo builds one per item element.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class DressStyleItemInfo
{
	public int		id = 0;
	public string	icon = null;
	public string	iconInUiAtlas = null;
	public string	category = null;
	public string	modelPack = null;
	public string	modelItem = null;
	public string[] inSuits = null;
	public string[] specAnims = null;
	public string	addiAnim = null;
	public bool		isBasic = false;

	public override string ToString()
	{
		return "[DressStyleItemInfo]: id-[" + id 
		+ "], icon-[" + icon 
		+ "], in_uiatlas-[" + iconInUiAtlas 
		+ "], category-[" + category 
		+ "], model_pack-[" + modelPack 
		+ "], asset_item-[" + modelItem
		+ "], is_basic-[" + isBasic
		+ "]"; 
	}
	
	/// <summary>
	/// Returns false only for a null node; a missing id, category, model_pack or model_item
	/// attribute throws because Value is read on null, and a non-numeric id makes int.Parse throw.
	/// </summary>
	public bool initFromXmlNode(XmlNode pRootNode)
	{
		if (pRootNode == null){
			Debug.LogWarning("DressStyleItemInfo->initFromXmlNode: xml node is NULL.");
			return false;
		}
		
		XmlAttribute	attri = null;
		id = int.Parse( pRootNode.Attributes["id"].Value );
		attri = pRootNode.Attributes["icon"];
		if (attri != null)
			icon = attri.Value;
		attri = pRootNode.Attributes["in_uiatlas"];
		if (attri != null)
			iconInUiAtlas = attri.Value;
		category = pRootNode.Attributes["category"].Value;
		modelPack = pRootNode.Attributes["model_pack"].Value;
		modelItem = pRootNode.Attributes["model_item"].Value;
		attri = pRootNode.Attributes["in_suits"];
		if (attri != null)
		{
			// Spaces are stripped before splitting on commas, so "a, b,,c" becomes a, b and c;
			// without the attribute the array stays null.
			string	tmpStr = attri.Value.Replace(" ", string.Empty);
			inSuits = tmpStr.Split(new char[]{","[0]}, System.StringSplitOptions.RemoveEmptyEntries);
		}
		attri = pRootNode.Attributes["spec_anims"];
		if (attri != null)
		{
			string	tmpStr = attri.Value.Replace(" ", string.Empty);
			specAnims = tmpStr.Split(new char[]{","[0]}, System.StringSplitOptions.RemoveEmptyEntries);
		}
		attri = pRootNode.Attributes["addi_anim"];
		if (attri != null)
			addiAnim = attri.Value;
		attri = pRootNode.Attributes["is_basic"];
		// Only the exact text true sets the flag; True, 1 or no attribute give false.
		isBasic = attri != null ? attri.Value == "true" : false;
		
		return true;
	}
}
