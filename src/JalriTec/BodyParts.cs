/*
 * A body-part enum whose only member is None.
 */
namespace JalriTec
{
	public enum BodyParts
	{
		None
	}
}
