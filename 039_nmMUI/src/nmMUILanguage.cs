/*
 * Enumerates two languages, each stored as a fixed integer.
 */
namespace nmMUI
{
    public enum nmMUILanguage : int
    {
        /// <summary>
        /// Explicit values stay fixed even if members are reordered.
        /// </summary>
        Russian = 2,

        English = 1,

    }
}
