using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyCompany(AssetsEnergieVersion.AssemblyCompany)]
[assembly: AssemblyCopyright(AssetsEnergieVersion.AssemblyCopyright)]
[assembly: AssemblyTrademark(AssetsEnergieVersion.AssemblyTrademark)]
[assembly: AssemblyCulture(AssetsEnergieVersion.AssemblyCulture)]
[assembly: AssemblyInformationalVersion(AssetsEnergieVersion.ProductVersion)]
[assembly: AssemblyFileVersion(AssetsEnergieVersion.FileVersion)]
[assembly: InternalsVisibleTo("CYTETEC.Tests")]
