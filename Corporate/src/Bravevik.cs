/*
 * Holds shared constants (company name, contact addresses, status colours) and three helpers.
 * CorporateLanDetected decides whether the program runs on the internal network: it probes the
 * folder of a signature file on a file share, retries once, then requires the file to be
 * reachable, hashed and matching a stored SHA-512 digest. Each failed step traces a reason and
 * leaves the result false. GetBravevikFolder builds the per-user base folder, and GetAppFolder
 * builds a subfolder under it, creating each folder when it is missing.
 */
using System;
using System.Drawing;
using System.IO;

namespace Corporate
{
	/// <summary>
	/// Bravevik global class and info.
	/// </summary>
	public partial class Bravevik
	{
		/// <summary>
		/// Class Company.
		/// </summary>
		public class Company
		{
			public static string NAME = "Bravevik";
			public static DateTime FOUNDATION_DATE = new DateTime(1997, 9, 19);
		}

		/// <summary>
		/// Class Contact.
		/// </summary>
		public class Contact
		{
			public static string PUBLIC_WEBSITE = "https://www.bravevik.example/";
			public static string PUBLIC_WEBSITE_RFSafety = "https://www.bravevik.example/rfsafety/";
		}

		/// <summary>
		/// Class Colors.
		/// </summary>
		public class Colors
		{
			public static Color CYLAVAN_ORANGE = Color.FromArgb(255, 87, 31);
			public static Color CYLAVAN_GRIS = Color.FromArgb(45, 57, 59);
			public static Color RUNNING = Color.YellowGreen;
			public static Color STOPPED = Color.OrangeRed;
			public static Color CONNECTED = Color.LightGreen;
			public static Color DISCONNECTED = Color.Coral;
			public static Color COMMS_BUSY = Color.LightSkyBlue;
			public static Color COMMS_IDLE = Color.LightGray;
			public static Color WRONG_DATA = Color.IndianRed;
		}

        /// <summary>
        /// Checks if the program is running over the Corporate LAN
        /// </summary>
        /// <returns><c>true</c> if corporate LAN file accessible.</returns>
        public static bool CorporateLanDetected()
        {
            // Filled by GetSha512 and read only when that call returns true.
            string sha512;

            bool res = false;
            // To avoid accidental program use outside of bravevik
            bool can_reach = FileSystem.Folder.IsReachable(System.IO.Path.GetDirectoryName(CORPORATE_LAN_SIGNATURE_FILE), 3000);
            // The first probe passes 3000 and the retry passes 750 after a 250 pause, so a share
            // that is down costs two probes before giving up.
            if (!can_reach)
            {
                Utils.DebugUtils.Trace("Bravevik.CorporateLanDetected - Cannot reach file server, retrying");
                Utils.Waiter.BlockingWait(250);
                can_reach = FileSystem.Folder.IsReachable(System.IO.Path.GetDirectoryName(CORPORATE_LAN_SIGNATURE_FILE), 750);
            }

            if (!can_reach)
            {
                Utils.DebugUtils.Trace("Bravevik.CorporateLanDetected - Failed to reach file server");
            }
            else if (!FileSystem.FileUtils.PathIsReachable(CORPORATE_LAN_SIGNATURE_FILE))
            {
                Utils.DebugUtils.Trace("Bravevik.CorporateLanDetected - Key file missing");
            }
            else if (!FileSystem.FileUtils.GetSha512(CORPORATE_LAN_SIGNATURE_FILE, out sha512))
            {
                Utils.DebugUtils.Trace("Bravevik.CorporateLanDetected - Failed to process key file");
            }
            else
            {              
                // The comparison ignores case, so an upper-case or lower-case hex digest matches
                // the stored lower-case one.
                if(string.Compare(sha512, CORPORATE_LAN_SIGNATURE_FILE_SHA512, true) != 0)
                {
                    Utils.DebugUtils.Trace("Bravevik.CorporateLanDetected - Key file is unknown or incorrect");
                }
                else
                {
                    res = true;
                }
            }
            return res;            
        }

        /// <summary>
        /// Static initializers run before the class is first used, so both values are set before
        /// CorporateLanDetected reads them.
        /// </summary>
        static string CORPORATE_LAN_SIGNATURE_FILE = @"\\fileserver.example\Tecnics\Informatica\signatura_xarxa_local\bravevik.jpg";
        static string CORPORATE_LAN_SIGNATURE_FILE_SHA512 = "07d6f975e46a5a61489079904b6a75168ed03779ec9cf1d2ab532fb16dc72c27bbd8a129a10631fc32dc721cde0e1e50d663c1932661c398438391f43351814e";

        /// <summary>
        /// Gets the common base directory to be used by all the bravevik apps
        /// to store their per user data
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetBravevikFolder()
		{
			// A creation failure is only reported, and the path is still returned, so callers can
			// receive a folder that does not exist.
			string folder = Path.Combine(Utils.OsUtils.GetUserFolder(), Bravevik.Company.NAME);
			try
			{
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
			}
			catch (Exception ex)
			{
				Utils.ExceptionUtils.ReportProblem(ex);
			}
			return folder;
		}

		/// <summary>
		/// Gets the app folder, as an SubFolder of GetBravevikFolder().
		/// </summary>
		/// <returns>System.String.</returns>
		public static string GetAppFolder()
		{
			// Get App Name
			string app_name = AppDomain.CurrentDomain.FriendlyName;
			// Removing ".vshost" lets a debug host process share its folder with the normal
			// executable, for example "Tool.vshost.exe" becomes "Tool.exe" and then "Tool". Only
			// the all-lower and all-upper spellings are removed.
			app_name = app_name.Replace(".vshost", string.Empty).Replace(".VSHOST", string.Empty);

			app_name = app_name.Replace(".exe", string.Empty).Replace(".EXE", string.Empty);

			app_name = app_name.Trim();
			// This drops whatever dotted suffix is left, so a name like "My.App" becomes "My".
			app_name = Path.GetFileNameWithoutExtension(app_name).Trim();

			// GetBravevikFolder runs first and creates the parent, so CreateDirectory below only
			// has to add the last level.
			string folder = Path.Combine(GetBravevikFolder(), app_name);
			try
			{
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
			}
			catch (Exception ex)
			{
				Utils.ExceptionUtils.ReportProblem(ex);
			}
			return folder;
		}
	}
}
