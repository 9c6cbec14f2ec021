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
    };
}
