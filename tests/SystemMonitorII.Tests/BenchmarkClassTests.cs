/*
 * Checks BenchmarkClass's capped sample lists: one CPU list per logical processor, plus a RAM list
 * and a GPU list. Each list is filled through an Add method and read back through a Get method
 * that copies. Because the state is static and survives between tests, each test clears what it
 * measures or compares against a count taken first.
 */
using System;
using System.Linq;
using SystemMonitorII.AMD;
using Xunit;

namespace SystemMonitorII.Tests
{
    /// <summary>
    /// BenchmarkClass is static, so every test that touches it stays in this one class.
    /// </summary>
    public class BenchmarkClassTests
    {
        [Fact]
        public void KeepsOneListPerCoreAndDropsTheOldestPast2048()
        {
            Assert.True(BenchmarkClass.Initialize());
            Assert.Equal(Environment.ProcessorCount, BenchmarkClass.CpuUsageBenchmark.Count);
            // Earlier tests may have left samples, so the measured lists are emptied before
            // counting.
            BenchmarkClass.CpuUsageBenchmark[0].Clear();
            BenchmarkClass.RamBenchmark.Clear();

            // The values 0 to 2048 go in, 2049 in all; the cap is 2048, so value 0 is the one
            // dropped and the list starts at 1.
            for (int i = 0; i < 2049; i++)
            {
                // The argument order is value, then core index.
                Assert.True(BenchmarkClass.CpuUsageBenchmarkAdd(i, 0));
                Assert.True(BenchmarkClass.RamBenchmarkAdd(i));
            }

            Assert.Equal(2048, BenchmarkClass.CpuUsageBenchmark[0].Count);
            Assert.Equal(1, BenchmarkClass.CpuUsageBenchmark[0].First());
            Assert.Equal(2048, BenchmarkClass.RamBenchmark.Count);
            Assert.Equal(1, BenchmarkClass.RamBenchmark.First());
        }

        [Fact]
        public void RefusesACoreOutOfRange()
        {
            BenchmarkClass.Initialize();
            // Valid core indexes run from 0 to ProcessorCount - 1, so ProcessorCount is the first
            // index refused.
            Assert.False(BenchmarkClass.CpuUsageBenchmarkAdd(50, Environment.ProcessorCount));
        }

        [Fact]
        public void GetMethodsReturnCopies()
        {
            BenchmarkClass.Initialize();
            BenchmarkClass.CpuUsageBenchmarkAdd(10, 0);
            BenchmarkClass.RamBenchmarkAdd(10);
            BenchmarkClass.GpuBenchmarkAdd(new AMD_ADL_5_Overdrive5Status());

            var cpu = BenchmarkClass.CpuUsageBenchmarkGet();
            var ram = BenchmarkClass.RamBenchmarkGet();
            var gpu = BenchmarkClass.GpuBenchmarkGet();
            // The count is taken before the copy is cleared, to show that the static list kept its
            // samples.
            int cpuPocet = BenchmarkClass.CpuUsageBenchmark[0].Count;
            cpu[0].Clear();
            ram.Clear();
            gpu.Clear();

            Assert.Equal(cpuPocet, BenchmarkClass.CpuUsageBenchmark[0].Count);
            Assert.NotEmpty(BenchmarkClass.RamBenchmark);
            Assert.NotEmpty(BenchmarkClass.GpuBenchmark);
        }
    }
}
