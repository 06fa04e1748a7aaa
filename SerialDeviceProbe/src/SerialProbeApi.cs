/*
 * Builds probe command objects from an assembly named at construction. The constructor scans that
 * assembly once. It records, for each command interface, the parameterless constructor of the
 * first Command-derived type that implements it. Each GetCmd… method then creates a new instance
 * and fills its parameters, either through the shared probe-number interface or through the
 * command's own SetParams. It returns the instance as a Command, or false when no type was
 * registered for that interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommProtocol;
using System.Reflection;
using Utils;
using ProbeSpecs;

namespace SerialDeviceProbe {
    public class SerialProbeApi {
        /// <summary>
        /// Keyed by the exact interface type. A missing key means the commands assembly offers no
        /// such command, and the matching factory returns false.
        /// </summary>
        private Dictionary<Type, ConstructorInfo> _constructors = null;

        internal SerialProbeApi(string cmd_assembly_name) {
            // Outside the try block, so a failure to load the assembly reaches the caller instead
            // of being reported here.
            Assembly asse = Assembly.Load(cmd_assembly_name);
            // Only interfaces listed here are ever registered. A new command interface must be
            // added to this list before GetCmd can find it.
            Type[] interfaces = new Type[] {
                typeof(ISerialProbeApiAdjustmentGetCmd), typeof(ISerialProbeApiAdjustmentSetCmd),
                typeof(ISerialProbeApiSerialSetCmd), typeof(ISerialProbeApiDateSetCmd), typeof(ISerialProbeApiClassSetCmd), typeof(ISerialProbeApiVersionSetCmd), 
                typeof(ISerialProbeApiOffsetGetCmd), typeof(ISerialProbeApiInfoGetCmd),
                typeof(ISerialProbeApiCorrectionFactorsGet),  typeof(ISerialProbeApiCorrectionFactorsSet)
            };
            ConstructorInfo ctor = null;

            DebugUtils.Trace(string.Format("{0} - Loading commands from {1}", GetType().Name, cmd_assembly_name));
            _constructors = new Dictionary<Type, ConstructorInfo>();

            try {
                Type[] allTypes = asse.GetTypes();
                _constructors = new Dictionary<Type, ConstructorInfo>();

                for (int i = 0; i < interfaces.Length; i++) {
                    bool found = false;
                    // The search stops at the first match, so if several types implement one
                    // interface, the one earliest in GetTypes order is used.
                    for (int j = 0; j < allTypes.Length && !found; j++) {
                        // The Command base is required because every factory casts the created
                        // object to Command.
                        if (DotNetUtils.IsDerivedClass(typeof(Command), allTypes[j]) &&
                            allTypes[j].GetInterfaces().Contains(interfaces[i])) {
                            // Type.EmptyTypes selects a public constructor taking no arguments,
                            // which GetCmd later invokes with an empty argument array.
                            ctor = allTypes[j].GetConstructor(Type.EmptyTypes);
                            // A matching type without that constructor throws. The catch below
                            // then ends the scan, so entries added before it stay and later
                            // interfaces stay unregistered.
                            if (ctor != null) {
                                _constructors.Add(interfaces[i], ctor);
                                DebugUtils.Trace(string.Format("{0} - Class {1} implements interface {2}", GetType().Name, allTypes[j].Name, interfaces[i].Name));
                                found = true;
                            } else
                                throw new Exception(string.Format("{0}: commands used by {1} must implement a constructor with no parameters", GetType().Name, GetType().Name));
                        }
                    }
                    // A missing implementation is only traced. The API still works, and just that
                    // factory returns false.
                    if (!found)
                        DebugUtils.Trace(string.Format("{0} - Warning! No class implements interface {1}", GetType().Name, interfaces[i].Name));
                }
            } catch (Exception ex) {
                // The exception is reported, not rethrown, so the object is still built with
                // whatever map was filled so far.
                ExceptionUtils.ReportProblem(ex);
            }
        }

        /// <summary>
        /// Example: with a registered adjustment-get class, GetCmdAdjustmentGet(2, out c) creates
        /// it, calls SetParams(2) and returns true with c set. Otherwise c is null and the result
        /// is false.
        /// </summary>
        internal bool GetCmdAdjustmentGet(int probe_num, out Command result) {
            result = null;
            ISerialProbeApiAdjustmentGetCmd temp;
            if (GetCmdWithProbeNum<ISerialProbeApiAdjustmentGetCmd>(probe_num, out temp))
                result = (Command) temp;
            return result != null;
        }

        internal bool GetCmdProbeCorrectionFactorsGet(int probe_num, out Command result) {
            result = null;
            ISerialProbeApiCorrectionFactorsGet temp;
            if(GetCmdWithProbeNum<ISerialProbeApiCorrectionFactorsGet>(probe_num, out temp))
                result = (Command)temp;
            return result != null;
        }

        internal bool GetCmdOffsetGet(int probe_num, out Command result) {
            result = null;
            ISerialProbeApiOffsetGetCmd temp;
            if (GetCmdWithProbeNum<ISerialProbeApiOffsetGetCmd>(probe_num, out temp))
                result = (Command)temp;
            return result != null;
        }

        internal bool GetCmdProbeInfoGet(int probe_num, out Command result) {
            result = null;
            ISerialProbeApiInfoGetCmd temp;
            if (GetCmdWithProbeNum<ISerialProbeApiInfoGetCmd>(probe_num, out temp))
                result = (Command)temp;
            return result != null;
        }

        internal bool GetCmdAdjustmentSet(int probe_num, ProbeAdjustment adjustments, out Command result) {
            result = null;
            ISerialProbeApiAdjustmentSetCmd temp;
            // Set commands go through plain GetCmd because their SetParams take extra arguments
            // that the probe-number path cannot supply.
            if (GetCmd<ISerialProbeApiAdjustmentSetCmd>(out temp)) {
                temp.SetParams(probe_num, adjustments);
                result = (Command)temp;
            }
            return result != null;
        }

        internal bool GetCmdProbeCorrectionFactorsSet(int probe_num, ProbeCorrectionFactors correction_factors, out Command result) {
            result = null;
            ISerialProbeApiCorrectionFactorsSet temp;
            if(GetCmd<ISerialProbeApiCorrectionFactorsSet>(out temp)) {
                temp.SetParams(probe_num, correction_factors);
                result = (Command)temp;
            }
            return result != null;
        }

        internal bool GetCmdSerialSet(int probe_num, string serial, out Command result) {
            result = null;
            ISerialProbeApiSerialSetCmd temp;
            if (GetCmd<ISerialProbeApiSerialSetCmd>(out temp)) {
                temp.SetParams(probe_num, serial);
                result = (Command) temp;
            }
            return result != null;
        }

        internal bool GetCmdDateSet(int probe_num, string date, out Command result) {
            result = null;
            ISerialProbeApiDateSetCmd temp;
            if (GetCmd<ISerialProbeApiDateSetCmd>(out temp)) {
                temp.SetParams(probe_num, date);
                result = (Command)temp;
            }
            return result != null;
        }

        internal bool GetCmdClassSet(int probe_num, uint clazz, out Command result) {
            result = null;
            ISerialProbeApiClassSetCmd temp;
            if (GetCmd<ISerialProbeApiClassSetCmd>(out temp)) {
                temp.SetParams(probe_num, clazz);
                result = (Command)temp;
            }
            return result != null;
        }

        internal bool GetCmdVersionSet(int probe_num, uint version, out Command result) {
            result = null;
            ISerialProbeApiVersionSetCmd temp;
            if (GetCmd<ISerialProbeApiVersionSetCmd>(out temp)) {
                temp.SetParams(probe_num, version);
                result = (Command)temp;
            }
            return result != null;
        }

        /// <summary>
        /// Creates T, then sets the probe number through the base interface. If the instance does
        /// not implement it, the method returns false and callers leave their Command result null.
        /// </summary>
        private bool GetCmdWithProbeNum<T>(int probe_num, out T result) {
            bool found = false;
            if (GetCmd<T>(out result)) {
                ISerialProbeApiCmdOnlyProbeNum temp = result as ISerialProbeApiCmdOnlyProbeNum;
                if (temp != null) {
                    temp.SetParams(probe_num);
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Each call invokes the stored constructor again, so every request gets its own command
        /// object. Asking for an unlisted type, such as the base interface itself, finds no key and
        /// returns false.
        /// </summary>
        private bool GetCmd<T>(out T result)  {
            ConstructorInfo ctor;
            bool res = false;

            result = default(T);
            if (_constructors.TryGetValue(typeof(T), out ctor)) {
                // The cast holds because a type is registered only after GetInterfaces showed it
                // implements this interface.
                result = (T) ctor.Invoke(new object[]{});
                res = result != null;
            }
            return res;
        }
    }
}
