namespace nmGridProtocol
{
    /// <summary>
    /// Specifies the type of grid update
    /// </summary>
    public enum iosoGridUpdateMode
    {
        /// <summary>
        /// Update full display
        /// </summary>
        Full,
        /// <summary>
        /// Update Grid Data parts, no need to rebuild entire grid
        /// </summary>
        FullData,
        /// <summary>
        /// Append data to the grid, do not recreate whole grid
        /// </summary>
        AppendData
    }
}
