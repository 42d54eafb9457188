/*
 * Maps engineering pressure units between the EngineeringUnit table and BizLogic.LogIIPressureUnit
 * objects, using one adapter on the shared SQLite connection. Each unit has a name, a reference
 * unit and a coefficient. The coefficient is a double in the table and a decimal in the business
 * object, so every crossing converts it. Update inserts a new unit or edits an existing one by
 * name. Delete removes the first match. Exceptions are not caught here.
 */
using System.Collections.Generic;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.DataAccess;

namespace BrareLia.DataAccess
{
    public class EngineeringUnitDAO
    {
        private static EngineeringUnitDAO _Instance;
        public static EngineeringUnitDAO Instance{get{if(_Instance==null)_Instance=new EngineeringUnitDAO();return EngineeringUnitDAO._Instance;}}

        private EngineeringUnitTableAdapter adapter = null;

        private EngineeringUnitDAO()
        {
            adapter = new EngineeringUnitTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }

        public List<BizLogic.LogIIPressureUnit> GetAllEngineeringPressureUnits()
        {
            List<BizLogic.LogIIPressureUnit> list = new List<BizLogic.LogIIPressureUnit>();
            BrareLiaDataSet.EngineeringUnitDataTable table = adapter.GetData();
            foreach (BrareLiaDataSet.EngineeringUnitRow row in table)
            {
                // Each row becomes a unit with empty strings for the two text arguments and false
                // for the flag. The stored double coefficient is cast to decimal; a value outside
                // decimal's range, such as NaN, throws.
                BizLogic.LogIIPressureUnit unit = new BizLogic.LogIIPressureUnit(row.Name, "", "", (decimal)row.Coefficient, row.ReferenceUnit, false);
                list.Add(unit);
            }

            return list;
        }

        /// <summary>
        /// Reports whether at least one row has the given name; duplicate rows also give true.
        /// </summary>
        public bool IsExist(string name)
        {
            BrareLiaDataSet.EngineeringUnitDataTable table = adapter.GetDataByName(name);
            return table.Count > 0;
        }

        public bool Update(BizLogic.LogIIPressureUnit unit)
        {
            BrareLiaDataSet.EngineeringUnitDataTable table = adapter.GetDataByName(unit.Name);
            BrareLiaDataSet.EngineeringUnitRow row = null;
            // An unknown name gives an empty table, so a new row is filled and inserted. Otherwise
            // table[0] is edited and Update writes it back as an UPDATE.
            if (table.Count == 0)
            {
                row = table.NewEngineeringUnitRow();
            }
            else
            {
                row = table[0];
            }
            row.Name = unit.Name;
            row.ReferenceUnit = unit.ReferenceUnit;
            // Cast back to double for storage, so precision beyond double's range of digits is
            // lost on the round trip.
            row.Coefficient = (double)unit.Coefficient;
            // Only a newly created row needs adding; its Added state is what makes Update insert
            // it.
            if (table.Count == 0) table.AddEngineeringUnitRow(row);

            return adapter.Update(row) > 0;
        }

        public bool Delete(string unitName)
        {
            BrareLiaDataSet.EngineeringUnitDataTable table = adapter.GetDataByName(unitName);
            if (table.Count > 0)
            {
                table[0].Delete();
            }
            // Returns false when no unit had that name, because there is then nothing for Update
            // to write.
            return adapter.Update(table) > 0;
        }
    }
}
