/*
 * Writes Bytes to the Filename path when its ThreadedJob base calls ThreadFunction, so both must
 * be set first.
 */
using System.IO;

namespace AssemblyCSharp
{
	public class SavePhotoToFile : ThreadedJob
    {
        public byte[] Bytes;
        public string Filename;
        protected override void ThreadFunction()
        {
            File.WriteAllBytes(Filename, Bytes);
        }
    }
}
