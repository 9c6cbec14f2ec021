/*
 * Callbacks for background replacement: high CPU load, failure, and person detection.
 */
using System.Runtime.InteropServices;
namespace Galdevia.ClientServices.Media
{
	public interface BackgroundReplacementListener
	{
		void onHighCPU();

		void onFailed();

		/// <summary>
		/// The flag crosses the interop boundary as a one-byte boolean.
		/// </summary>
		void onPersonDetected([MarshalAs(UnmanagedType.U1)] bool isPersonPresent);
	}
}
