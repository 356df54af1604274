/*
 * Carries a percentage and message from a plugin's SendProgress to ReportProgress subscribers.
 */
using System;

namespace GeODinPluginEngine
{
    public class ReportProgressEventArgs : EventArgs
    {
        public int ProgressPercentage
        {
            get; set;
        }

        public string ProgressMessage
        {
            get; set;
        }
    }
}
