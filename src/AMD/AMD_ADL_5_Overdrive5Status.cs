using System;

namespace SystemMonitorII.AMD
{
   /// <summary>
   /// Derives from EventArgs so one GPU reading can be passed straight to an event handler and also
   /// stored as a benchmark sample.
   /// </summary>
   public class AMD_ADL_5_Overdrive5Status : EventArgs
    {
       /// <summary>
       /// Získání hodnoty teploty GPU
       /// </summary>
       public int Temperature
       {
           get { return temperature; }
           set { temperature = value; }
       }

       /// <summary>
       /// Získání hodnoty frekvence GPU
       /// </summary>
       public int GpuFrequency
       {
           get { return gpuFrequency; }
           set { gpuFrequency = value; }
       }

       /// <summary>
       /// Získání hodnoty frekvence paměti GPU
       /// </summary>
       public int MemFrequency
       {
           get { return memFrequency; }
           set { memFrequency = value; }
       }

       /// <summary>
       /// Získání hodnoty zatížení GPU
       /// </summary>
       public int GpuUtilization
       {
           get { return gpuUtilization; }
           set { gpuUtilization = value; }
       }

       /// <summary>
       /// Získání hodnoty napětí
       /// </summary>
       public double Voltage
       {
           get { return voltage; }
           set { voltage = value; }
       }

       /// <summary>
       /// Rychlost ventilátoru
       /// </summary>
       public int FanSpeed
       {
           get { return fanSpeed; }
           set { fanSpeed = value; }
       }

       /// <summary>
       /// Typ záznamu FanSpeed
       /// </summary>
       public int FanSpeedType
       {
           get { return fanSpeedType; }
           set { fanSpeedType = value; }
       }

       /// <summary>
       /// All readings start at -1, so a sample whose field was never set reads as -1; consumers
       /// averaging or plotting samples must skip -1 rather than count it as zero.
       /// </summary>
       private int temperature = -1;
       private int gpuFrequency = -1;
       private int memFrequency = -1;
       private int gpuUtilization = -1;
       private double voltage = -1;
       private int fanSpeed = -1;
       /// <summary>
       /// Tells which unit FanSpeed was recorded in; -1 means no fan reading was taken.
       /// </summary>
       private int fanSpeedType = -1;
    }
}
