/*
 * Shared constants: performance bounds for normal and development runs, a photo interval in
 * seconds, and the movie file's base name and extension.
 */
namespace AssemblyCSharp
{
	public static class Consts
	{
		public const float MinimumPerformace = 30f;
		public const float MinimumPerformaceInDevelop = 2f;
		public const float MaximumPerformace = 60f;
		public const float MaximumPerformaceInDevelop = 60f;

		public const float TakePhotoEveryXSeconds = 9f;
		public const string MovieFileName = "SpinToSing";
		public const string MovieExtension = ".mp4";
	}
}
