using System;
using BrareLia.Base;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The jobs that reach Windows services and the maker's helper programs (WMI, the registry, the update server,
    /// the driver tool, the restart).
    /// </summary>
    public class ServicesTests
    {
        [Fact]
        public void Diagnostics_WritesTheEnvironment_WithTheSystemWordLengthFromWmi()
        {
            Assert.Contains("SystemByteLength\t" + (Environment.Is64BitOperatingSystem ? "64" : "32"), new MyEnvironment().ToString());
        }
    }
}
