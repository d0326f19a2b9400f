namespace nmTextView.DescrFileHandler
{
    /// <summary>
    /// The namespace that 028 (nmProjSettingsAuto.OutArrayProperties.cs) imports; no type of it is used in the tree.
    /// </summary>
    internal static class DescrFileHandlerNamespace
    {
    }
}
