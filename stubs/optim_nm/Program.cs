// Stand-in for the native optimizers optim_nm.exe / optim_pm.exe (not in the tree), started by
// 037 TalsaTo as `optim_nm.exe /Path="<session>" /Lang=rus /AllowMCO`. It does not optimize: it
// reads the session's task file (task_opt.bin) and answers with a final rez_opt.bin in the layout
// the server itself writes (6 ints of date and time, a non-zero status, a message), which the
// server forwards to its client. Without a task file it exits with code 1 and writes nothing.
using System;
using System.IO;

namespace OptimStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string dir = null;
            foreach (string arg in args)
                if (arg.StartsWith("/Path=", StringComparison.OrdinalIgnoreCase))
                    dir = arg.Substring(6).Trim('"');

            string task = dir == null ? null : Path.Combine(dir, "task_opt.bin");
            if (task == null || !File.Exists(task) || new FileInfo(task).Length == 0)
            {
                Console.Error.WriteLine("No task file: " + (task ?? "/Path not given"));
                return 1;
            }
            long taskLength = File.ReadAllBytes(task).Length;

            byte[] rez;
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                DateTime now = DateTime.Now;
                foreach (int v in new[] { now.Day, now.Month, now.Year, now.Hour, now.Minute, now.Second })
                    bw.Write(v);
                bw.Write(100);
                bw.Write("Optimizer stand-in: task of " + taskLength + " bytes read, no optimizer in this build");
                rez = ms.ToArray();
            }
            // Written beside the session folder and moved in whole: the server reads the file as soon as
            // it appears, and Linux has no write lock for it to wait on.
            string tmp = Path.GetFullPath(dir).TrimEnd('/', '\\') + ".rez_opt.tmp";
            File.WriteAllBytes(tmp, rez);
            File.Move(tmp, Path.Combine(dir, "rez_opt.bin"));
            return 0;
        }
    }
}
