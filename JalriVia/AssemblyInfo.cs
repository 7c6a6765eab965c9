using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;

//
// General Information about an assembly is controlled through the following set of attributes.
// Change these attribute values to modify the information associated with an
// assembly.
//
[assembly: AssemblyTitle( JalriVia.Version.AssemblyTitle )]
[assembly: AssemblyDescription( JalriVia.Version.AssemblyDescription )]
[assembly: AssemblyConfiguration( JalriVia.Version.AssemblyConfiguration )]
[assembly: AssemblyCompany( JalriVia.Version.AssemblyCompany )]
[assembly: AssemblyProduct( JalriVia.Version.AssemblyProduct )]
[assembly: AssemblyCopyright( JalriVia.Version.AssemblyCopyright )]
[assembly: AssemblyTrademark( JalriVia.Version.AssemblyTrademark )]
[assembly: AssemblyCulture( JalriVia.Version.AssemblyCulture )]

//
//The assembly version has following format :
//
//Major.Minor.Build.Revision
//

[assembly: AssemblyVersion( JalriVia.Version.AssemblyVersion )]

[assembly: CLSCompliant( true )]

[module: UnverifiableCode()]
[assembly: SecurityPermission( 
	SecurityAction.RequestMinimum, 
	UnmanagedCode=false, 
	SkipVerification=false, 
	Execution=false,
	ControlThread=false,
	ControlEvidence=false,
	ControlPolicy=false,
	ControlAppDomain=false,
	ControlDomainPolicy=false,
	BindingRedirects=false)]
