/*
 * Declares an empty class with only a default constructor.
 */
namespace AssemblyCSharp
{
	public class EmptyClass
	{
		public EmptyClass()
		{
		}
	}
}
