using System;
using System.IO;
using System.Text;

// The source compiled into each model .exe (SelteRexModel.SaveExe): the console host of
// SelteRexModelConsole/Program.cs, embedded in this assembly, with its model-specific names turned
// into the placeholders, plus a Core that starts CalraTo.CalcCore. The .exe is compiled against the
// framework assemblies only, so Core reaches CalraTo late-bound; the host's resolve handler finds it.
public partial class ModelExeSource {
    public static bool IsTrialBuild;

    const string HostResourceName = "SelteRexModelConsole.Program.cs";

    const string CoreSource = @"
namespace SelteRexModelConsole
{
    class Core
    {
        // The actual AMDL
        public static string Amdl = ""<#AMDL#>"";

        // Start the model;
        public bool Start(string[] args)
        {
<#TRIAL#>
            dynamic core = System.Activator.CreateInstance(System.Reflection.Assembly.Load(""CalraTo"").GetType(""CalraTo.CalcCore""));
            return core.Start(Amdl, args, System.Reflection.Assembly.GetExecutingAssembly().Location, ""<#InFileName#>"", ""<#OutFileName#>"", ""<#LogFileName#>"");
        }
    }
}
";

    // A trial build stops starting once the trial limit (CalraTo.CalcCore.DT at build time) has passed.
    const string TrialSource = @"
            if (System.DateTime.UtcNow > new System.DateTime(<#DT#>L, System.DateTimeKind.Utc))
            {
                System.Console.WriteLine(""The trial period of this model has expired."");
                return false;
            }";

    static string BuildTemplate() {
        string host;
        using (var stream = typeof(ModelExeSource).Assembly.GetManifestResourceStream(HostResourceName))
        using (var reader = new StreamReader(stream, Encoding.UTF8))
            host = reader.ReadToEnd();
        host = host.Replace("\"Resource_447BF64C1164479794770362F6569A8A.amdl\"", "\"" + ResourceFilePlaceHolder + "\"")
                   .Replace("\"One-dimentional-Lamda01_program.log\"", "\"" + AssemblyLogFileNamePlaceHolder + "\"");
        var trial = IsTrialBuild ? TrialSource.Replace("<#DT#>", CalraTo.CalcCore.DT.ToUniversalTime().Ticks.ToString()) : "";
        return host + CoreSource.Replace("<#TRIAL#>", trial)
                                .Replace("<#AMDL#>", AmdlPlaceHolder)
                                .Replace("<#InFileName#>", InFileNamePlaceHolder)
                                .Replace("<#OutFileName#>", OutFileNamePlaceHolder)
                                .Replace("<#LogFileName#>", LogFileNamePlaceHolder);
    }
}
