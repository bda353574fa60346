/*
 * Draws line charts of recorded GPU, CPU and RAM samples in a tabbed window and exports them as
 * JPEG or BMP images, one XML file or semicolon-separated CSV files. The constructor reads the
 * sample lists, stop time and Action flag from BenchmarkClass into a BenchmarkClassInstance. It
 * gives each sample a timestamp by counting back from the stop time in steps of
 * Nastaveni.CasovyInterval milliseconds, fills one DataTable per device and binds line series of
 * the named charts to those tables. A device whose data is empty, or whose setup throws, has its
 * tabs hidden and its table left null. The export handlers read the three table fields or the
 * chart controls afterwards, so they rely on the constructor having finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using Size = System.Drawing.Size;

namespace SystemMonitorII
{
    /// <summary>
    /// Interaction logic for GrafyHodnotHW.xaml
    /// </summary>
    public partial class GrafyHodnotHW : Window
    {
        /// <summary>
        /// Holds the sample lists, the stop time and the Action flag taken from BenchmarkClass;
        /// every chart below reads its data from here rather than from BenchmarkClass.
        /// </summary>
        private BenchmarkClassInstance bci = new BenchmarkClassInstance();
        /// <summary>
        /// GPU samples, one row per sample with a timestamp and six readings. It stays null when
        /// the GPU list is empty and is set back to null when GPU setup throws; the XML and CSV
        /// exports test it for null before writing it.
        /// </summary>
        private DataTable dataTableGrafTeplotyGPU;
        /// <summary>
        /// CPU usage with a Time column and one int column per core ("Core0", "Core1", ...). It is
        /// null when the CPU tab is hidden, which the exports check.
        /// </summary>
        private DataTable dataTableGrafVytizeniCPU;
        /// <summary>
        /// RAM usage with Time and UsedMB columns. It is null when the RAM tab is hidden, which the
        /// exports check.
        /// </summary>
        private DataTable dataTableGrafVyuzitiRAM;

        /// <summary>
        /// Builds all three chart groups in the order GPU, CPU, RAM. Each group has its own
        /// try/catch, so a failure in one only hides that group's tabs and leaves the others
        /// working.
        /// </summary>
        public GrafyHodnotHW()
        {
            // This has to run first, because the tab items and charts used below
            // (tabItemGpuFrequency, MyWinChartGpuTemperature and so on) are created by the XAML it
            // loads.
            this.InitializeComponent();
            bci.CpuUsageBenchmark = BenchmarkClass.CpuUsageBenchmarkGet();
            bci.GpuBenchmark = BenchmarkClass.GpuBenchmarkGet();
            bci.RamBenchmark = BenchmarkClass.RamBenchmarkGet();
            bci.CasZastaveni = BenchmarkClass.CasZastaveni;
            bci.Action = BenchmarkClass.Action;

            // When the Action flag is set, the current time replaces the stored stop time as the
            // end point that all timestamps are counted back from.
            if (bci.Action)
            {
                bci.CasZastaveni = DateTime.Now;
            }

            // The temperature chart is declared here, outside the GPU branch, but it is only
            // assigned and used inside the GPU try block.
            Chart chartT;
            //||||||||||||||||||||||||||||||||||||GRAF GPU TEPLOTA VYTIZENI VENTILATORU A GPU||||||||||||||||||||||||||||

            if (bci.GpuBenchmark.Count > 0)
            {
                // Any exception in this block, whether from filling the table or from a chart
                // lookup, lands in the catch below, which hides all three GPU tabs together. The
                // temperature, frequency and voltage charts all draw from this one table, so they
                // stand or fall as a group.
                try
                {
                    dataTableGrafTeplotyGPU = new DataTable();
                    dataTableGrafTeplotyGPU.TableName = "AMD_GPU";
                    dataTableGrafTeplotyGPU.Columns.Add("Time", typeof(DateTime));
                    dataTableGrafTeplotyGPU.Columns.Add("Temperature", typeof(int));
                    dataTableGrafTeplotyGPU.Columns.Add("FanSpeed", typeof(int));
                    dataTableGrafTeplotyGPU.Columns.Add("Load", typeof(int));
                    dataTableGrafTeplotyGPU.Columns.Add("GpuFrequency", typeof(int));
                    dataTableGrafTeplotyGPU.Columns.Add("MemFrequency", typeof(int));
                    dataTableGrafTeplotyGPU.Columns.Add("Voltage", typeof(double));

                    // Timestamps run backwards from the end point by one interval per sample. For
                    // example, with 3 samples, an interval of 1000 and an end of 12:00:03, start
                    // is 12:00:00 and the rows get 12:00:00, 12:00:01 and 12:00:02. The last
                    // sample sits one interval before the end point.
                    DateTime start = bci.CasZastaveni.AddMilliseconds(bci.GpuBenchmark.Count * Nastaveni.CasovyInterval * -1);

                    for (int i = 0; i < bci.GpuBenchmark.Count; i++)
                    {
                        // If adding a row throws, for example because a reading cannot be
                        // converted to the column type, that sample is dropped. The time is not
                        // advanced for it, so the next sample takes the stamp the dropped one
                        // would have had.
                        try
                        {
                            // Values follow the column order declared above: GpuUtilization goes
                            // into the Load column, and Voltage goes into the only double column.
                            dataTableGrafTeplotyGPU.Rows.Add(start, bci.GpuBenchmark[i].Temperature, bci.GpuBenchmark[i].FanSpeed,
                                bci.GpuBenchmark[i].GpuUtilization,
                                bci.GpuBenchmark[i].GpuFrequency,
                                bci.GpuBenchmark[i].MemFrequency,
                                bci.GpuBenchmark[i].Voltage);

                            start = start.AddMilliseconds(Nastaveni.CasovyInterval);
                        }
                        catch
                        {
                        }
                    }

                    // If FindName returns nothing or an element that is not a Chart, the cast
                    // gives null. The next line then throws, and the catch hides the GPU tabs.
                    chartT = FindName("MyWinChartGpuTemperature") as Chart;
                    chartT.BackColor = Color.White;
                    chartT.Titles.Add("GPU Temperature, Load and Fan Speed");
                    chartT.Titles[0].Alignment = ContentAlignment.TopCenter;
                    // Each chart is given a fixed 640x480 pixel size, so exported images have
                    // these dimensions too.
                    chartT.Size = new Size(640, 480);
                    chartT.ChartAreas.Add("TemperatureAndLoad");
                    chartT.ChartAreas[0].AxisX.Title = "Time";
                    chartT.ChartAreas[0].AxisY.Title = "GPU Temperature [°C], FanSpeed [%] and Load [%]";
                    // VariableCount lets the chart choose how many time labels fit, and Auto lets
                    // it choose the unit. The HH:mm:ss format keeps each label to the time of day.
                    chartT.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                    chartT.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
                    chartT.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
                    // The legend is a wide table docked under the plot, so all series names appear
                    // side by side below the chart.
                    chartT.Legends.Add("Legenda");
                    chartT.Legends[0].LegendStyle = LegendStyle.Table;
                    chartT.Legends[0].TableStyle = LegendTableStyle.Wide;
                    chartT.Legends[0].Docking = Docking.Bottom; 

                    chartT.Series.Add("Temperature [°C]");
                    chartT.Series[0].ChartArea = "TemperatureAndLoad";
                    chartT.Series[0].ChartType = SeriesChartType.Line;
                    // Points are bound by column name, using Time as X and Temperature as Y. A
                    // column name that does not exist in the table throws here and is caught
                    // below.
                    chartT.Series[0].Points.DataBindXY(dataTableGrafTeplotyGPU.DefaultView, "Time", dataTableGrafTeplotyGPU.DefaultView, "Temperature");
                    chartT.Series[0].IsVisibleInLegend = true;
                    // #VALY{G} is the chart keyword for the point's Y value in general number
                    // format, so hovering over a point shows, for example, "65 °C".
                    chartT.Series[0].ToolTip = "#VALY{G} °C";
                    chartT.Series[0].BorderWidth = 3;
                    chartT.Series[0].Color = Color.Blue;

                    // Fan speed and load share the temperature axis, which is why the Y axis title
                    // lists all three units. A percent value and a degree value are drawn against
                    // the same scale.
                    chartT.Series.Add("FanSpeed [%]");
                    chartT.Series[1].ChartArea = "TemperatureAndLoad";
                    chartT.Series[1].ChartType = SeriesChartType.Line;
                    chartT.Series[1].Points.DataBindXY(dataTableGrafTeplotyGPU.DefaultView, "Time", dataTableGrafTeplotyGPU.DefaultView, "FanSpeed");
                    chartT.Series[1].IsVisibleInLegend = true;
                    chartT.Series[1].ToolTip = "#VALY{G} %";
                    chartT.Series[1].BorderWidth = 3;
                    chartT.Series[1].Color = Color.Green;

                    chartT.Series.Add("GPU Load [%]");
                    chartT.Series[2].ChartArea = "TemperatureAndLoad";
                    chartT.Series[2].ChartType = SeriesChartType.Line;
                    chartT.Series[2].Points.DataBindXY(dataTableGrafTeplotyGPU.DefaultView, "Time", dataTableGrafTeplotyGPU.DefaultView, "Load");
                    chartT.Series[2].IsVisibleInLegend = true;
                    chartT.Series[2].ToolTip = "#VALY{G} %";
                    chartT.Series[2].BorderWidth = 3;
                    chartT.Series[2].Color = Color.Red;

                    // The frequency chart draws from the same GPU table as the temperature chart,
                    // but it has its own chart area, named "Frequency", which the series below
                    // must reference by exactly that name.
                    Chart chartF;
                    chartF = FindName("MyWinChartGpuFrequency") as Chart;
                    chartF.BackColor = Color.White;
                    chartF.Titles.Add("GPU Core and Memory Frequency");
                    chartF.Titles[0].Alignment = ContentAlignment.TopCenter;
                    chartF.Size = new Size(640, 480);
                    chartF.ChartAreas.Add("Frequency");
                    chartF.ChartAreas[0].AxisX.Title = "Time";
                    chartF.ChartAreas[0].AxisY.Title = "GPU and Memory Frequency";
                    chartF.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                    chartF.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
                    chartF.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
                    chartF.Legends.Add("Legenda");
                    chartF.Legends[0].LegendStyle = LegendStyle.Table;
                    chartF.Legends[0].TableStyle = LegendTableStyle.Wide;
                    chartF.Legends[0].Docking = Docking.Bottom;

                    chartF.Series.Add("GPU Frequency [MHz]");
                    chartF.Series[0].ChartArea = "Frequency";
                    chartF.Series[0].ChartType = SeriesChartType.Line;
                    chartF.Series[0].Points.DataBindXY(dataTableGrafTeplotyGPU.DefaultView, "Time", dataTableGrafTeplotyGPU.DefaultView, "GpuFrequency");
                    chartF.Series[0].IsVisibleInLegend = true;
                    chartF.Series[0].ToolTip = "#VALY{G} MHz";
                    chartF.Series[0].BorderWidth = 3;
                    chartF.Series[0].Color = Color.ForestGreen;

                    chartF.Series.Add("Memory Frequency [MHz]");
                    chartF.Series[1].ChartArea = "Frequency";
                    chartF.Series[1].ChartType = SeriesChartType.Line;
                    chartF.Series[1].Points.DataBindXY(dataTableGrafTeplotyGPU.DefaultView, "Time", dataTableGrafTeplotyGPU.DefaultView, "MemFrequency");
                    chartF.Series[1].IsVisibleInLegend = true;
                    chartF.Series[1].ToolTip = "#VALY{G} MHz";
                    chartF.Series[1].BorderWidth = 3;
                    chartF.Series[1].Color = Color.DodgerBlue;

                    // The voltage chart plots the double Voltage column on its own so that small
                    // volt values are not squeezed against readings in the hundreds or thousands.
                    Chart chartV;
                    chartV = FindName("MyWinChartGpuVoltage") as Chart;
                    chartV.BackColor = Color.White;
                    chartV.Titles.Add("GPU Core Voltage");
                    chartV.Titles[0].Alignment = ContentAlignment.TopCenter;
                    chartV.Size = new Size(640, 480);
                    chartV.ChartAreas.Add("Voltage");
                    chartV.ChartAreas[0].AxisX.Title = "Time";
                    chartV.ChartAreas[0].AxisY.Title = "GPU Voltage";
                    chartV.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                    chartV.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
                    chartV.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
                    chartV.Legends.Add("Legenda");
                    chartV.Legends[0].LegendStyle = LegendStyle.Table;
                    chartV.Legends[0].TableStyle = LegendTableStyle.Wide;
                    chartV.Legends[0].Docking = Docking.Bottom;

                    chartV.Series.Add("Voltage [V]");
                    chartV.Series[0].ChartArea = "Voltage";
                    chartV.Series[0].ChartType = SeriesChartType.Line;
                    chartV.Series[0].Points.DataBindXY(dataTableGrafTeplotyGPU.DefaultView, "Time", dataTableGrafTeplotyGPU.DefaultView, "Voltage");
                    chartV.Series[0].IsVisibleInLegend = true;
                    chartV.Series[0].ToolTip = "#VALY{G} V";
                    chartV.Series[0].BorderWidth = 3;
                    chartV.Series[0].Color = Color.Crimson;      
                }
                catch
                {
                    // Setup failed partway through: all three GPU tabs are disabled and hidden.
                    // The charts may already hold titles, areas or series that were added before
                    // the failure.
                    tabItemGpuFrequency.IsEnabled = false;
                    tabItemGpuFrequency.Visibility = Visibility.Hidden;
                    tabItemGpuTemperature.IsEnabled = false;
                    tabItemGpuTemperature.Visibility = Visibility.Hidden;
                    tabItemGpuVoltage.IsEnabled = false;
                    tabItemGpuVoltage.Visibility = Visibility.Hidden;

                    // Nulling the table makes the XML and CSV exports skip the GPU data. Rows that
                    // were filled before the failure are discarded.
                    dataTableGrafTeplotyGPU = null;
                }
            }
            else
            {
                // The GPU list is empty, so nothing is built. The GPU tabs are hidden and the
                // table field stays at its default null.
                tabItemGpuFrequency.IsEnabled = false;
                tabItemGpuFrequency.Visibility = Visibility.Hidden;
                tabItemGpuTemperature.IsEnabled = false;
                tabItemGpuTemperature.Visibility = Visibility.Hidden;
                tabItemGpuVoltage.IsEnabled = false;
                tabItemGpuVoltage.Visibility = Visibility.Hidden;
            }

            //|||||||||||||||||||||||||||||||||||||||GRAF VYTIZENI CPU|||||||||||||||||||||||||||||||||||||||||||||||||

            if (bci.CpuUsageBenchmark.Count > 0 && bci.CpuUsageBenchmark[0].Count > 0)
            {
                // The condition above needs core 0 to have samples, because core 0's sample count
                // decides how many rows are built. If the outer list is empty, the Count check
                // short-circuits before core 0 is indexed.
                try
                {
                    dataTableGrafVytizeniCPU = new DataTable();
                    dataTableGrafVytizeniCPU.TableName = "CPU";
                    dataTableGrafVytizeniCPU.Columns.Add("Time", typeof(DateTime));

                    // One int column is added per core in the outer list. With 4 cores the table
                    // has the columns Time, Core0, Core1, Core2 and Core3.
                    for (int i = 0; i < bci.CpuUsageBenchmark.Count; i++)
                    {
                        dataTableGrafVytizeniCPU.Columns.Add("Core" + i, typeof(int));
                    }

                    // Only core 0's sample count sets the time span. With 60 samples and an
                    // interval of 500, the first row is stamped 30 seconds before the end point.
                    DateTime start = bci.CasZastaveni.AddMilliseconds(bci.CpuUsageBenchmark[0].Count * Nastaveni.CasovyInterval * -1);

                    for (int i = 0; i < bci.CpuUsageBenchmark[0].Count; i++)
                    {
                        try
                        {
                            // NewRow creates a row that already matches the table's columns but is
                            // not yet in the table. Each core's value for sample i is set on it
                            // before the row is added, so a row holds the same moment for every
                            // core.
                            DataRow dataRowCpuUsage = dataTableGrafVytizeniCPU.NewRow();
                            dataRowCpuUsage["Time"] = start; 

                            for (int a = 0; a < bci.CpuUsageBenchmark.Count; a++)
                            {
                                // If a core has fewer samples than core 0, or a value cannot be
                                // stored, the exception is swallowed and that cell stays DBNull.
                                // The row is still added, and the chart shows nothing for that
                                // core at that moment.
                                try
                                {
                                    dataRowCpuUsage["Core" + a] = bci.CpuUsageBenchmark[a][i];
                                }
                                catch
                                {
                                    //ignore
                                }
                            }

                            // The time advances only when the row is added successfully. If adding
                            // fails, the next sample reuses the current stamp.
                            dataTableGrafVytizeniCPU.Rows.Add(dataRowCpuUsage);
                            start = start.AddMilliseconds(Nastaveni.CasovyInterval);
                        }
                        catch
                        {
                            //ignore
                        }
                    }

                    Chart chartCPU;
                    chartCPU = FindName("MyWinChartCpuUsage") as Chart;
                    chartCPU.BackColor = Color.White;
                    chartCPU.Titles.Add("CPU Usage");
                    chartCPU.Titles[0].Alignment = ContentAlignment.TopCenter;
                    chartCPU.Size = new Size(640, 480);
                    chartCPU.ChartAreas.Add("CpuUsage");
                    chartCPU.ChartAreas[0].AxisX.Title = "Time";
                    chartCPU.ChartAreas[0].AxisY.Title = "CPU Usage [%]";
                    chartCPU.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                    chartCPU.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
                    chartCPU.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
                    chartCPU.Legends.Add("Legenda");
                    chartCPU.Legends[0].LegendStyle = LegendStyle.Table;
                    chartCPU.Legends[0].TableStyle = LegendTableStyle.Wide;
                    chartCPU.Legends[0].Docking = Docking.Bottom;

                    // The palette holds 42 colors in hex notation, which ColorConverter turns into
                    // colors below. Each color is removed once it is used, so no two cores get the
                    // same color.
                    List<string> farby = new List<string>()
                { "#c7dbf2", "#f7d8e8", "#e7e7e7","#efabcd", "#d7c6d9", "#87c879","#d1e39b", "#fecb7a", "#dc6c60", "#86d2da",
                "#d8eafe","#b5bbb9", "#faed8e", "#7c9bd0", "#b69cca", "#F3B200","#77B900","#2572EB","#AD103C","#632F00",
                "#B01E00","#C1004F","#7200AC","#4617B4","#006AC1","#008287","#199900","#00C13F","#FF981D","#FF2E12",
                "#FF1D77","#AA40FF","#1FAEFF","#56C5FF","#00D8CC","#91D100","#E1B700","#FF76BC","#00A3A3","#FE7C22",
                "#C0C0C0","#808080" };
                    // A new Random is created each time the window is built, so the colors
                    // assigned to cores differ between openings of the window.
                    Random nahCol = new Random();

                    for (int i = 0; i < bci.CpuUsageBenchmark.Count; i++)
                    {
                        // Each series is named after the table column it binds, so the legend
                        // shows "Core0", "Core1" and so on, matching the CSV header.
                        chartCPU.Series.Add("Core" + i);
                        chartCPU.Series[i].ChartArea = "CpuUsage";
                        chartCPU.Series[i].ChartType = SeriesChartType.Line;
                        chartCPU.Series[i].Points.DataBindXY(dataTableGrafVytizeniCPU.DefaultView, "Time", dataTableGrafVytizeniCPU.DefaultView, "Core" + i);
                        chartCPU.Series[i].IsVisibleInLegend = true;
                        chartCPU.Series[i].ToolTip = "#VALY{G} %";
                        chartCPU.Series[i].BorderWidth = 3;
                        // With more than 42 cores the palette runs out: Next(0) returns 0, and
                        // indexing the empty list then throws. The catch below then hides the CPU
                        // tab and discards the table.
                        string farba = farby[nahCol.Next(farby.Count)].ToString();
                        chartCPU.Series[i].Color = (Color)new ColorConverter().ConvertFromString(farba);
                        // Remove deletes the first matching entry, and every entry in the palette
                        // is different, so exactly the color just used is removed.
                        farby.Remove(farba);                     
                    }
                }
                catch
                {
                    // Any failure in table filling or chart setup hides the CPU tab. Nulling the
                    // table keeps the CPU data out of the XML and CSV exports.
                    tabItemCpuUsage.IsEnabled = false;
                    tabItemCpuUsage.Visibility = Visibility.Hidden;

                    dataTableGrafVytizeniCPU = null;
                }
            }
            else
            {
                // This branch runs when there are no cores or core 0 has no samples. The table
                // field is never assigned, so it stays null.
                tabItemCpuUsage.IsEnabled = false;
                tabItemCpuUsage.Visibility = Visibility.Hidden;
            }        
            //||||||||||||||||||||||||||||||||||||||||GRAF VYUZITEI RAM||||||||||||||||||||||||||||||||||||||||||||||||

            if (bci.RamBenchmark.Count > 0)
            {
                // RAM data is a flat list with one value per sample. The table therefore has just
                // a timestamp and a UsedMB value per row.
                try
                {
                    dataTableGrafVyuzitiRAM = new DataTable();
                    dataTableGrafVyuzitiRAM.TableName = "RAM";
                    dataTableGrafVyuzitiRAM.Columns.Add("Time", typeof(DateTime));
                    dataTableGrafVyuzitiRAM.Columns.Add("UsedMB", typeof(int));

                    // The timestamps are computed as for the GPU: the number of RAM samples times
                    // the interval, counted back from the end point.
                    DateTime start = bci.CasZastaveni.AddMilliseconds(bci.RamBenchmark.Count * Nastaveni.CasovyInterval * -1);

                    for (int i = 0; i < bci.RamBenchmark.Count; i++)
                    {
                        try
                        {
                            // Each value is stored in the int UsedMB column. A value that cannot
                            // be converted makes that sample be dropped without advancing the
                            // time.
                            dataTableGrafVyuzitiRAM.Rows.Add(start, bci.RamBenchmark[i]);
                            start = start.AddMilliseconds(Nastaveni.CasovyInterval);
                        }
                        catch
                        {
                        }
                    }

                    Chart chartRAM;
                    chartRAM = FindName("MyWinChartMemoryUsage") as Chart;
                    chartRAM.BackColor = Color.White;
                    chartRAM.Titles.Add("RAM Usage");
                    chartRAM.Titles[0].Alignment = ContentAlignment.TopCenter;
                    chartRAM.Size = new Size(640, 480);
                    chartRAM.ChartAreas.Add("MemoryUsage");
                    chartRAM.ChartAreas[0].AxisX.Title = "Time";
                    chartRAM.ChartAreas[0].AxisY.Title = "Memory Usage [MB]";
                    chartRAM.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                    chartRAM.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Auto;
                    chartRAM.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
                    chartRAM.Legends.Add("Legenda");
                    chartRAM.Legends[0].LegendStyle = LegendStyle.Table;
                    chartRAM.Legends[0].TableStyle = LegendTableStyle.Wide;
                    chartRAM.Legends[0].Docking = Docking.Bottom;

                    chartRAM.Series.Add("Memory Usage [MB]");
                    chartRAM.Series[0].ChartArea = "MemoryUsage";
                    chartRAM.Series[0].ChartType = SeriesChartType.Line;
                    chartRAM.Series[0].Points.DataBindXY(dataTableGrafVyuzitiRAM.DefaultView, "Time", dataTableGrafVyuzitiRAM.DefaultView, "UsedMB");
                    chartRAM.Series[0].IsVisibleInLegend = true;
                    chartRAM.Series[0].ToolTip = "#VALY{G} MB";
                    chartRAM.Series[0].BorderWidth = 3;
                    chartRAM.Series[0].Color = Color.Firebrick;
                }
                catch
                {
                    // On failure the RAM tab is hidden and its table nulled, just as for the other
                    // devices.
                    tabItemMemoryUsage.IsEnabled = false;
                    tabItemMemoryUsage.Visibility = Visibility.Hidden;

                    dataTableGrafVyuzitiRAM = null;
                }
            }
            else
            {
                tabItemMemoryUsage.IsEnabled = false;
                tabItemMemoryUsage.Visibility = Visibility.Hidden;
            }

            // Selecting index 0 shows the first tab even when that tab was hidden above, since
            // hiding does not change the selection.
            tabControlGrafy.SelectedIndex = 0;
        }

        //Funkcia pre vykreslenie ToolTipov
        private void chart_tooltip(object sender, ToolTipEventArgs e)
        {
            // Only hovering over a data point changes the text. Hovering over an axis, the legend
            // or an empty area leaves the tooltip unchanged.
            if (e.HitTestResult.ChartElementType == ChartElementType.DataPoint)
            {
                // PointIndex is the position of the hovered point within its series. It is used to
                // read that point's first Y value.
                var i = e.HitTestResult.PointIndex;
                DataPoint dp = e.HitTestResult.Series.Points[i];
                // The text is the raw Y value followed by " ms". This handler sets e.Text
                // directly, so it does not use the #VALY keywords assigned to the series.
                e.Text = dp.YValues[0].ToString() + " ms";
            }
        }

        /// <summary>
        /// Saves all five charts as JPEG files with fixed names in a folder the user picks. Any
        /// exception aborts the remaining saves and shows its message, and files already written
        /// stay on disk.
        /// </summary>
        private void buttonJPG_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var fbd = new System.Windows.Forms.FolderBrowserDialog();
                // The dialog result is not checked. Cancelling leaves SelectedPath empty, which
                // the next check treats as doing nothing.
                fbd.ShowDialog();

                if (!string.IsNullOrEmpty(fbd.SelectedPath))
                {
                    // The names are fixed, so exporting twice into the same folder always hits the
                    // overwrite question below.
                    String s = fbd.SelectedPath + "\\GPU_TemperatureLoadFanSpeed.jpg";
                    String f = fbd.SelectedPath + "\\GPU_Frequency.jpg";
                    String v = fbd.SelectedPath + "\\GPU_Voltage.jpg";
                    String c = fbd.SelectedPath + "\\CPU_Usage.jpg";
                    String r = fbd.SelectedPath + "\\RAM_Usage.jpg";

                    // One question covers all five files: answering Yes overwrites every existing
                    // one, and answering No exports none of them.
                    if (File.Exists(c) || File.Exists(f) || File.Exists(s) || File.Exists(v) || File.Exists(r))
                    {
                        MessageBoxResult result = MessageBox.Show("File already exist, overwrite it?", "Confirmation",
                                                  MessageBoxButton.YesNo, MessageBoxImage.Question);                       

                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // Each existing file is deleted before its chart is saved into it.
                    if (File.Exists(s))
                    {
                        File.Delete(s);
                    }
 
                    // All five charts are saved whether or not their tabs were hidden, so a chart
                    // for a device without data is saved with whatever the constructor managed to
                    // set on it.
                    MyWinChartGpuTemperature.SaveImage(s, ChartImageFormat.Jpeg);


                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }

                    MyWinChartGpuFrequency.SaveImage(f, ChartImageFormat.Jpeg);

                    if (File.Exists(v))
                    {
                        File.Delete(v);
                    }

                    MyWinChartGpuVoltage.SaveImage(v, ChartImageFormat.Jpeg);

                    if (File.Exists(c))
                    {
                        File.Delete(c);
                    }

                    MyWinChartCpuUsage.SaveImage(c, ChartImageFormat.Jpeg);


                    if (File.Exists(r))
                    {
                        File.Delete(r);
                    }

                    MyWinChartMemoryUsage.SaveImage(r, ChartImageFormat.Jpeg);

                    // This message is reached only when all five saves returned without throwing.
                    MessageBox.Show("Export was completed successfully.", "Information",
                           MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // The error message shows the exception text from any step, whether from the
                // dialog, a delete or a save.
                MessageBox.Show(ex.Message, "Error",
                           MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// This works the same way as the JPEG export, but writes .bmp files in Bmp format. A
        /// folder can hold both sets at once, because the file extensions differ.
        /// </summary>
        private void buttonBMP_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancelling the dialog leaves SelectedPath empty, so the method ends without
                // writing anything.
                var fbd = new System.Windows.Forms.FolderBrowserDialog();
                fbd.ShowDialog();

                if (!string.IsNullOrEmpty(fbd.SelectedPath))
                {
                    String s = fbd.SelectedPath + "\\GPU_TemperatureLoadFanSpeed.bmp";
                    String f = fbd.SelectedPath + "\\GPU_Frequency.bmp";
                    String v = fbd.SelectedPath + "\\GPU_Voltage.bmp";
                    String c = fbd.SelectedPath + "\\CPU_Usage.bmp";
                    String r = fbd.SelectedPath + "\\RAM_Usage.bmp";

                    // A single Yes/No question covers all five .bmp files. Answering No stops
                    // before any file is deleted.
                    if (File.Exists(c) || File.Exists(f) || File.Exists(s) || File.Exists(v) || File.Exists(r))
                    {
                        MessageBoxResult result = MessageBox.Show("File already exist, overwrite it?", "Confirmation",
                                                  MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    if (File.Exists(s))
                    {
                        File.Delete(s);
                    }

                    // If saving fails here, the file was already deleted in the step above, and
                    // the remaining charts are not saved.
                    MyWinChartGpuTemperature.SaveImage(s, ChartImageFormat.Bmp);


                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }

                    MyWinChartGpuFrequency.SaveImage(f, ChartImageFormat.Bmp);

                    if (File.Exists(v))
                    {
                        File.Delete(v);
                    }

                    MyWinChartGpuVoltage.SaveImage(v, ChartImageFormat.Bmp);

                    if (File.Exists(c))
                    {
                        File.Delete(c);
                    }

                    MyWinChartCpuUsage.SaveImage(c, ChartImageFormat.Bmp);


                    if (File.Exists(r))
                    {
                        File.Delete(r);
                    }

                    MyWinChartMemoryUsage.SaveImage(r, ChartImageFormat.Bmp);

                    MessageBox.Show("Export was completed successfully.", "Information",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error",
                           MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes every non-empty table into a single XML file.
        /// </summary>
        private void buttonXML_Click(object sender, RoutedEventArgs e)
        {
            // The dialog's own overwrite prompt is turned off, so the question below is the only
            // one the user sees. Deleting the file afterwards is required because the stream below
            // opens it with CreateNew, which throws if the file exists.
            try
            {
                var fbd = new System.Windows.Forms.SaveFileDialog();
                fbd.Filter = "XML (*.xml)|*.xml";
                fbd.OverwritePrompt = false;
                // The dialog result is not checked. Cancelling leaves FileName empty, so the
                // method ends without writing.
                fbd.ShowDialog();

                if (!string.IsNullOrEmpty(fbd.FileName))
                {
                    if (File.Exists(fbd.FileName))
                    {
                        MessageBoxResult result = MessageBox.Show("File already exist, overwrite it?", "Confirmation",
                                                  MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                        else
                        {
                            // The old file is removed before the new one is opened, so if writing
                            // then fails, the old contents are gone.
                            File.Delete(fbd.FileName);
                        }
                    }

                    // CreateNew combined with the delete above means the file is always written
                    // from empty, and no leftover bytes from a longer old file can remain.
                    using (System.IO.FileStream fs = new System.IO.FileStream(fbd.FileName,
                           System.IO.FileMode.CreateNew, System.IO.FileAccess.Write))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, Encoding.UTF8))
                        {
                            // Tables that are null (hidden tab) or that have no rows are left out.
                            // Copies of the tables are gathered into one DataSet, so the file holds
                            // a single document with one DocumentElement root, as a lone table has.
                            DataSet ds = new DataSet("DocumentElement");
                            if ((dataTableGrafTeplotyGPU != null) && (dataTableGrafTeplotyGPU.Rows.Count > 0))
                            {
                                // Copy keeps each table's TableName ("AMD_GPU", "CPU", "RAM"), so
                                // each row appears in the XML as an element with that name.
                                ds.Tables.Add(dataTableGrafTeplotyGPU.Copy());
                            }

                            if ((dataTableGrafVytizeniCPU != null) && (dataTableGrafVytizeniCPU.Rows.Count > 0))
                            {
                                ds.Tables.Add(dataTableGrafVytizeniCPU.Copy());
                            }

                            if ((dataTableGrafVyuzitiRAM != null) && (dataTableGrafVyuzitiRAM.Rows.Count > 0))
                            {
                                ds.Tables.Add(dataTableGrafVyuzitiRAM.Copy());
                            }

                            // The writer was opened with UTF8, so the XML is written in that
                            // encoding. If all three tables were skipped, the file holds only the
                            // empty root element.
                            ds.WriteXml(sw);
                            sw.Flush();                           
                        }
                    }
                    MessageBox.Show("Export was completed successfully.", "Information",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);   
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error",
                           MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes each non-null table to its own semicolon-separated file (GPU.csv, CPU.csv,
        /// RAM.csv) in a folder the user picks. Unlike the XML export, a table with no rows is
        /// still written, with only its header line.
        /// </summary>
        private void buttonXLS_Click(object sender, RoutedEventArgs e)
        {
            try
            {                             
                var fbd = new System.Windows.Forms.FolderBrowserDialog();
                // Cancelling the dialog leaves SelectedPath empty, so the method ends without
                // writing anything.
                fbd.ShowDialog();

                if (!string.IsNullOrEmpty(fbd.SelectedPath))
                {
                    String s = fbd.SelectedPath + "\\GPU.csv";
                    String c = fbd.SelectedPath + "\\CPU.csv";
                    String r = fbd.SelectedPath + "\\RAM.csv";

                    // One question covers all three files. Answering Yes lets each existing file
                    // be deleted below, but only for tables that are not null.
                    if (File.Exists(c) || File.Exists(s) || File.Exists(r))
                    {
                        MessageBoxResult result = MessageBox.Show("File already exist, overwrite it?", "Confirmation",
                                                  MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // A null table means that device's tab is hidden. No file is written for it,
                    // and an existing old GPU.csv is left untouched.
                    if (dataTableGrafTeplotyGPU != null)
                    {
                        if (File.Exists(s))
                        {
                            File.Delete(s);
                        }

                        // CreateNew throws if the file still exists, which is why the delete above
                        // comes first.
                        using (System.IO.FileStream fs = new System.IO.FileStream(s, System.IO.FileMode.CreateNew,
                           System.IO.FileAccess.Write))
                        {
                            // No encoding is given, so the StreamWriter writes UTF-8 without a
                            // byte order mark.
                            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fs))
                            {
                                StringBuilder sb = new StringBuilder();

                                // The header joins the column names with semicolons. Remove then
                                // drops the one trailing semicolon, so the header reads, for
                                // example,
                                // "Time;Temperature;FanSpeed;Load;GpuFrequency;MemFrequency;Voltage".
                                foreach (DataColumn column in dataTableGrafTeplotyGPU.Columns)
                                {
                                    sb.Append(column.ColumnName + ';');
                                }

                                sb.Remove(sb.Length - 1, 1);
                                sb.Append(Environment.NewLine);

                                // Each data value is followed by a semicolon, including the last
                                // one in the row. A data line therefore has one more separator
                                // than the header.
                                foreach (DataRow row in dataTableGrafTeplotyGPU.Rows)
                                {
                                    for (int i = 0; i < dataTableGrafTeplotyGPU.Columns.Count; i++)
                                    {
                                        // ToString formats dates and the double Voltage values
                                        // using the current culture, and DBNull cells become empty
                                        // fields.
                                        sb.Append(row[i].ToString() + ";");
                                    }

                                    sb.Append(Environment.NewLine);
                                }

                                // The whole file is built in memory first and written in one call,
                                // so a failure while building writes nothing into the new file.
                                writer.Write(sb.ToString());
                                writer.Flush();
                            }
                        }
                    }

                    // The CPU file has one column per core after Time. Cells left empty when a
                    // core had fewer samples come out as empty fields.
                    if (dataTableGrafVytizeniCPU != null)
                    {
                        if (File.Exists(c))
                        {
                             File.Delete(c);
                        }

                        using (System.IO.FileStream fs = new System.IO.FileStream(c, System.IO.FileMode.CreateNew,
                            System.IO.FileAccess.Write))
                        {
                            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fs))
                            {
                                StringBuilder sb = new StringBuilder();

                                foreach (DataColumn column in dataTableGrafVytizeniCPU.Columns)
                                {
                                    sb.Append(column.ColumnName + ';');
                                }

                                sb.Remove(sb.Length - 1, 1);
                                sb.Append(Environment.NewLine);

                                foreach (DataRow row in dataTableGrafVytizeniCPU.Rows)
                                {
                                    for (int i = 0; i < dataTableGrafVytizeniCPU.Columns.Count; i++)
                                    {
                                        sb.Append(row[i].ToString() + ";");
                                    }

                                    sb.Append(Environment.NewLine);
                                }

                                writer.Write(sb.ToString());
                                writer.Flush();
                            }
                        }
                    }

                    // The RAM file has two columns, Time and UsedMB, and is written the same way
                    // as the other files.
                    if (dataTableGrafVyuzitiRAM != null)
                    {
                        if (File.Exists(r))
                        {
                            File.Delete(r);
                        }

                        using (System.IO.FileStream fs = new System.IO.FileStream(r, System.IO.FileMode.CreateNew,
                            System.IO.FileAccess.Write))
                        {
                            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fs))
                            {
                                StringBuilder sb = new StringBuilder();

                                foreach (DataColumn column in dataTableGrafVyuzitiRAM.Columns)
                                {
                                    sb.Append(column.ColumnName + ';');
                                }

                                sb.Remove(sb.Length - 1, 1);
                                sb.Append(Environment.NewLine);

                                foreach (DataRow row in dataTableGrafVyuzitiRAM.Rows)
                                {
                                    for (int i = 0; i < dataTableGrafVyuzitiRAM.Columns.Count; i++)
                                    {
                                        sb.Append(row[i].ToString() + ";");
                                    }

                                    sb.Append(Environment.NewLine);
                                }

                                writer.Write(sb.ToString());
                                writer.Flush();
                            }
                        }
                    }

                    // The success message appears only after the last file has been written.
                    MessageBox.Show("Export was completed successfully.", "Information",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error",
                           MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs when the window closes. It asks the runtime not to call a finalizer for this window
        /// object, and any exception from that call is ignored.
        /// </summary>
        private void windowClosed(object sender, EventArgs e)
        {
            try
            {
                GC.SuppressFinalize(this);
            }
            catch
            {
                //ignore
            }
        }
    }
}
