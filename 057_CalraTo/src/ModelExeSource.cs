public partial class ModelExeSource {
    public static readonly string AssemblyLogFileNamePlaceHolder = "<#AssemblyLogFileName#>";

    /// <summary>
    /// All these markers share the &lt;#Name#&gt; form, so each one stays a distinct literal token
    /// inside template text.
    /// </summary>
    public static readonly string InFileNamePlaceHolder = "<#InFileName#>";
    public static readonly string OutFileNamePlaceHolder = "<#OutFileName#>";
    public static readonly string LogFileNamePlaceHolder = "<#LogFileName#>";
    public static readonly string AmdlPlaceHolder = "<#AMDL#>";
    public static readonly string ResourceFilePlaceHolder = "<#ResourceFile#>";

    /// <summary>
    /// The getter calls BuildTemplate on every read, so each access builds the template again
    /// instead of returning a cached string.
    /// </summary>
    public static string Template {
        get { return BuildTemplate(); }
    }
}
