# Setup mode of the ZennoBex module: opens the Workbench project and lists its parameters into in.dat
# (line 1: project file, line 2: input names, line 3: Workbench path, then "name = value" a line) and
# out.dat ("name = value" a line), the templates of the model's data files.
from System.IO import File
try:
    Open(FilePath=r"LORNETRO_ANSYS_WB_PFN_MARK")
    params = Parameters.GetAllParameters()
    inputs = [p for p in params if p.Usage == "Input"]
    outputs = [p for p in params if p.Usage == "Output"]
    lines = [r"LORNETRO_ANSYS_WB_PFN_MARK", ";".join([p.Name for p in inputs]), r"LORNETRO_ANSYS_P2A_MARK"]
    File.WriteAllLines(r"LORNETRO_ANSYS_IFN_MARK", lines + ["%s = %s" % (p.Name, p.Value) for p in inputs])
    File.WriteAllLines(r"LORNETRO_ANSYS_OFN_MARK", ["%s = %s" % (p.Name, p.Value) for p in outputs])
except Exception as e:
    File.WriteAllText(r"LORNETRO_ANSYS_LFN_MARK", str(e) + "\n")
    File.WriteAllText(r"LORNETRO_ANSYS_SFN_MARK", "1\n")
