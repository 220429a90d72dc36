/*
 * Int-backed navigation choice, from Nowhere (0) through OptionFour (4).
 */
namespace AssemblyCSharp
{
	public enum NavigateOptions : int
	{
		Nowhere,
		OptionOne,
		OptionTwo,
		OptionThree,
		OptionFour
	}
}
