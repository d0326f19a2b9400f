using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using nmCore;
using Xunit;

namespace nmCoreTests
{
    public class DispatcherTests
    {
        static DispatcherTests()
        {
            // The language module is found in bin/MUI/English, as the programs find it.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string path = Path.Combine(Tests.Run.BinDir, "MUI", "English", new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
        }

        // The thread cores' events reach the main core through the dispatcher: each message once, in the
        // order queued, on the dispatcher's own thread; after a stop nothing more is taken.
        [Fact]
        public void DeliversCoreMessagesInOrderOnItsThreadAndDropsThemAfterStop()
        {
            var d = new iosoDispatcher();
            var got = new List<string>();
            var threads = new HashSet<int>();
            var done = new ManualResetEvent(false);
            d.OnMessage += (s, m) =>
            {
                lock (got) { got.Add(m.Name + "=" + m.Parameters["point"]); threads.Add(Thread.CurrentThread.ManagedThreadId); }
                if (got.Count == 3) done.Set();
            };
            d.Start();
            for (int i = 1; i <= 3; i++)
                d.Enqueue(new iosoDispatcher.iosoMessage("ThreadCoreArr_OnParamProtocolUpdate", new Dictionary<string, object> { { "point", i } }));
            Assert.True(done.WaitOne(5000));
            d.Stop(5000);
            d.Enqueue(new iosoDispatcher.iosoMessage("late", new Dictionary<string, object> { { "point", 4 } }));
            Thread.Sleep(100);

            Assert.Equal(new[] { "ThreadCoreArr_OnParamProtocolUpdate=1", "ThreadCoreArr_OnParamProtocolUpdate=2", "ThreadCoreArr_OnParamProtocolUpdate=3" }, got);
            Assert.Single(threads);
            Assert.DoesNotContain(Thread.CurrentThread.ManagedThreadId, threads);
        }

        // A second Start while the first thread still runs replaces it; the new thread goes on delivering.
        [Fact]
        public void RestartWhileRunningKeepsDelivering()
        {
            var d = new iosoDispatcher();
            var done = new ManualResetEvent(false);
            d.OnMessage += (s, m) => done.Set();
            d.Start();
            d.Start();
            d.Enqueue(new iosoDispatcher.iosoMessage("after restart", new Dictionary<string, object>()));
            Assert.True(done.WaitOne(5000));
            d.Stop(5000);
        }
    }
}
