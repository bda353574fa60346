/*
 * Drives AMD_ADL_5 through the real binding against the atiadlxx library the tests load, and pins
 * the fixed readings that library reports. The readings are asserted in MHz, volts and degrees,
 * while the ADL structs carry 10 kHz units, millivolts and millidegrees, so these values also pin
 * the wrapper's conversions. Order of calls matters only in the fan test, whose reads follow each
 * write.
 */
using System.Linq;
using SystemMonitorII.AMD;
using Xunit;

namespace SystemMonitorII.Tests
{
    /// <summary>
    /// Runs AMD_ADL_5 and the ATI.ADL binding on the stand-in atiadlxx (stubs/atiadlxx). The
    /// stand-in's fan speed is shared state, so every GPU test stays in this one class.
    /// </summary>
    public class AMD_ADL_5Tests
    {
        [Fact]
        public void FindsTheCardsAndReadsTheirStatus()
        {
            AMD_ADL_5 adl = new AMD_ADL_5();
            Assert.Equal("OK", adl.InicializujADL());
            Assert.True(adl.Action);
            // Three adapter entries with consecutive indexes; the first two share bus 1 and a
            // name.
            Assert.Equal(new[] { 0, 1, 2 }, adl.Adaptery.Select(x => x.AdapterIndex));
            Assert.Equal(new[] { 1, 1, 2 }, adl.Adaptery.Select(x => x.BusNumber));
            Assert.Equal(new[] { "Stand-in Card One", "Stand-in Card One", "Stand-in Card Two" }, adl.Adaptery.Select(x => x.AdapterName));
            Assert.True(adl.Adaptery.All(x => x.IsEnabled && x.Present && x.Exist));

            // The two entries on bus 1 collapse into one card keyed by the first index, 0, while
            // the second card keeps index 2.
            var karty = adl.VratUnikatniAdaptery();
            Assert.Equal(new[] { 0, 2 }, karty.Select(x => x.GpuIndex));
            Assert.Equal(new[] { "Stand-in Card One", "Stand-in Card Two" }, karty.Select(x => x.Content));

            AMD_ADL_5_Overdrive5Status status = adl.VratStatus5(0);
            Assert.Equal(65, status.Temperature);
            Assert.Equal(850, status.GpuFrequency);
            Assert.Equal(1200, status.MemFrequency);
            Assert.Equal(1.15, status.Voltage, 3);
            Assert.Equal(42, status.GpuUtilization);
            // A type of 1 matches ADL_DL_FANCTRL_SPEED_TYPE_PERCENT, so this card reports fan
            // speed in percent.
            Assert.Equal(1, status.FanSpeedType);
        }

        [Fact]
        public void SetsTheFanAndPutsItBack()
        {
            AMD_ADL_5 adl = new AMD_ADL_5();
            // Each set is read back at once; after the default reset the library reports 40, not
            // the 75 just written.
            Assert.True(adl.NastavOtackyProcent(2, 75));
            Assert.Equal(75, adl.VratStatus5(2).FanSpeed);
            Assert.True(adl.NastavOtackyDefault(2));
            Assert.Equal(40, adl.VratStatus5(2).FanSpeed);
        }

        [Fact]
        public void ConvertsTheRangesAndFanLimits()
        {
            // Clock limits arrive in MHz and voltage limits in volts, such as 0.9 and 1.2, while
            // fan limits stay in percent and RPM.
            AMD_ADL_5_Overdrive5Info info = new AMD_ADL_5().VratInfo5(0);
            Assert.Equal(300, info.GpuFrequencyMin);
            Assert.Equal(1000, info.GpuFrequencyMax);
            Assert.Equal(600, info.MemFrequencyMin);
            Assert.Equal(1500, info.MemFrequencyMax);
            Assert.Equal(0.9, info.VoltageMin, 3);
            Assert.Equal(1.2, info.VoltageMax, 3);
            Assert.Equal(20, info.FanSpeedMinPercent);
            Assert.Equal(100, info.FanSpeedMaxPercent);
            Assert.Equal(1000, info.FanSpeedMinRPM);
            Assert.Equal(4000, info.FanSpeedMaxRPM);
        }

        [Fact]
        public void UnknownAdapterLeavesReadingsUnknownAndRefusesTheFan()
        {
            AMD_ADL_5 adl = new AMD_ADL_5();
            // Index 7 is past the three known adapters, so every reading keeps the -1 that the GPU
            // panel displays as "??".
            AMD_ADL_5_Overdrive5Status status = adl.VratStatus5(7);
            Assert.Equal(-1, status.Temperature);
            Assert.Equal(-1, status.GpuFrequency);
            Assert.Equal(-1, status.FanSpeed);
            Assert.Equal(-1, status.GpuUtilization);
            // A write to an unknown adapter reports false instead of throwing.
            Assert.False(adl.NastavOtackyProcent(7, 50));
        }
    }
}
