using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("LorraRa")]
[assembly: AssemblyDescription("Melvefen Publish & Share")]
[assembly: AssemblyCompany("Melvefen")]
[assembly: AssemblyProduct("Melvefen Publish & Share")]
[assembly: AssemblyCopyright("Copyright © Melvefen")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
