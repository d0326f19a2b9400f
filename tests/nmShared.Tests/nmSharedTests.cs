using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using nmShared;
using Xunit;

namespace nmSharedTests
{
    [Serializable]
    public class SavedState : ISerializable
    {
        public string Name;
        public double[] Values;
        [NonSerialized] public int Cache;

        public SavedState() { }

        protected SavedState(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Deserialize(this, info, context, null);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }
    }

    public class nmSharedTests
    {
        [Fact]
        public void PathCopiesFileAndLogsFailedCopyToSharedLog()
        {
            string dir = Tests.Run.TempDir();
            string src = Path.Combine(dir, "a.txt"), dst = Path.Combine(dir, "b.txt");
            File.WriteAllText(src, "data");
            nmPath.FileCopy(src, dst);
            Assert.Equal("data", File.ReadAllText(dst));

            string missing = Path.Combine(dir, "missing.txt");
            Assert.Throws<FileNotFoundException>(() => nmPath.FileCopy(missing, dst, true));
            string sharedLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nmSharedConst.nmLogFileName.Shared);
            Assert.Contains("FileCopy(overwrite): src = \"" + missing + "\"", File.ReadAllText(sharedLog));
        }

        [Fact]
        public void ArrayParserFindsDelimiterAndDecimalSeparator()
        {
            string text = "1;2,5\r\n3;4,5\r\nend\r\n";
            var rows = nmArrayInfoParser.ParseArray(text, 0, out char delimiter, out char decimalSeparator);
            Assert.Equal(';', delimiter);
            Assert.Equal(',', decimalSeparator);
            Assert.Equal(new[] { new object[] { 1.0, 2.5 }, new object[] { 3.0, 4.5 } }, rows);
        }

        [Fact]
        public void SortOfADoubleColumnOrdersAnIntCellToo()
        {
            object[,] arr = { { 2.5 }, { 1 }, { 0.5 } };
            nmArrayHelper.Sort(arr, 1, 0);
            Assert.Equal(new object[,] { { 0.5 }, { 1 }, { 2.5 } }, arr);
        }

        [Fact]
        public void SerializeHelperRoundTripsFieldsButNotNonSerialized()
        {
            var state = new SavedState { Name = "task", Values = new[] { 1.5, -2 }, Cache = 7 };
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, state);
            stream.Position = 0;
            var copy = (SavedState)formatter.Deserialize(stream);
            Assert.Equal("task", copy.Name);
            Assert.Equal(new[] { 1.5, -2 }, copy.Values);
            Assert.Equal(0, copy.Cache);
        }

        [Fact]
        public void ConnectionListIsSavedAndLoadedWithPasswords()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Tests.Run.TempDir());
            var tcp = new lornetroTCPConnectionInfo { IP = "127.0.0.1", Port = 3425, UserName = "user", UserPassword = "secret", UseAgentLocator = false };
            var ssh = new lornetroSSHCommandConnectionInfo { IP = "127.0.0.1", Port = 3500, Name = "Cluster", UserName = "root", UserPassword = "pw", SshPort = 2222, SshPrivateKeyPath = "" };
            lornetroConnectionInfoHelper.SaveList(new List<IConnectionInfo> { tcp, ssh });

            var loaded = lornetroConnectionInfoHelper.LoadList();
            Assert.Equal(new[] { "127.0.0.1:3425", "127.0.0.1:3500" }, loaded.Keys.ToArray());
            var tcp2 = (lornetroTCPConnectionInfo)loaded["127.0.0.1:3425"];
            Assert.Equal(("user", "secret", false, "127.0.0.1:3425"), (tcp2.UserName, tcp2.UserPassword, tcp2.UseAgentLocator, tcp2.Name));
            var ssh2 = (lornetroSSHCommandConnectionInfo)loaded["127.0.0.1:3500"];
            Assert.Equal(("Cluster", "root", "pw", 2222), (ssh2.Name, ssh2.UserName, ssh2.UserPassword, ssh2.SshPort));
        }

        [Fact]
        public void PipelineWithUnsetNameAndKeyPathIsWritten()
        {
            var pip = new sshScriptPippeline(new lornetroSSHCommandConnectionInfo { IP = "127.0.0.1", Port = 3500, SshPort = 22 });
            var root = pip.WriteToXElement(1);
            Assert.Equal(("", ""), (root.Attribute("name").Value, root.Element("Connection").Attribute("SshPrivateKeyPath").Value));
        }

        [Fact]
        public void PipelineFileThatCannotBeReadIsReportedToTheCaller()
        {
            string dir = Tests.Run.TempDir();
            string bad = Path.Combine(dir, "bad.sshs");
            File.WriteAllText(bad, "<Root name=\"job\"><Steps>");
            var pip = new sshScriptPippeline(new lornetroSSHCommandConnectionInfo { IP = "127.0.0.1", Port = 3500, SshPort = 22 });
            Assert.False(pip.ReadFromFile(Path.Combine(dir, "missing.sshs")));
            Assert.False(pip.ReadFromFile(bad));
        }

        [Fact]
        public void AbortImmediatelyEndsRunWhileReinitIsPending()
        {
            var pm = new ProgramManager();
            pm.Init();
            pm.AbortAfter(ProgrammStatus.psAfterRunModel, ReturnVal.rvReturnFromFunc, true);
            pm.AbortImmediately();
            Assert.Equal(ReturnVal.rvEndCalc, pm.BeforeRunModel());
        }
    }
}
