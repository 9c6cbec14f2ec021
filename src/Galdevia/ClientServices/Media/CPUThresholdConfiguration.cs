namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// CPU threhold configuration
    /// </summary>
    public class CPUThresholdConfiguration
    {
        private CPUThresholdType thresholdType;
        private int processCPUUsagePercent;
        private int totalCPUUsagePercent;
        private int numOfSamples;
        private int thresholdTriggerPercent;

        /// <summary>
        /// Initialize CPU threshold configuration.
        /// </summary>
        public CPUThresholdConfiguration()
        {
            // These fields are private and the class has no setters, so every instance keeps these
            // defaults: process 70 percent, total 85 percent, 20 samples, trigger 80 percent.
            thresholdType = CPUThresholdType.CPU_THRESHOLD_EXCEED1;
            processCPUUsagePercent = 70;
            totalCPUUsagePercent = 85;
            numOfSamples = 20;
            thresholdTriggerPercent = 80;
        }

        // Read by the video interface, which hands the values to the engine.
        internal CPUThresholdType ThresholdType { get { return thresholdType; } }
        internal int ProcessCPUUsagePercent { get { return processCPUUsagePercent; } }
        internal int TotalCPUUsagePercent { get { return totalCPUUsagePercent; } }
        internal int NumOfSamples { get { return numOfSamples; } }
        internal int ThresholdTriggerPercent { get { return thresholdTriggerPercent; } }
    };
}
