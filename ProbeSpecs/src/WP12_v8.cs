/*
 * Adds nothing to WP12_v7, since its parameterless constructor just calls the base.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Physics;

using System.Collections.Concurrent;

namespace ProbeSpecs
{
    public class WP12_v8 : WP12_v7
    {
        public WP12_v8():
            base()
        {  
        }
    }
}
