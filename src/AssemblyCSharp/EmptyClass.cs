/*
 * Declares an empty class whose only constructor takes no arguments and does nothing.
 */
namespace AssemblyCSharp
{
	public class EmptyClass
	{
		public EmptyClass ()
		{
		}
	}
}
