# Calculation job of the WelvoFen coordinator: for each node folder of dirlist.dat, sets the inputs of the
# node's in.dat ("name = value" lines after the third) in the Workbench project, updates it and writes the
# node's out.dat ("name = value" a line for each output) and status.dat (0, or 1 with the message in
# logIntModule.dat); statusMaster.dat gets 0 once every node is done.
from System.IO import File
Open(FilePath=r"IOSO_ANSYS_WB_PFN_MARK")
names = File.ReadAllLines(r"IOSO_ANSYS_IFN_MARK")[1].split(";")
for node in File.ReadAllLines(r"IOSO_ANSYS_DLFN_MARK"):
    if node == "":
        continue
    status = "0"
    message = "empty"
    try:
        for line in list(File.ReadAllLines(node + "in.dat"))[3:]:
            if "=" in line:
                name, value = line.split("=", 1)
                if name.strip() in names:
                    Parameters.GetParameter(Name=name.strip()).Expression = value.strip()
        Update()
        outputs = [p for p in Parameters.GetAllParameters() if p.Usage == "Output"]
        File.WriteAllLines(node + "out.dat", ["%s = %s" % (p.Name, p.Value) for p in outputs])
    except Exception as e:
        status = "1"
        message = str(e)
    File.WriteAllText(node + "logIntModule.dat", message + "\n")
    File.WriteAllText(node + "status.dat", status + "\n")
File.WriteAllText(r"IOSO_ANSYS_SFN_MARK", "0\n")
