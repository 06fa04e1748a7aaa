using System;
using System.Threading;

namespace Wavemon
{
	/// <summary>
	/// Base for per-probe readings. It fetches them on connect, clears them on disconnect, and
	/// stops both once disposed.
	/// </summary>
	abstract public class ProbeDataRetriever : SerialDev.DeviceLogicalComponent, IDisposable
	{
		private int _probe_num;
		private bool _subscriptions_active;
		protected WavemonDevice wavemon { get { return _device as WavemonDevice; } }
		protected int probe_num { get { return _probe_num; } }

		public ProbeDataRetriever(int probe_num, WavemonDevice device)
			: base(device)
		{
			// device specific subclasses of ProbeDataRetriever must extend
			// the following properties with their own device-specific data
			ClearData();
			_probe_num = probe_num;
			wavemon.comms.OnConnected += new Action(comms_OnConnected);
			wavemon.comms.OnDisconnected += new Action(comms_OnDisconnected);
			_subscriptions_active = true;

			// if device is already connected, then schedule data retrieval
			if (wavemon.comms.is_connected)
				GetNonBlocking();
		}

		~ProbeDataRetriever()
		{
			Dispose();
		}

		public void Dispose()
		{
			// The flag makes a second Dispose, or the finalizer after Dispose, do nothing.
			if (_subscriptions_active)
			{
				_subscriptions_active = false;
				// A new delegate for the same method and instance compares equal, so this removes
				// the handler added in the constructor.
				wavemon.comms.OnConnected -= new Action(comms_OnConnected);
				wavemon.comms.OnDisconnected -= new Action(comms_OnDisconnected);
			}
		}

		// device specific subclasses of ProbeDataRetriever must implement
		// their own device-specific mechanism to retrieve device specific data
		abstract public bool GetBlocking();

		public void GetNonBlocking()
		{
			// it is assumed that multiple calls of this method cause no adverse
			// effects: e.g., the operation is blocking anyway, so the second
			// execution will wait for the first instead of concurrently tampering
			// with the same source values
			new Thread(new ThreadStart(GetBlockingIgnoreResult)).Start();
		}

		private void GetBlockingIgnoreResult()
		{
			// The connection is checked again on the new thread because it may have dropped since
			// the fetch was scheduled.
			if (wavemon.comms.is_connected)
				GetBlocking();
		}

		// device specific subclasses of ProbeDataRetriever must implement
		// their own device-specific way of removing the values stored in the
		// corresponding fields in this class
		abstract protected void ClearData();

		// communications event handlers
		private void comms_OnConnected()
		{
			GetNonBlocking();
		}

		private void comms_OnDisconnected()
		{
			// if coming back from a long absence, do not retain any previously retrieved data for display
			ClearData();
		}
	}
}
