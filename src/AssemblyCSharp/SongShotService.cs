/*
 * Implements ISongShotService with only an empty constructor and no state.
 */
namespace AssemblyCSharp
{
	public class SongShotService : ISongShotService
    {
        public SongShotService()
        {

        }
    }
}
