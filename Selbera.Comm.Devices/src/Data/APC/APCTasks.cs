using System.Runtime.InteropServices;

namespace Selbera.Comm.Data.APC
{
	/// <summary>Kind of stored task: test data or standard data.</summary>
	public enum TaskType
	{
		Test = 0,
		Standard = 1,
	}

	/// <summary>Kind of stored BP task: test data or standard data.</summary>
	public enum BPTaskType
	{
		Test = 0,
		Standard = 1,
	}

	/// <summary>A task record as the instrument stores it (its fields are read by no caller).</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct Task
	{
	}

	/// <summary>A BP task record as the instrument stores it.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BPTask
	{
	}

	/// <summary>A new task as it is uploaded to the instrument.</summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NewTaskParameters
	{
	}

	/// <summary>
	/// Binary telegram carrying a Task, laid out like TelegramBPTask.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public partial struct TelegramTask
	{
		public unsafe fixed byte Header[4];
		public byte Address;
		public byte Control;
		public unsafe fixed byte FC[2];
		public ushort DataLength;
		public Task Task;
		public ushort CRC;
		public unsafe fixed byte Trailer[4];
	}
}
