using System.Collections.Generic;

namespace NGSolutionGlobals
{
    /// <summary>
    /// The statistics of one scanner, read from the scanner or from a statistics file.
    /// </summary>
    public class StatScanner
    {
        public StatScanner()
        {
            this.Statistics = new Dictionary<string, string>();
        }

        public string Model { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// The connected scanner the statistics come from; null for a file.
        /// </summary>
        public RSMScanner Scanner { get; set; }
        public bool IsSavedToPC { get; set; }
        /// <summary>
        /// Counter name to value, e.g. "Decodes" to "1024".
        /// </summary>
        public Dictionary<string, string> Statistics { get; private set; }
    }
}
