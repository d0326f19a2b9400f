namespace TaltaRen
{
    /// <summary>
    /// The exports asked for with a run (IGES, Parasolid, STEP, screenshot): each flag pairs with the file
    /// name that is written beside the root part. By default the flags are false and the names null.
    /// </summary>
    public struct AdditParams
    {
        public bool bSaveIGES_mode;
        public bool bSaveParaSolid_mode;
        public bool bSaveSTEP_mode;
        public bool bSaveScreenShoot;

        public string sIGESFilePath;
        public string sParasolidFilePath;
        public string sSTEPFilePath;
        public string sScreenShootFilePath;
    }
}
