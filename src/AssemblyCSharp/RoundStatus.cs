/*
 * Lifecycle of a round: not started, in progress, or completed.
 */
namespace AssemblyCSharp
{
	public enum RoundStatus
	{
		NotStarted,
		InProgress,
		Completed
	}
}
