using System.IO;
using SystemEx.ICEZipLib;
using Xunit;

namespace Program.Tests
{
    public partial class ExportTests
    {
        [Fact]
        public void ZipHelper_ExtractsWithThePasswordItWasPackedWith_AndRefusesAnother()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "Logs", "2024"));
            byte[] bytes = { 0, 1, 2, 250, 255 };
            File.WriteAllBytes(Path.Combine(dir, "Logs", "2024", "log.txt"), bytes);
            string zip = Path.Combine(dir, "LogII_ErrorLog.zip");

            new ZipHelper().Compress(zip, "123", Path.Combine(dir, "Logs"));

            Assert.False(new ZipHelper().Extract(zip, "321", Path.Combine(dir, "wrong")));
            Assert.True(new ZipHelper().Extract(zip, "123", Path.Combine(dir, "out")));
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(dir, "out", "2024", "log.txt")));
            Directory.Delete(dir, true);
        }
    }
}
