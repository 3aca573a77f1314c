/// <summary>
/// The body slots a model asset takes. A value is a bit index in DressModelAssetInfo's slot mask.
/// </summary>
public enum DressSlot
{
	Head,
	Hair,
	Face,
	Neck,
	Body,
	Arm,
	Hand,
	Waist,
	Leg,
	Foot
}
