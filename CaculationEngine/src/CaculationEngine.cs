/*
 * Sums, subtracts or averages a list of doubles, either directly through Calculator or through
 * CallCalculator, whose Excute matches a method name string and turns any failure into 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace CaculationEngine
{
    public class Calculator
    {
        public double Add(List<double> list)
        {
            return list.Sum();
        }
        public double differenceP(List<double> doubles)
        {
            // Uses only the first two items, so [5, 2, 9] gives 3, and fewer than two items
            // throws.
            return doubles[0] - doubles[1];
        }
        public double Mean(List<double> list)
        {
            return (list != null && list.Count > 0) ? list.Sum() / list.Count : double.NaN; // Trả về NaN nếu danh sách rỗng
        }
    }

    public class CallCalculator
    {
        public CallCalculator(string functionName, List<double> listInput)
        {
            ScriptContent = Properties.Resources.Script;
            FunctionName = functionName;
            ListInput = listInput;
        }
        public string ScriptContent { get; set; }
        public string FunctionName { get; set; }
        public List<double> ListInput { get; set; }
        public double Excute()
        {
            try
            {
            double result = 0;
            // Matching against Calculator's method names is case-sensitive, and an unknown name
            // falls through to return 0.
            switch (FunctionName)
            {
                case nameof(Calculator.Add):
                        result = ListInput.Sum();
                    break;
                case nameof(Calculator.differenceP):
                        result = ListInput[0] - ListInput[1];
                    break;
                case nameof(Calculator.Mean):
                        // Unlike Calculator.Mean, an empty list yields 0 rather than NaN.
                        result = (ListInput != null && ListInput.Count > 0) ? ListInput.Sum() / ListInput.Count : 0;
                        break;
            }
            return result;
            }catch {
                return 0;
}
        }
    }
}
