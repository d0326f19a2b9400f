/*
 * Copies file args[0] over args[1], or deletes args[1] when args[0] is blank or only quotes; exit
 * code 0 on success, -1 on any exception.
 */
using System;
using System.IO;


namespace ZalteVio
{
    class Program
    {
        static void Main(string[] args)
        { 
            try
            {
                // Too few arguments throw here, so the catch sets exit code -1.
                if (args[0].Replace("\"", "").Trim().Length == 0 ) File.Delete(args[1]);
                else
                    File.Copy(args[0], args[1], true);
                Console.WriteLine("Выполнено.");
                Environment.ExitCode = 0;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                Environment.ExitCode = -1;
                
            }
        }
    }
}
