namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Temperature of one thermal controller, in millidegrees Celsius.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ADLTemperature
	{
		internal int iSize;
		internal int iTemperature;
	}
}
