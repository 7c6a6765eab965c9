/*
 * Declares an empty public class with only a parameterless constructor.
 */
using System.ComponentModel;


namespace JalriVia.Designer
{
	public class ShadowObjectConverter
	{
		public ShadowObjectConverter()
		{
		}
	}
}
