# Removes the IOSO ACT extension (ACT identifier or path to the extension) from ANSYS Workbench.
Extensions.UninstallExtension(r"IOSO_ANSYS_WBEX_MARK")
