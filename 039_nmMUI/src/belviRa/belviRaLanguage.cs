namespace belviRa
{
    /// <summary>
    /// Explicit int values keep persisted or cast identifiers stable across reordering.
    /// </summary>
    public enum belviRaLanguage : int
    {
        Russian = 2,

        English = 1,

    }
}
