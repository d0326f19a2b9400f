/*
 * Starts the calculation core with the model text held in Amdl, this assembly's location and fixed
 * input, output and log file names.
 */
using System.Reflection;

using CalraTo;
using SelteRexModelConsole;

namespace SelteRexModelConsole
{
    class Core
    {
	    // The actual AMDL
        public static string Amdl = "";

        // Start the model;
        public bool Start(string[] args)
        {
            return new CalraTo.CalcCore().Start(Amdl, args, Assembly.GetExecutingAssembly().Location, "One-dimentional-Lamda01_in.dat", "One-dimentional-Lamda01_out.dat", "One-dimentional-Lamda01_log.dat");
        }
    }
}
