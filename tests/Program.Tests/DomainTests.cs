using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Data.TAU;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Mechanics;
using Selbera.Domain.Thermology;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each spelling has to give the code of its family's table, and one with no entry has to give
    /// -1 instead of throwing.
    /// </summary>
    public class DomainTests
    {
        [Theory]
        [InlineData("kPa", 1133)]
        [InlineData("KPA", 1133)]        // PressureConversion's aliases
        [InlineData("H2O", 1150)]
        [InlineData("mpa", 1132)]        // case is ignored only when nothing matches exactly
        [InlineData("mPa", 1134)]
        [InlineData("psi", 1141)]
        [InlineData("mbar", 1138)]
        [InlineData("mmH2O 4℃", 1150)]
        [InlineData("inH2O@4°C", 1147)]
        [InlineData("inHg", 1156)]
        [InlineData("kgf/cm2", 1145)]
        [InlineData("℃", 1001)]
        [InlineData("°C", 1001)]
        [InlineData("degC", 1001)]
        [InlineData("℉", 1002)]
        [InlineData("K", 1000)]
        [InlineData("%RH", 1375)]
        [InlineData("Ω", 1281)]
        [InlineData("SW", -1)]
        public void Parse_KnowsEachSpellingInUse(string text, int code)
        {
            Assert.Equal(code, Unit.Parse(text).Value);
        }

        [Fact]
        public void Parse_GivesUnknown_ForABadNameOrAnotherFamily()
        {
            // TryParse returns false and still sets the shared unknown instance, so a caller can
            // test by reference.
            Unit unit;
            Assert.False(Unit.TryParse("furlong", out unit));
            Assert.Same(Unit.unknown, unit);
            // A family's Parse looks only in its own table, so a temperature symbol gives unknown,
            // not a temperature unit.
            Assert.Same(Unit.unknown, PressureUnit.Parse("℃"));
        }

        [Fact]
        public void Pressure_RoundTrip_UsesTheProgramsFactors()
        {
            Pressure psi = new Pressure(100, PressureUnit.kPa).ToUnit(PressureUnit.Parse("psi"));
            Assert.Equal(14.50377, psi.Value, 9);   // PressureConversion: 1 kPa = 0.1450377 psi
            Assert.Equal(100, psi.ToUnit(PressureUnit.kPa).Value, 9);
            // Equality converts before comparing, so 1 bar equals 100 kPa.
            Assert.True(new Pressure(1, Unit.Parse("bar")) == new Pressure(100, PressureUnit.kPa));
        }

        [Fact]
        public void Temperature_RoundTrip_CelsiusFahrenheitKelvin()
        {
            Temperature f = Temperature.ConvertTo(new Temperature(100, TemperatureUnit.C), TemperatureUnit.F);
            Assert.Equal(212, f.Value, 9);
            Temperature k = Temperature.ConvertTo(f, TemperatureUnit.K);
            Assert.Equal(373.15, k.Value, 9);
            Assert.Equal(100, Temperature.ConvertTo(k, TemperatureUnit.Parse("°C")).Value, 9);
        }

        /// <summary>
        /// For -2.5 at 0 digits Round45 gives -3, and the other two give -2, the even neighbour.
        /// </summary>
        [Theory]
        [InlineData(2.345, 2, 2.35, 2.34)]
        [InlineData(-2.5, 0, -3, -2)]
        public void Round45_RoundsHalvesAwayFromZero_TheOthersToEven(double value, int digits, double round45, double toEven)
        {
            Assert.Equal(round45, value.Round45(digits));
            Assert.Equal(toEven, DataConverter.RoundDouble(value, digits));
            Assert.Equal((decimal)toEven, DataConverter.Round754((decimal)value, digits));
        }

        [Fact]
        public void TauCsv_RoundsReadingsToFiveDecimals()
        {
            ReadingData reading = new ReadingData();
            reading.UpdateData(1.234565, 2);
            var model = new PBDataSaveModel_TF { TestCount = 1, RecordCount = 1 };
            model.Data[0] = new Dictionary<int, ReadingData> { { 0, reading } };
            // Readings are tab separated and the line ends in a newline; at five decimals 1.234565
            // becomes 1.23457.
            Assert.Contains("a\t0\t1.23457\t2\n", model.GetCsvFromPB());
        }

        [Fact]
        public void Parsing_IgnoresACommaDecimalCulture()
        {
            // The thread's culture is restored in finally, so later tests on this thread keep
            // theirs.
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma for decimals, so parsing or printing with the current culture
            // would misread "1.5".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Pressure p;
                Assert.True(Pressure.TryParse("101.325 kPa", out p));
                Assert.Equal("101.325 kPa", p.ToString());
                Assert.Equal(1.5, DataConverter.ICStringToDouble("1.5"));
                Assert.Equal("1.5", 1.5.DoubleToICString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void Version_ComparesTheNumbers_AndHasNoPrefixWhenUnreadable()
        {
            // The prefix is split off and the four numbers are kept apart from it.
            iVersion version = iAnalyzer.SELVENOVersionToiVersion("PGC-HOST V0.0.4.9");
            Assert.Equal("PGC-HOST", version.Prefix);
            Assert.True(version <= new iVersion("PGC-HOST", 0, 0, 4, 10));
            // An unreadable string gives an empty prefix rather than null.
            Assert.Equal("", iAnalyzer.SELVENOVersionToiVersion("ERROR").Prefix);
        }
    }
}
