using System;
using System.Collections.Generic;

using SerialDev;
using WavemonCommands;

namespace Wavemon
{
    /// <summary>
    /// Retrieves and saves alarm thresholds from and to a Probe
    /// </summary>
    public class ProbeConfAlarms : ProbeDataRetriever, IDisposable
	{

        private List<float> _values;
		public List<float> values { get { return _values; } }


        
        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="probe_num">Probe number</param>
		/// <param name="device">Reference to the Wavemon Device</param>
		public ProbeConfAlarms( int probe_num, WavemonDevice device ) : base( probe_num, device )
        {
		}
        
        #region -------------------- Public Methods --------------------
		/// <summary>
		/// Retrieves the current alarm settings. Blocking.
		/// </summary>
		/// <returns>True on success</returns>
		public override bool GetBlocking()
		{
			bool res = false;
			ReplyProbeAlarmLevelsGet reply;

			//Send command and wait for notifications
			if( RunOperationBlocking( new CommandProbeAlarmLevelsGet( this.probe_num ), out reply ) == TransactionResult.Ok )
			{
				// Index 0 is alarm_0, index 1 alarm_1, matching SetBlocking.
				_values = new List<float>();
				_values.Add( reply.alarm_0 );
				_values.Add( reply.alarm_1 );
				res = true;
			}
	        
			// Raised even when the transaction fails, so listeners also run after a failed read
			// and see the previous list unchanged.
			RaiseDataUpdatedEvent();
			return res;
		}


		/// <summary>
		/// Sets new alarm levels
		/// </summary>
		/// <param name="new_alarms">List of alarm levels to set</param>
		/// <returns>True on success</returns>
		public bool SetBlocking( List<float> new_alarms )
		{
            ReplyProbeAlarmLevelsSet reply;

			bool res = false;
			// Anything but exactly two levels sends nothing and returns false; a null list throws
			// here.
			if( new_alarms.Count == 2 
                //Send command and wait for validation
				&& RunOperationBlocking( new CommandProbeAlarmLevelsSet( this.probe_num, new_alarms[0], new_alarms[1] ), out reply ) == TransactionResult.Ok )
			{
				// Keeps the levels the reply confirms, not the requested ones, in a new list, so
				// lists already taken from values keep their old contents.
				_values = new List<float>();
				_values.Add( reply.alarm_0 );
				_values.Add( reply.alarm_1 );
                RaiseDataUpdatedEvent();
				res = true;
			}

			return res;
		    
		}
		#endregion


		#region -------------------- Protected Methods --------------------
		/// <summary>
		/// Clears data
		/// </summary>
		protected override void ClearData()
		{
			_values = new List<float>();
		}
		#endregion
	}
}
