/*
 * Checks how the catalogue info classes read their XML. Each test builds an element from a string
 * with Xml, passes it to an info's initFromXmlNode, and asserts on the returned flag and the
 * fields it filled. xUnit makes a new instance for every test, so the constructor and Dispose wrap
 * each case in the de-DE culture. GlobalXml and ModelXml are shared fixtures. The style pack test
 * parses GlobalXml first, because the style pack's initFromXmlNode takes the parsed global info as
 * its second argument.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Xml;
using UnityEngine;
using Xunit;

// Job 14: the catalogue XML the bundle builder reads, through the infos' own initFromXmlNode.
public class CatalogueParsingTests : IDisposable
{
	// Each case runs under a locale that writes decimals with a comma, as a device's may; the
	// catalogue's numbers read the same.
	readonly CultureInfo mCulture = Thread.CurrentThread.CurrentCulture;

	/// <summary>
	/// Runs before each test. The field initialiser runs before this body, so mCulture holds the
	/// culture that was in effect before the switch.
	/// </summary>
	public CatalogueParsingTests()
	{
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
	}

	/// <summary>
	/// xUnit calls this after each test, whether it passed or failed, so the de-DE culture does not
	/// carry over to later tests on the same thread.
	/// </summary>
	public void Dispose()
	{
		Thread.CurrentThread.CurrentCulture = mCulture;
	}

	/// <summary>
	/// Parses the text into a new XmlDocument and returns its root element, so a test can edit one
	/// tree without touching another. Malformed text throws from LoadXml and fails the test.
	/// </summary>
	static XmlNode Xml(string pText)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(pText);
		return doc.DocumentElement;
	}

	/// <summary>
	/// Four download groups carry base_url and the category group has none. The comment inside
	/// style_pack_infos must be skipped. The second pack writes embedded as 'True' with a capital.
	/// spec_anims mixes spaces with an empty entry.
	/// </summary>
	const string GlobalXml =
		"<global>" +
		"<style_pack_infos base_url='http://h/style/'><!-- c --><style_pack_info id='1' name='basic' version='2' path='style_basic' embedded='true'/>" +
		"<style_pack_info id='2' name='casual' version='1' path='style_casual' embedded='True'/></style_pack_infos>" +
		"<model_pack_infos base_url='http://h/model/'><model_pack_info id='1' name='basic_01' version='1' path='basic_01' embedded='true'/></model_pack_infos>" +
		"<skin_pack_infos base_url='http://h/skin/'><skin_pack_info id='1' name='skin' version='1' path='skin' embedded='true'/></skin_pack_infos>" +
		"<bg_infos base_url='http://h/bg/'><bg_info id='1' name='bg_park' version='1' path='bg_park' embedded='true'/></bg_infos>" +
		"<category_infos><category_info name='Top' weight='3' focus_pos='0,1.5,-2' focus_scale='2' focus_angle='30' spec_anims='wave, jump ,,spin'/>" +
		"<category_info name='Shoe' weight='1'/></category_infos>" +
		"</global>";

	[Fact]
	public void GlobalInfoReadsEveryGroupAndCategory()
	{
		DressGlobalInfo info = new DressGlobalInfo();
		Assert.True(info.initFromXmlNode(Xml(GlobalXml)));

		Assert.Equal("http://h/style/", info.stylePackBaseUrl);
		Assert.Equal(2, info.stylePackInfos.Length);
		// 'true' reads as true but 'True' reads as false, so the match is case-sensitive.
		Assert.True(info.stylePackInfos[0].embedded);
		Assert.False(info.stylePackInfos[1].embedded);
		Assert.Equal(2, info.stylePackInfos[0].version);
		Assert.Equal("basic_01", info.modelPackInfos[0].name);
		Assert.Equal("skin", info.skinPackInfos[0].path);
		Assert.Equal("bg_park", info.bgInfos[0].name);

		DressGlobalCategoryInfo top = info.categoryInfos[0];
		Assert.Equal(3, top.weight);
		// '0,1.5,-2' splits on commas into x, y and z. Under de-DE a culture-sensitive float parse
		// would not give 1.5, so this assert pins a culture-invariant reading.
		Assert.Equal(new Vector3(0f, 1.5f, -2f), top.focusPos);
		Assert.Equal(2f, top.focusScale);
		Assert.Equal(30f, top.focusAngle);
		// The list is split on commas, each part is trimmed, and the empty part between ',,' is
		// dropped, leaving three names.
		Assert.Equal(new[] { "wave", "jump", "spin" }, top.specAnims);
		// A category with no focus_pos keeps Vector3.zero, and one with no spec_anims leaves the
		// array null rather than empty.
		Assert.Equal(Vector3.zero, info.categoryInfos[1].focusPos);
		Assert.Null(info.categoryInfos[1].specAnims);
	}

	/// <summary>
	/// Runs once for each group name.
	/// </summary>
	[Theory]
	[InlineData("style_pack_infos")]
	[InlineData("model_pack_infos")]
	[InlineData("skin_pack_infos")]
	[InlineData("bg_infos")]
	[InlineData("category_infos")]
	public void GlobalInfoFailsOnAMissingOrEmptyGroup(string pGroup)
	{
		// A download group without base_url is rejected; categories have none.
		XmlElement bare = (XmlElement)Xml(GlobalXml).SelectSingleNode(pGroup);
		// With base_url removed, the whole global element (the group's parent) is parsed. Only
		// category_infos, which never had base_url, still succeeds.
		bare.RemoveAttribute("base_url");
		Assert.Equal(pGroup == "category_infos", new DressGlobalInfo().initFromXmlNode(bare.ParentNode));

		// A new tree, since the first one was edited above.
		XmlNode root = Xml(GlobalXml);
		XmlNode group = root.SelectSingleNode(pGroup);

		// Only other elements and comments: no item of the group parses.
		while (group.FirstChild != null)
		{
			group.RemoveChild(group.FirstChild);
		}
		// The group node stays present but holds only a comment and an unknown element, with no
		// item of its kind.
		group.AppendChild(group.OwnerDocument.CreateComment("none"));
		group.AppendChild(group.OwnerDocument.CreateElement("other"));
		Assert.False(new DressGlobalInfo().initFromXmlNode(root));

		// Removing the group altogether must fail as well.
		root.RemoveChild(group);
		Assert.False(new DressGlobalInfo().initFromXmlNode(root));
	}

	[Fact]
	public void StylePackKeepsItemsModelPacksAndKnownBackgrounds()
	{
		// The style pack is checked against this global info, whose bg_infos list only bg_park.
		DressGlobalInfo global = new DressGlobalInfo();
		Assert.True(global.initFromXmlNode(Xml(GlobalXml)));

		DressStylePackInfo pack = new DressStylePackInfo();
		Assert.True(pack.initFromXmlNode(Xml(
			"<style_pack name='casual'><preview name='prev_a'/><icon_atlas name='atlas_casual'/>" +
			"<item id='7' icon='i_top' in_uiatlas='atlas_casual' category='Top' model_pack='casual_01' model_item='top_a' in_suits='s1, s2' spec_anims='wave' addi_anim='tiptoe' is_basic='true'/>" +
			"<item id='8' category='Top' model_pack='basic_01' model_item='top_b' is_basic='1'/>" +
			"<item id='9' category='Shoe' model_pack='casual_01' model_item='shoe_a'/>" +
			"<prio_bg name='bg_park'/><prio_bg name='bg_unknown'/></style_pack>"), global));

		Assert.Equal("casual", pack.name);
		Assert.Equal(3, pack.items.Length);
		Assert.Equal(7, pack.items[0].id);
		Assert.Equal("Shoe", pack.items[2].category);
		// Model packs are listed once each, in order of first use. casual_01 is named by two items
		// but appears once.
		Assert.Equal(new[] { "casual_01", "basic_01" }, pack.modelPacks);
		// bg_unknown is not in the global bg_infos, so only bg_park is kept.
		Assert.Equal(new[] { "bg_park" }, pack.prioBgs);
		Assert.Equal(new[] { "s1", "s2" }, pack.items[0].inSuits);
		Assert.Equal("tiptoe", pack.items[0].addiAnim);
		Assert.True(pack.items[0].isBasic);
		// is_basic='1' reads as false; only the text 'true' sets the flag.
		Assert.False(pack.items[1].isBasic);
		// Needed textures come from preview, so the item icon i_top is not among them.
		Assert.Equal(new[] { "prev_a" }, pack.GetAllNeededTextures());
		Assert.Equal(new[] { "atlas_casual" }, pack.GetAllNeededUIAtlases());

		// A pack with a preview but no item is rejected.
		Assert.False(new DressStylePackInfo().initFromXmlNode(Xml("<style_pack name='empty'><preview name='p'/></style_pack>"), global));
	}

	[Fact]
	public void SkinPackNeedsAnItemButNoAtlas()
	{
		DressSkinPackInfo pack = new DressSkinPackInfo();
		Assert.True(pack.initFromXmlNode(Xml("<skin_pack name='skins'><item name='white' icon='s_white' in_uiatlas='a_skin' is_basic='true'/><item name='tan'/></skin_pack>")));
		Assert.Equal(2, pack.items.Length);
		Assert.True(pack.items[0].isBasic);
		Assert.Equal("s_white", pack.items[0].icon);
		Assert.Equal("a_skin", pack.items[0].iconInUiAtlas);
		// An item without an icon attribute leaves icon null.
		Assert.Null(pack.items[1].icon);
		// in_uiatlas on an item does not add to the needed atlases, which stay empty without an
		// icon_atlas element.
		Assert.Empty(pack.GetAllNeededUIAtlases());

		// An icon_atlas alone, with no item, fails.
		Assert.False(new DressSkinPackInfo().initFromXmlNode(Xml("<skin_pack name='none'><icon_atlas name='a'/></skin_pack>")));
	}

	/// <summary>
	/// top_a has two common property blocks and one block for skin tan. shoe_a has only a skin
	/// block. shoe_b reuses shoe_a's asset. broken has no material. top_a's asset lists an
	/// undefined Tail slot and a binary layer code '101'.
	/// </summary>
	const string ModelXml =
		"<model_pack name='basic_01'>" +
		"<item name='top_a' asset_name='top_a'><material shader='Transparent/Cutout/Diffuse'>" +
		"<property><texture _MainTex='top_d'/><color _Color='1,0.5,0,1'/></property>" +
		"<property><texture _MainTex='top_d2'/></property>" +
		"<property skin='tan'><texture _SkinTex='skin_tan'/><texture _MainTex='top_d'/></property></material></item>" +
		"<item name='shoe_a' asset_name='shoe_a'><material shader='Custom/Dress'><property skin='white'><texture _MainTex='shoe_d'/></property></material></item>" +
		"<item name='shoe_b' asset_name='shoe_a'><material shader='Custom/Dress'><property><texture _MainTex='shoe_d'/></property></material></item>" +
		"<item name='broken' asset_name='broken'/>" +
		"<asset name='top_a' model='top_mesh' in_file='tops'><slot name='Body' layer='101'/><slot name='Arm' layer='1'/><slot name='Tail' layer='1'/></asset>" +
		"<asset name='shoe_a' model='shoe_mesh' in_file='shoes'/>" +
		"<asset name='top_b' model='top_mesh' in_file='tops'/>" +
		"</model_pack>";

	[Fact]
	public void ModelPackReadsItemsMaterialsAndSlots()
	{
		DressModelPackInfo pack = new DressModelPackInfo();
		Assert.True(pack.initFromXmlNode(Xml(ModelXml)));

		// The item without a material is dropped.
		Assert.Equal(3, pack.items.Length);
		// With broken dropped, the third item is shoe_b, whose asset_name is shoe_a.
		Assert.Equal("shoe_a", pack.items[2].assetName);
		DressMaterialInfo material = pack.items[0].materialInfo;
		// The shader written as Transparent/Cutout/Diffuse is expected to be read back as
		// Unlit/Texture.
		Assert.Equal("Unlit/Texture", material.shaderName);
		// Only the first common block fills commonPropertyInfo: top_d2 from the second block is
		// absent.
		Assert.Equal(new[] { "top_d" }, material.commonPropertyInfo.textures);
		Assert.Equal(new[] { "_Color" }, material.commonPropertyInfo.colorePropertys);
		// '1,0.5,0,1' gives r, g, b and a, read under de-DE as well.
		Assert.Equal(new Color(1f, 0.5f, 0f, 1f), material.commonPropertyInfo.coloreValues[0]);
		// Only blocks with a skin attribute add to skinNames.
		Assert.Equal(new[] { "tan" }, material.skinNames);
		// A skin block keeps its texture property names in the order written.
		Assert.Equal(new[] { "_SkinTex", "_MainTex" }, material.skinPropertyInfos[0].texturePropertys);

		// An undefined slot name is skipped; the others set their bit and layer code.
		DressModelAssetInfo asset = pack.assets[0];
		int body = (int)DressSlot.Body, arm = (int)DressSlot.Arm;
		Assert.Equal((1 << body) | (1 << arm), asset.slotMaskCode);
		// Layer '101' is read as base 2: 1·4 + 0·2 + 1 = 5, while '1' stays 1.
		Assert.Equal(5, asset.slotLayerMaskCodes[body]);
		Assert.Equal(1, asset.slotLayerMaskCodes[arm]);
		// shoe_a's asset has no slot, so its mask is 0.
		Assert.Equal(0, pack.assets[1].slotMaskCode);

		// Each texture name appears once, in first-seen order. top_d comes from top_a, skin_tan
		// from its skin block, and shoe_d is shared by both shoes. top_d2 never appears.
		Assert.Equal(new[] { "top_d", "skin_tan", "shoe_d" }, pack.GetAllNeededTextures().ToArray());
		// Shaders are deduplicated the same way; Custom/Dress is used by two items.
		Assert.Equal(new[] { "Unlit/Texture", "Custom/Dress" }, pack.GetAllNeededShaders().ToArray());
		// Models are grouped by in_file, then by model name, and map to the asset name.
		var models = pack.GetAllNeededModelAssets();
		Assert.Equal(2, models.Count);
		Assert.Equal("top_a", models["tops"]["top_mesh"]);
		// tops holds a single entry, top_mesh mapped to top_a, although asset top_b also names
		// top_mesh in tops.
		Assert.Single(models["tops"]);
		Assert.Equal("shoe_a", models["shoes"]["shoe_mesh"]);
	}

	[Fact]
	public void ModelPackErrorPaths()
	{
		// No parsed item, or no asset, rejects the pack.
		Assert.False(new DressModelPackInfo().initFromXmlNode(Xml("<model_pack name='m'><item name='x' asset_name='x'/><asset name='x' model='m' in_file='f'/></model_pack>")));
		Assert.False(new DressModelPackInfo().initFromXmlNode(Xml(
			"<model_pack name='m'><item name='x' asset_name='x'><material shader='S'><property><texture _MainTex='t'/></property></material></item></model_pack>")));
		// A material with no property block is invalid.
		Assert.False(new DressMaterialInfo().initFromXmlNode(Xml("<material shader='S'/>")));

		// A layer code that is not binary, or longer than a byte, throws.
		Assert.Throws<FormatException>(() => new DressModelAssetInfo().initFromXmlNode(Xml("<asset name='a' model='m' in_file='f'><slot name='Foot' layer='12'/></asset>")));
		// '111111111' in base 2 is 511, past a byte's 255. The case above fails earlier, because
		// '2' is not a binary digit.
		Assert.Throws<OverflowException>(() => new DressModelAssetInfo().initFromXmlNode(Xml("<asset name='a' model='m' in_file='f'><slot name='Foot' layer='111111111'/></asset>")));

		// A colour-only block, common or for a skin, needs no texture.
		DressModelPackInfo pack = new DressModelPackInfo();
		Assert.True(pack.initFromXmlNode(Xml(
			"<model_pack name='m'><item name='x' asset_name='x'><material shader='S'><property><color _Color='1,1,1,1'/></property>" +
			"<property skin='tan'><color _Color='1,1,1,1'/></property></material></item><asset name='x' model='m' in_file='f'/></model_pack>")));
		// Neither colour-only block adds a texture, so the needed list is empty.
		Assert.Empty(pack.GetAllNeededTextures());
	}
}
