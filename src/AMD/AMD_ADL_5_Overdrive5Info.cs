namespace SystemMonitorII.AMD
{
    /// <summary>
    /// Třída pro informace o rozsazích hodnot GPU
    /// </summary>
    public class AMD_ADL_5_Overdrive5Info
    {
        /// <summary>
        /// Minimální frekvence GPU
        /// </summary>
        public int GpuFrequencyMin
        {

            get { return gpuFrequencyMin; }
            set { gpuFrequencyMin = value; }
        }

        /// <summary>
        /// Maximální frekvence GPU
        /// </summary>
        public int GpuFrequencyMax
        {

            get { return gpuFrequencyMax; }
            set { gpuFrequencyMax = value; }
        }

        /// <summary>
        /// minimální frekvence paměti GPU
        /// </summary>
        public int MemFrequencyMin
        {

            get { return memFrequencyMin; }
            set { memFrequencyMin = value; }
        }

        /// <summary>
        /// Maximální frekvence paměti
        /// </summary>
        public int MemFrequencyMax
        {

            get { return memFrequencyMax; }
            set { memFrequencyMax = value; }
        }

        /// <summary>
        /// Minimální napětí GPU
        /// </summary>
        public double VoltageMin
        {

            get { return voltageMin; }
            set { voltageMin = value; }
        }

        /// <summary>
        /// Maximální napětí GPU
        /// </summary>
        public double VoltageMax
        {

            get { return voltageMax; }
            set { voltageMax = value; }
        }

        /// <summary>
        /// Minimální rychlost ventilátoru v rpm
        /// </summary>
        public int FanSpeedMinRPM
        {

            get { return fanSpeedMinRPM; }
            set { fanSpeedMinRPM = value; }
        }

        /// <summary>
        /// Maximální rychlost ventilátoru v RPM
        /// </summary>
        public int FanSpeedMaxRPM
        {

            get { return fanSpeedMaxRPM; }
            set { fanSpeedMaxRPM = value; }
        }

        /// <summary>
        /// Minimální rychlost ventilátoru v procentech
        /// </summary>
        public int FanSpeedMinPercent
        {

            get { return fanSpeedMinPercent; }
            set { fanSpeedMinPercent = value; }
        }

        /// <summary>
        /// Maximální rychlost ventilátoru v procentech
        /// </summary>
        public int FanSpeedMaxPercent
        {

            get { return fanSpeedMaxPercent; }
            set { fanSpeedMaxPercent = value; }
        }

        /// <summary>
        /// Every range starts at -1, so a property that was never filled reads as -1 rather than 0;
        /// callers must treat -1 as "not known" and not as a real limit.
        /// </summary>
        private int gpuFrequencyMin = -1;
        private int gpuFrequencyMax = -1;
        private int memFrequencyMin = -1;
        private int memFrequencyMax = -1;
        /// <summary>
        /// Voltage uses double unlike the integer frequencies, but keeps the same -1 marker for an
        /// unset value.
        /// </summary>
        private double voltageMin = -1;
        private double voltageMax = -1;
        /// <summary>
        /// Fan limits are held twice, in RPM and in percent; either pair may stay at -1 when only
        /// the other unit was filled.
        /// </summary>
        private int fanSpeedMinRPM = -1;
        private int fanSpeedMaxRPM = -1;
        private int fanSpeedMinPercent = -1;
        private int fanSpeedMaxPercent = -1;
    }
}
