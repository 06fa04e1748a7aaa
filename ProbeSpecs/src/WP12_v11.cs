/*
 * Adds nothing to WP12_v8, since its constructor only calls the base one.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Physics;

namespace ProbeSpecs
{
    public class WP12_v11 : WP12_v8
    {
        public WP12_v11():
            base()
        {
        }
    }
}
