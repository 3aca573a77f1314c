/// <summary>
/// Where the catalogue bundles lie under the asset root, and the suffix of the small-screen assets.
/// </summary>
public static class DressAssetHelper
{
	public const string DressBundleInfoDirectory = "catalogue/";
	public const string DressBundleInfoName = "global_info";
	public const string DressBundleInfoExtension = ".bundle";

	public const string DressBundleStylePackDirectory = "catalogue/style/";
	public const string DressBundleStyleExtension = ".bundle";

	public const string DressBundleModelPackDirectory = "catalogue/model/";
	public const string DressBundleModelExtension = ".bundle";

	public const string DressBundleSkinPackDirectory = "catalogue/skin/";
	public const string DressBundleSkinExtension = ".bundle";

	public const string DressBundleBackgroundDirectory = "catalogue/background/";
	public const string DressBundleBackgroundExtension = ".bundle";

	public const string DressAssetSuffix_1x = "_1x";
}
