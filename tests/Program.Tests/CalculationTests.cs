/*
 * Checks that CallCalculator picks its function by exact name and gives zero on an unknown name or
 * too few items. Also checks that DataFormatter rounds to negative digit counts alike in its
 * decimal, double and string forms.
 */
using System.Collections.Generic;
using BrareLia.Base;
using CaculationEngine;
using Xunit;

namespace Program.Tests
{
    public class CalculationTests
    {
        /// <summary>
        /// With 5, 2 and 9, Add gives 16, differenceP gives 5 − 2 = 3 and Mean gives 16/3 ≈ 5.333,
        /// compared to 10 decimals.
        /// </summary>
        [Theory]
        [InlineData("Add", 16)]
        [InlineData("differenceP", 3)]   // only the first two items count
        [InlineData("Mean", 16.0 / 3)]
        [InlineData("mean", 0)]          // names match case-sensitively
        public void Excute_RunsTheNamedFunction(string function, double expected)
        {
            Assert.Equal(expected, new CallCalculator(function, new List<double> { 5, 2, 9 }).Excute(), 10);
        }

        [Fact]
        public void Excute_GivesZero_WhenDifferencePHasTooFewItems()
        {
            Assert.Equal(0, new CallCalculator("differenceP", new List<double> { 5 }).Excute());
        }

        [Fact]
        public void Excute_GivesZero_ForMeanOfAnEmptyList()
        {
            Assert.Equal(0, new CallCalculator("Mean", new List<double>()).Excute());
        }

        /// <summary>
        /// 1234 at −1 digits rounds to tens, giving 1230, and at −2 to hundreds, giving 1200.
        /// </summary>
        [Theory]
        [InlineData(-1, 1230)]
        [InlineData(-2, 1200)]
        public void Rounding_ToANegativeDigitCount_RoundsToTensOrHundreds(int digits, int expected)
        {
            Assert.Equal((decimal)expected, DataFormatter.RoundDecimal(1234m, digits));
            Assert.Equal(expected.ToString(), DataFormatter.Round(1234m, digits));
            Assert.Equal(expected, DataFormatter.RoundDouble45(1234.0, digits), 6);
            Assert.Equal(expected.ToString(), DataFormatter.Round45(1234.0, digits));
        }
    }
}
