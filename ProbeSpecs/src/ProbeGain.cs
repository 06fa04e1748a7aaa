/*
 * Records a probe gain setting as a level, a count of levels and a mode, all fixed at
 * construction. The parameterless constructor uses level −1, count −1 and mode Invalid to mark the
 * gain as unknown.
 */
using System;

namespace ProbeSpecs
{
    public class ProbeGain
    {    
        protected int _level = -1;
        protected Int32 _level_count = -1;
        protected ProbeSpecs.Probes.GainMode _mode = Probes.GainMode.Invalid;

        public int level {get {return _level;}}
        public Int32 level_count { get { return _level_count; } }
        public ProbeSpecs.Probes.GainMode mode {get {return _mode;}}

        public ProbeGain() {
            _level = -1;
            _level_count = -1;
            _mode = Probes.GainMode.Invalid;
        }

        public ProbeGain(int gain_, Int32 gain_count_, ProbeSpecs.Probes.GainMode mode_) {
            _level = gain_;
            _level_count = gain_count_;
            _mode = mode_;
        }
    }
}
