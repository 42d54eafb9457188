using System.Collections.Generic;
using CaculationEngine;
using Xunit;

namespace Program.Tests
{
    public class CalculationTests
    {
        [Theory]
        [InlineData("Add", 16)]
        [InlineData("differenceP", 3)]   // only the first two items count
        [InlineData("Mean", 16.0 / 3)]
        [InlineData("mean", 0)]          // names match case-sensitively
        public void Excute_RunsTheNamedFunction(string function, double expected)
        {
            // Add gives 5 + 2 + 9 = 16 and Mean 16/3; the last argument compares to ten decimal
            // places, so a repeating quotient need not match exactly.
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
    }
}
