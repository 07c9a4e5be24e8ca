/*
 * Holds compile-time string constants for assembly metadata, and builds two version strings from
 * shared base, revision and build parts.
 */
using System.Reflection;

internal static class AssetsEnergieVersion
{
    public const string AssemblyCompany = "Calvavio Gardavik B.V.";
    public const string AssemblyCopyright = "Calvavio Gardavik © B.V.";
    public const string AssemblyTrademark = "";
    public const string AssemblyCulture = "";

    private const string VersionBase = "12.0";
    private const string VersionRevision = "26148";
    private const string VersionBuild = "4";
    private const string VersionBugfix = "0";

    public const string ProductVersion = VersionBase + ".0." + VersionBuild;
    /// <summary>
    /// Evaluates to "12.0.26148.4".
    /// </summary>
    public const string FileVersion = VersionBase + "." + VersionRevision + "." + VersionBuild;
}
