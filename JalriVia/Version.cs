/*
 * Constants naming and describing the assembly, gathered in one sealed class.
 */
namespace JalriVia
{
	/// <summary>
	/// The assembly's identity, read by AssemblyInfo.cs.
	/// </summary>
	internal sealed class Version
	{
		public const string AssemblyTitle = "JalriVia";
		public const string AssemblyDescription = "Chart library: draws charts for web pages and Windows Forms";
		public const string AssemblyConfiguration = "";
		public const string AssemblyCompany = "";
		public const string AssemblyProduct = "JalriVia";
		public const string AssemblyCopyright = "";
		public const string AssemblyTrademark = "";
		public const string AssemblyCulture = "";
		public const string AssemblyVersion = "1.0.0.0";

		/// <summary>
		/// With the only constructor private, no instance can be made; the constants are read
		/// through the type.
		/// </summary>
		private Version() {}
	}
}
