namespace nmGrid
{
    public partial class nmGridCtl
    {
        /// <summary>
        /// The user operation flags under the names that nmProjSettings gives them, as bits of
        /// FlagsOfUserOperationsEnabled (nmShared.nmFlagsOfUserOperationsEnabled). The grid has no
        /// switch for multiple selection or the navigation system: those are 0.
        /// </summary>
        public enum eUserOperationFlags
        {
            duoReorderRows = nmShared.nmFlagsOfUserOperationsEnabled.Move,
            duoMultiSelection = 0,
            duoSetValues = nmShared.nmFlagsOfUserOperationsEnabled.Edit,
            duoAppendingRows = nmShared.nmFlagsOfUserOperationsEnabled.Insert,
            duoAltNavSystem = 0,
            duoRowAdd = nmShared.nmFlagsOfUserOperationsEnabled.Insert,
            duoColUpDown = nmShared.nmFlagsOfUserOperationsEnabled.Move,
            duoShowProps = nmShared.nmFlagsOfUserOperationsEnabled.Columns
        }
    }
}
