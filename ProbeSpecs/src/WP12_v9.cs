/*
 * Adds nothing to WP12_v6, since its parameterless constructor only calls the base.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Physics;

using System.Collections.Concurrent;

namespace ProbeSpecs
{
    public class WP12_v9 : WP12_v6
    {
        public WP12_v9()
            : base()
        { 
        }
    }
}
