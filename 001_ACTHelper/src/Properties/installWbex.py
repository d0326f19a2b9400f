# Installs the IOSO ACT extension (ACT identifier or path to the extension) into ANSYS Workbench.
Extensions.InstallExtension(r"IOSO_ANSYS_WBEX_MARK")
