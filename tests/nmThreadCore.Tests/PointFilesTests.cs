using System.IO;
using nmThreadCore;
using Xunit;

namespace nmThreadCoreTests
{
    public class PointFilesTests
    {
        // An input file of a model is generated into the point's temporary folder under the model's
        // folder name, so the file of each model of a point has its own place; without a folder or a
        // file there is no place.
        [Fact]
        public void PointTmpFileKeepsModelFolderAndFileName()
        {
            string dir = Path.Combine("tmp", "p1_1", "Files");
            Assert.Equal(Path.Combine(dir, "modelA", "in.dat"),
                nmThreadCoreCls.GetPointTmpFileName(dir, Path.Combine("work", "modelA", "in.dat")));
            Assert.NotEqual(nmThreadCoreCls.GetPointTmpFileName(dir, Path.Combine("work", "modelA", "in.dat")),
                nmThreadCoreCls.GetPointTmpFileName(dir, Path.Combine("work", "modelB", "in.dat")));
            Assert.Null(nmThreadCoreCls.GetPointTmpFileName(null, Path.Combine("work", "modelA", "in.dat")));
            Assert.Null(nmThreadCoreCls.GetPointTmpFileName(dir, ""));
        }
    }
}
