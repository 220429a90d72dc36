namespace AssemblyCSharp
{
	/// <summary>
	/// Marks a model that the repository stores as one JSON file.
	/// </summary>
	public interface IRepo
	{
	}
}
