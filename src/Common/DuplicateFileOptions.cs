namespace CYTETEC.Common
{
    /// <summary>
    /// How to handle duplicate filenames
    /// </summary>
    internal enum DuplicateFileOptions
    {
        /// <summary>
        /// Do nothing
        /// </summary>
        None = 0,
        /// <summary>
        /// Overwrite file
        /// </summary>
        Overwrite = 1,
        /// <summary>
        /// Filename gets a sequential extension
        /// </summary>
        Rename = 2
    }

}
