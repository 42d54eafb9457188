using CYLAVIO.UserInterface;
using Xunit;

namespace Program.Tests
{
    public class CDKeyTests
    {
        [Theory]
        [InlineData("", ErrorCode.Invalid1001)]
        [InlineData("BCDFG-HJKMP-QRTVW-XY234", ErrorCode.Invalid1002)]        // 20 characters
        [InlineData("ABCDF-GHJKM-PQRTV-WXY23-46789", ErrorCode.Invalid1003)]  // 'A' is no key character
        [InlineData("99999-99999-99999-99999-99999", ErrorCode.Invalid1003)]  // more product-id bits than 32
        [InlineData("BCDFG-HJKMP-QRTVW-XY234-6789B", ErrorCode.Invalid1004)]  // CRC 701 check fails
        [InlineData("BBBBB-BBBBB-BBBBB-BBBBB-BBBBB", ErrorCode.Invalid1006)]  // all zero: SHA-1 part differs
        public void VerifyCDKeyForTools_RejectsMalformedKeys(string key, ErrorCode expected)
        {
            Assert.Equal(expected, CDKeyVerifierV1.VerifyCDKeyForTools(key));
        }
    }
}
