using System.Collections;
using System.IO;
using System.Linq;
using Xunit;
using ZalraVio;

namespace ZalraVioTests
{
    public class ZalraVioTests
    {
        static ProgramFile File_(string name, string version, string path = null, bool compressed = false)
        {
            return new ProgramFile { _sFileName = name, _sVersion = version, _sPathName = path, _bUsed = true, _bCompressed = compressed };
        }

        static ProgramManifest Manifest(string version, params ProgramFile[] files)
        {
            return new ProgramManifest { _sCompanyName = "Co", _sProductName = "Prod", _sVersion = version, _sUpdateShortData = "upd_" + version,
                _sUpdateDescription = "desc " + version, _alProgramFiles = new ArrayList(files) };
        }

        [Fact]
        public void UpdatePackIsWrittenAndItsManifestAndFilesAreReadBack()
        {
            string dir = Tests.Run.TempDir();
            string plain = Path.Combine(dir, "a.dll"), packed = Path.Combine(dir, "b.chm");
            File.WriteAllText(plain, "plain content");
            File.WriteAllText(packed, "packed content");
            var pm = Manifest("2.1.5", File_("a.dll", "2.1.5.0", plain), File_("b.chm", "2.1.3.0", packed, true));

            UpdatePack.GenerateUpdatePack(pm, dir);

            var location = new LocalFile(Path.Combine(dir, "upd_2.1.5"));
            var read = UpdatePack.GetUpdateFilesList("packDesc.data", location);
            Assert.Equal(new[] { "2.1.5", "Co", "Prod", "desc 2.1.5" }, new[] { read._sVersion, read._sCompanyName, read._sProductName, read._sUpdateDescription });
            Assert.Equal(new[] { "a.dll:2.1.5.0:False", "b.chm:2.1.3.0:True" },
                read._alProgramFiles.Cast<ProgramFile>().Select(f => f._sFileName + ":" + f._sVersion + ":" + f._bCompressed));

            string tmp = Directory.CreateDirectory(Path.Combine(dir, "tmp")).FullName;
            foreach (ProgramFile f in read._alProgramFiles) UpdatePack.LoadFileToProgramTmpDirectory(f, tmp, location);
            Assert.Equal("plain content", File.ReadAllText(Path.Combine(tmp, "a.dll")));
            Assert.Equal("packed content", File.ReadAllText(Path.Combine(tmp, "b.chm")));
            Assert.NotEqual("packed content", File.ReadAllText(Path.Combine(dir, "upd_2.1.5", "b.chm")));
        }

        [Fact]
        public void UpdatePackIsGeneratedAgainOverAnEarlierOne()
        {
            string dir = Tests.Run.TempDir();
            string plain = Path.Combine(dir, "a.dll");
            File.WriteAllText(plain, "old content");
            var pm = Manifest("2.1.6", File_("a.dll", "2.1.6.0", plain));
            UpdatePack.GenerateUpdatePack(pm, dir);

            File.WriteAllText(plain, "new content");
            UpdatePack.GenerateUpdatePack(pm, dir);
            Assert.Equal("new content", File.ReadAllText(Path.Combine(dir, "upd_2.1.6", "a.dll")));
        }

        [Fact]
        public void VersionsCompareByMajorMinorBuild()
        {
            Assert.Equal(-1, LornetroVersionHelper.CmprVersion("1.2.3", "1.2.10"));
            Assert.Equal(1, LornetroVersionHelper.CmprVersion("2.0.0", "1.9.9"));
            Assert.Equal(-1, LornetroVersionHelper.CmprVersion("1.9.9", "1.10.0"));
            Assert.Equal(0, LornetroVersionHelper.CmprVersion("1.2.3.4", "1.2.3.9"));
        }

        [Fact]
        public void UpdateSetHoldsNewerAndNewFilesAndUnionReplacesThem()
        {
            var current = Manifest("1.2.0", File_("a.dll", "1.2.0"), File_("b.dll", "1.2.0"), File_("c.dll", "1.2.0"));
            var update = Manifest("1.3.0", File_("a.dll", "1.3.0"), File_("b.dll", "1.2.0"), File_("d.dll", "1.3.0"));

            var set = current.MathWith(update);
            Assert.Equal(new[] { "a.dll", "d.dll" }, set._alProgramFiles.Cast<ProgramFile>().Select(f => f._sFileName));
            var union = current.MathUnion(set);
            Assert.Equal(new[] { "b.dll:1.2.0", "c.dll:1.2.0", "a.dll:1.3.0", "d.dll:1.3.0" },
                union._alProgramFiles.Cast<ProgramFile>().Select(f => f._sFileName + ":" + f._sVersion));

            // An older pack, or one of another product, gives no update set.
            Assert.Null(update.MathWith(current));
            var other = Manifest("1.3.0", File_("a.dll", "1.3.0"));
            other._sProductName = "Other";
            Assert.Null(current.MathWith(other));
        }
    }
}
