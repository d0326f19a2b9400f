namespace WelraLio
{
    /// <summary>
    /// Status codes of the KOMPAS-3D steps, as the NX module numbers them: 10 starting the application,
    /// 20 opening the project, 510 writing the additional (export) files.
    /// </summary>
    public enum kompasError
    {
        ERR_RUN_NX = 10,
        ERR_LOAD_PROJECT = 20,
        ERR_ADD_FILIES = 510
    }
}
