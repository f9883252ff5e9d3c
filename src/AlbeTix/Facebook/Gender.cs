/*
 * Facebook gender values; Unknown comes first, so it is the default.
 */
namespace AlbeTix.Facebook
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}
