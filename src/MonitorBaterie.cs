/*
 * Reads the Windows Forms PowerStatus to report charge percentage, charge state, remaining time
 * and whether the machine runs on mains power. Each getter returns a fixed fallback when the read
 * throws.
 */
using System.Windows.Forms;

namespace SystemMonitorII
{
    public class MonitorBaterie
    {

        public MonitorBaterie()
        { }

        public int NabitoProcent()
        {
            try
            {
                // BatteryLifePercent is a fraction from 0 to 1. For example, 0.57 × 100 = 57; the
                // cast truncates.
                return (int)(SystemInformation.PowerStatus.BatteryLifePercent * 100);
            }
            catch 
            {
                return 0;
            }
        }


        public string ChargeStatus()
        {
            try
            {
                return SystemInformation.PowerStatus.BatteryChargeStatus.ToString();
            }
            catch 
            {
                return "";
            }
        }

        public string ZbyvajiciCas()
        {

            string Vysledek;
            try
            {
                // The value is in seconds. For example, 5400 gives 1 h and 5400 % 3600 = 1800 / 60
                // = 30 min. An unknown time of -1 prints as "0 h, 0 min".
                int celkovyCasVteriny = SystemInformation.PowerStatus.BatteryLifeRemaining;
                int celkemHodin = celkovyCasVteriny / 3600;

                Vysledek = celkemHodin.ToString() + " h, " + ((celkovyCasVteriny % 3600) / 60).ToString() + " min";
                
            }
            catch 
            {
                Vysledek = "Read Error";
            }
            return Vysledek;
        }

        public bool NapajenoZeSite()
        {
            try
            {
                // A remaining time of -1 is taken to mean mains power; a failed read also reports
                // true.
                if (SystemInformation.PowerStatus.BatteryLifeRemaining == -1) return true;
                else return false;
            }
            catch
            {
                return true;
            }
        }
    }
}
