/*
 * Pairs a numeric reading with its Unit. Empty builds a new NaN instance with Unit.unknown on
 * every access, and ToString prints NaN as "??" before the unit.
 */
using Selbera.Domain;

namespace BrareLia.IOComm
{
	public class ResultValue
	{
		private double _value;
		private Unit _unit;

		public double Value
		{
			get 
			{
				return _value;
			}
			set 
			{
				_value = value;
			}
		}
		
		public Unit Unit
		{
			get 
			{
				return _unit;
			}
			set 
			{
				_unit = value;
			}
		}

        public static ResultValue Empty
        {
            get
            {
                return new ResultValue(double.NaN, Unit.unknown);
            }
        }

		public ResultValue()
		{}

		public ResultValue(double value, Unit unit)
		{
			_value = value;
			_unit = unit;
		}

		public override string ToString()
		{
			// IsNaN is needed because NaN never compares equal to itself.
			if(double.IsNaN(_value))
				return "?? " + _unit.ToString();
			else
				return _value.ToString() + " " + _unit.ToString();
		}
	}
}
