# Calculation mode of the ZennoBex module: sets the inputs of in.dat ("name = value" lines after the
# third) in the Workbench project, updates it and writes every output to out.dat ("name = value" a line).
from System.IO import File
try:
    Open(FilePath=r"LORNETRO_ANSYS_WB_PFN_MARK")
    for line in list(File.ReadAllLines(r"LORNETRO_ANSYS_IFN_MARK"))[3:]:
        if "=" in line:
            name, value = line.split("=", 1)
            Parameters.GetParameter(Name=name.strip()).Expression = value.strip()
    Update()
    outputs = [p for p in Parameters.GetAllParameters() if p.Usage == "Output"]
    File.WriteAllLines(r"LORNETRO_ANSYS_OFN_MARK", ["%s = %s" % (p.Name, p.Value) for p in outputs])
except Exception as e:
    File.WriteAllText(r"LORNETRO_ANSYS_LFN_MARK", str(e) + "\n")
    File.WriteAllText(r"LORNETRO_ANSYS_SFN_MARK", "1\n")
