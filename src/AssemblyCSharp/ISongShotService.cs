/*
 * Declares ISongShotService, an interface with no members to implement.
 */
namespace AssemblyCSharp
{
	public interface ISongShotService
	{
	}
}
