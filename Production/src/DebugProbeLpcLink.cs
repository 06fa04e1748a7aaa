/*
 * Drives an LPC-Link debug probe through external command-line tools kept in an LpcLink folder
 * beside the entry executable. Prepare kills leftover tool processes, runs a boot script chosen by
 * a subclass through cmd.exe, and blocks until that script ends. Burn copies the device flash
 * driver into the toolkit's Flash subfolder, then starts the flash tool and returns without
 * waiting for it. Each child's Exited event raises the base class's prepare-finished or
 * burn-finished notification, and after a burn Stop kills the probe tools by process name.
 * Standard output and error of both children go to proc_DataReceived.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Utils;

namespace Production
{
    public abstract class DebugProbeLpcLink : DebugProbe
    {
        private const string FOLDER_FLASHING_TOOLKIT = "LpcLink";
        private const string SUBFOLDER_FLASH_DRIVERS = "Flash";
        /// <summary>
        /// Stop uses only the name of this path, without its folder or extension.
        /// </summary>
        private const string EXE_DEBUGGER = "tools/arm-none-eabi-gdb.exe";
        private const string EXE_FLASH_TOOL = "crt_emu_cm_redlink.exe";
        private const string EXE_PROBE_SERVER = "redlinkserv.exe";

        /// <summary>
        /// Set once in the constructor to the LpcLink folder. It is the working directory for the
        /// flash tool and the start directory for the boot script.
        /// </summary>
        private string _toolkit_path = string.Empty;
        /// <summary>
        /// Must be an existing file when Burn runs; it is copied into the toolkit before flashing.
        /// </summary>
        private string _path_device_flash_driver = string.Empty;
        /// <summary>
        /// Burn checks this with Directory.Exists, so it must be a folder; it is passed to the
        /// flash tool after -x.
        /// </summary>
        private string _path_device_flash_description = string.Empty;




        public DebugProbeLpcLink(
            uint vid_,
            uint pid_,
            string path_device_flash_driver,
            string path_device_flash_description
            )
            : base(vid_, pid_)
        {
            // The toolkit is found relative to the directory of the process's entry executable,
            // not the current working directory.
            this._toolkit_path = Path.Combine(
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                DebugProbeLpcLink.FOLDER_FLASHING_TOOLKIT
                );

            this._path_device_flash_description = path_device_flash_description;
            this._path_device_flash_driver = path_device_flash_driver;
        }


        /// <returns>
        /// True if path found. Else False.
        /// </returns>
        public static bool GetDriverInstallerPath(out string driver_path)
        {
            // driver_path is set even when the file is missing, so a caller can still report the
            // expected location.
            driver_path =
                Path.Combine(
                    Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                    "LpcLink/LpcLink2WindowsDrivers/lpc_driver_setup.exe"
                    );

            return File.Exists(driver_path);
        }


        /// <returns>
        /// True if success
        /// </returns>
        public bool Prepare(string server_boot_script_file)
        {
            bool ret = false;
            
            DebugUtils.Trace("DebugProbeLpcLink - Prepare starts");

            // Killing any running debugger, flash tool or probe server first means the boot script
            // starts against a free probe.
            Stop(); // make sure no probe processes exists

            Process proc = new Process();

            proc.StartInfo.FileName = @"C:\WINDOWS\SYSTEM32\CMD.EXE";
            // With toolkit C:\App\LpcLink and script boot_link2.cmd this gives: cmd /c start
            // "Setting up" /d "C:\App\LpcLink" /WAIT "boot_link2.cmd". The first quoted argument
            // is start's window title, so the quoted script is not mistaken for one. /WAIT keeps
            // cmd alive until the script ends, which is what lets WaitForExit below block on the
            // script itself.
            proc.StartInfo.Arguments = 
                "/c start " + 
                "\"Setting up\"" +
                " /d " + "\"" + _toolkit_path + "\"" +
                " /WAIT " +
                "\"" + server_boot_script_file + "\"";

            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;

            proc.EnableRaisingEvents = true;
            proc.ErrorDataReceived += new DataReceivedEventHandler(proc_DataReceived);
            proc.OutputDataReceived += new DataReceivedEventHandler(proc_DataReceived);

            proc.Exited += new System.EventHandler(proc_prepareExited);

            if (proc.Start())
            {
                // Asynchronous reads must begin after Start; they keep the redirected pipes
                // drained so the child cannot stall on a full buffer.
                proc.BeginErrorReadLine();
                proc.BeginOutputReadLine();

                proc.WaitForExit();
                // Success here means only that cmd started and has exited; its exit code is not
                // inspected.
                ret = true;
            }

            if (ret)
            {
                DebugUtils.Trace(string.Format("DebugProbe {0} - Prepare ok", this.name));
            }
            else
            {
                DebugUtils.Trace(string.Format("DebugProbe {0} - Prepare ERROR", this.name));
            }
            return ret;
        }
        

        /// <summary>
        /// Returns true once the flash tool has started; the outcome arrives later through
        /// proc_BurnThreadExit. It returns false when the inputs are missing, the driver copy is
        /// absent, or the process fails to start.
        /// </summary>
        public override bool Burn(string firmware_file_path)
        {
            Process proc = new Process();
            bool ret = false;

            if (!Directory.Exists(_path_device_flash_description)
                || !File.Exists(_path_device_flash_driver)
                )
            {               
                DebugUtils.Trace(string.Format("DebugProbe {0} - Burn ERROR - Missing required files", this.name));
            }
            else
            {
                // copy driver file to 'Flash' folder.
                string flash_driver_copy = string.Empty;
                try
                {
                    flash_driver_copy = Path.Combine(_toolkit_path, DebugProbeLpcLink.SUBFOLDER_FLASH_DRIVERS);
                    if (!Directory.Exists(flash_driver_copy))
                    {
                        Directory.CreateDirectory(flash_driver_copy);
                    }

                    flash_driver_copy = Path.Combine(
                        flash_driver_copy,
                        Path.GetFileName(_path_device_flash_driver));

                    // Overwrite is on, so a driver left by an earlier burn is replaced.
                    File.Copy(_path_device_flash_driver, flash_driver_copy, true); 
                }
                catch (Exception ex)
                {
                    ExceptionUtils.ReportProblem(ex);
                }


                // This also covers an exception thrown before the path was built, when
                // flash_driver_copy is still empty and File.Exists returns false.
                if (!File.Exists(flash_driver_copy))
                {
                    DebugUtils.Trace(string.Format("DebugProbe {0} - Burn ERROR -  Failed to copy driver to its required place", this.name));
                }
                else
                {
                    proc.StartInfo.FileName = Path.Combine(_toolkit_path, DebugProbeLpcLink.EXE_FLASH_TOOL);
                    // Part and vendor are fixed in the command line, so every subclass flashes the
                    // same target. The driver is passed by file name only, which refers to the
                    // copy placed in the Flash subfolder. Each path is quoted so that spaces
                    // survive.
                    proc.StartInfo.Arguments = @"-g --debug 2 -p LPC4357 --vendor NXP --flash-hashing --flash-load-exec "
                        + "\"" + firmware_file_path + "\""
                        + " --flash-driver \"" + Path.GetFileName(_path_device_flash_driver) + "\""
                        + " -x " + "\"" + _path_device_flash_description + "\"";
                    proc.StartInfo.WorkingDirectory = _toolkit_path;
                    

                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.UseShellExecute = false;

                    proc.EnableRaisingEvents = true;
                    proc.ErrorDataReceived += new DataReceivedEventHandler(proc_DataReceived);
                    proc.OutputDataReceived += new DataReceivedEventHandler(proc_DataReceived);
                    proc.Exited += new System.EventHandler(proc_BurnThreadExit);

                    if (!proc.Start())
                    {
                        DebugUtils.Trace(string.Format("DebugProbe {0} - Burn ERROR -  Failed to start crt_emu_cm_redlink.exe", this.name));
                    }
                    else
                    {
                        proc.BeginErrorReadLine();
                        proc.BeginOutputReadLine();

                        ret = true;

                        DebugUtils.Trace(string.Format("DebugProbe {0} - Burn started", this.name));
                    }
                }
            }

            return ret;
        }


        /// <returns>Success</returns>
        public override bool Stop()
        {
            bool success = true;
            // GetProcessesByName expects names without an extension. For example,
            // tools/arm-none-eabi-gdb.exe becomes arm-none-eabi-gdb.
            string[] proc_names = {
                                    Path.GetFileNameWithoutExtension(DebugProbeLpcLink.EXE_DEBUGGER),
                                    Path.GetFileNameWithoutExtension(DebugProbeLpcLink.EXE_FLASH_TOOL),
                                    Path.GetFileNameWithoutExtension(DebugProbeLpcLink.EXE_PROBE_SERVER),
                                };


            foreach (string pname in proc_names)
            {
                // This matches every process with that name on the machine, not only those started
                // by this object.
                Process[] pc = Process.GetProcessesByName(pname);
                foreach (Process proc in pc)
                {
                    try
                    {
                        proc.Kill();
                    }
                    catch (Exception ex)
                    {
                        // One failed kill makes the result false, but the remaining processes are
                        // still attempted.
                        success = false;
                        DebugUtils.Trace(string.Format("DebugProbe {0} - Stop() ERROR - Failed to stop process {1}", this.name, pname));
                        ExceptionUtils.ReportProblem(ex);
                    }
                }
            }

            return success;
        }


        /// <summary>
        /// Runs when the flash tool exits. It raises the finished notification first, then Stop
        /// kills any remaining tool processes.
        /// </summary>
        private void proc_BurnThreadExit(object sender, EventArgs e)
        {
            base.RaiseDebugProbeBurnFinished();
            Stop();
        }
        
        
        private void proc_prepareExited(object sender, EventArgs e)
        {
            this.RaiseDebugProbePrepareFinished();
        }



    } // class
}
