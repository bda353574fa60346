namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Current activity: clocks in 10 kHz units, Vddc in mV, load in percent.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ADLPMActivity
	{
		internal int iSize;
		internal int iEngineClock;
		internal int iMemoryClock;
		internal int iVddc;
		internal int iActivityPercent;
		internal int iCurrentPerformanceLevel;
		internal int iCurrentBusSpeed;
		internal int iCurrentBusLanes;
		internal int iMaximumBusLanes;
		internal int iReserved;
	}
}
