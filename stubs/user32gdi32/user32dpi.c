/* Stand-in for the user32.dll entry point that SIGMAlicServer.exe calls at its start under Mono
   (mapped by <dllmap dll="user32.dll" target="libuser32gdi32shim.so"/> in SIGMAlicServer.exe.config):
   SetProcessDPIAware, which has nothing to set on X11 and reports success. */
int SetProcessDPIAware(void) { return 1; }
