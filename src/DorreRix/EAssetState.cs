/*
 * Init has value 0, so an unset EAssetState field reads as Init.
 */
namespace DorreRix
{
	public enum EAssetState
	{
		Init,
		Mode,
	}
}
