/*
 * Reads and upserts device profiles keyed by device serial number in the DeviceProfile table. Each
 * profile holds a reading multiplying factor and an offset value. All calls go through one adapter
 * bound to the shared SQLite connection. Update looks up the serial, then edits the row it finds
 * or adds a new one, and writes just that row. Delete marks the first match deleted and writes the
 * table. None of these methods catch exceptions, so adapter errors reach the caller.
 */
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.DataAccess;

namespace BrareLia.DataAccess
{
    public class DeviceProfileDAO
    {
        private static DeviceProfileDAO _Instance;
        public static DeviceProfileDAO Instance{get{if(_Instance==null)_Instance=new DeviceProfileDAO();return DeviceProfileDAO._Instance;}}

        private DeviceProfileTableAdapter adapter = null;

        private DeviceProfileDAO()
        {
            adapter = new DeviceProfileTableAdapter();
            adapter.Connection = SQLiteDatabase.Instance.Connection;
        }

        public BrareLiaDataSet.DeviceProfileDataTable GetData()
        {
            return adapter.GetData(); 
        }

        /// <summary>
        /// Queries by name using the serial number, then returns the first matching row or null
        /// when there is none.
        /// </summary>
        public BrareLiaDataSet.DeviceProfileRow GetDataBySN(string sn)
        {
            BrareLiaDataSet.DeviceProfileDataTable table = adapter.GetDataByName(sn);
            if (table.Count > 0) return table[0];
            else return null;
        }

        public bool Update(BizLogic.DeviceProfile config)
        {
            BrareLiaDataSet.DeviceProfileDataTable table = adapter.GetDataByName(config.DeviceSN);
            BrareLiaDataSet.DeviceProfileRow row = null;
            // A serial not yet stored gives an empty table, so a fresh row is filled and Update
            // inserts it. A stored serial reuses table[0], so Update issues an UPDATE for that
            // row.
            if (table.Count == 0)
            {
                row = table.NewDeviceProfileRow();
            }
            else
            {
                row = table[0];
            }
            row.DeviceSN = config.DeviceSN;
            row.ReadingMultiplyingFactory = config.ReadingMultiplyingFactory;
            row.ReadingOffsetValue = config.ReadingOffsetValue;
            // The new row has to be added to the table so that its state becomes Added; only then
            // does Update insert it.
            if (table.Count == 0) table.AddDeviceProfileRow(row);

            return adapter.Update(row) > 0;
        }

        public bool Delete(string deviceSN)
        {
            BrareLiaDataSet.DeviceProfileDataTable table = adapter.GetDataByName(deviceSN);
            // When nothing matches, the table has no changes and Update writes nothing, so the
            // method returns false.
            if (table.Count > 0)
            {
                table[0].Delete();
            }
            return adapter.Update(table) > 0;
        }
    }
}
