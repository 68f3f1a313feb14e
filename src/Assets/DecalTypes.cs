/// <summary>
/// Enumerates fourteen decal kinds, mostly coloured variants of each substance.
/// </summary>
public enum DecalTypes
{
	PoopRed,
	PoopYellow,
	PoopBrown,	
	PukeGreen,
	PukeRed,
	PukeYellow,		
	SnotBlue, 
	SnotGreen,
	SnotWhite,	
	Tomato,	
	Egg,	
	Banana,
	BirdPoo,	
	Garbage,
}
