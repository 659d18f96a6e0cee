/// <summary>
/// Effect kinds, numbered from 0 in order from BuildComplete to BuildingExplosion.
/// </summary>
public enum Effects
{
	BuildComplete,
	GetCoin,
	GetSupport,
	BuildingExplosion
}
