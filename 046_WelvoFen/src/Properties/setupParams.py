# Setup job of the WelvoFen coordinator: opens the Workbench project and lists its parameters into in.dat
# (line 1: project file, line 2: input names, line 3: Workbench path, then "name = value" a line) and
# out.dat ("name = value" a line) beside the project; statusMaster.dat gets 0, or 1 with the message in the log.
from System.IO import File
status = "0"
try:
    Open(FilePath=r"IOSO_ANSYS_WB_PFN_MARK")
    params = Parameters.GetAllParameters()
    inputs = [p for p in params if p.Usage == "Input"]
    outputs = [p for p in params if p.Usage == "Output"]
    lines = [r"IOSO_ANSYS_WB_PFN_MARK", ";".join([p.Name for p in inputs]), r"IOSO_ANSYS_P2A_MARK"]
    File.WriteAllLines(r"IOSO_ANSYS_IFN_MARK", lines + ["%s = %s" % (p.Name, p.Value) for p in inputs])
    File.WriteAllLines(r"IOSO_ANSYS_OFN_MARK", ["%s = %s" % (p.Name, p.Value) for p in outputs])
except Exception as e:
    status = "1"
    File.WriteAllText(r"IOSO_ANSYS_LFN_MARK", str(e) + "\n")
File.WriteAllText(r"IOSO_ANSYS_SFN_MARK", status + "\n")
