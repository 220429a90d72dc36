using System.Threading;

namespace AssemblyCSharp
{
	/// <summary>
	/// Runs ThreadFunction on a background thread, so slow work such as writing a photo stays off
	/// the main thread.
	/// </summary>
	public abstract class ThreadedJob
	{
		public void Start()
		{
			new Thread(ThreadFunction).Start();
		}

		protected abstract void ThreadFunction();
	}
}
