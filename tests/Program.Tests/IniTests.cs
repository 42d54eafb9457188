using System.IO;
using Xunit;
using ZalmeVex;

namespace Program.Tests
{
    public class IniTests
    {
        [Fact]
        public void CSTINI_ReadsBackWhatItWrote_ThroughABackslashPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // The path is joined with a backslash, and the file is read back through Path.Combine.
            // CSTINI has to resolve both to the same file.
            var ini = new CSTINI(dir + @"\Profile.ini");

            ini.Write("Langs", "Culture", "zh-CN");
            ini.Write("Other", "Key", "1");
            ini.Write("Langs", "Culture", "en-US");

            Assert.Equal("en-US", ini.Read("langs", "CULTURE"));
            Assert.Equal("", ini.Read("Langs", "Missing"));
            // Rewriting Culture replaces it in place under [Langs] instead of appending. Sections
            // stay in the order they were first written.
            Assert.Equal("[Langs]\r\nCulture=en-US\r\n[Other]\r\nKey=1\r\n", File.ReadAllText(Path.Combine(dir, "Profile.ini")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CSTINI_Read_CutsValuesAt254Characters()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "[S]\r\nK=" + new string('x', 300) + "\r\n");

            Assert.Equal(254, new CSTINI(file).Read("S", "K").Length);
            File.Delete(file);
        }
    }
}
