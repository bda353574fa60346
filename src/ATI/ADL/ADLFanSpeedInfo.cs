namespace ATI.ADL
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Limits of the fan, in percent and in RPM.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ADLFanSpeedInfo
	{
		internal int iSize;
		internal int iFlags;
		internal int iMinPercent;
		internal int iMaxPercent;
		internal int iMinRPM;
		internal int iMaxRPM;
	}
}
