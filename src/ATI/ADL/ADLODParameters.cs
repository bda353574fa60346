namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// One overdrive range, in the units of the value it limits.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ADLODParameterRange
	{
		internal int iMin;
		internal int iMax;
		internal int iStep;
	}

	/// <summary>
	/// Overdrive ranges: clocks in 10 kHz units, Vddc in mV.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ADLODParameters
	{
		internal int iSize;
		internal int iNumberOfPerformanceLevels;
		internal int iActivityReportingSupported;
		internal int iDiscretePerformanceLevels;
		internal int iReserved;
		internal ADLODParameterRange sEngineClock;
		internal ADLODParameterRange sMemoryClock;
		internal ADLODParameterRange sVddc;
	}
}
