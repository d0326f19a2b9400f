// Stand-in for the host's part of T-FLEX CAD towards a plug-in: loads the plug-in assembly, creates its
// factory and plug-in, hands it each REST request given and prints the answers ("<status> <data>").
//   TFlexHost <plug-in dll> <request id> <json data> [<request id> <json data> ...]
using System;
using System.Linq;
using System.Reflection;
using TFlex;
using TFlex.Rest;

namespace StandIn
{
    static class TFlexHost
    {
        static int Main(string[] args)
        {
            Assembly asm = Assembly.LoadFrom(args[0]);
            Type type = asm.GetTypes().First(t => typeof(PluginFactory).IsAssignableFrom(t) && !t.IsAbstract);
            var factory = (PluginFactory)Activator.CreateInstance(type);
            Console.WriteLine("factory " + factory.ID + " " + factory.Name);
            Plugin plugin = factory.CreateInstance();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                Response r = plugin.CallRestCallback(new Request(args[i], args[i + 1]));
                Console.WriteLine(args[i] + ": " + r.Status + " " + r.Data);
            }
            return 0;
        }
    }
}
