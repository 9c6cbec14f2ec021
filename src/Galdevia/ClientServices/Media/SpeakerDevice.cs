using System;
using System.Runtime.ExceptionServices;
namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// An audio output device
   /// </summary>
   public class SpeakerDevice : AudioDevice
   {
      // Members
      uint m_nEngineDeviceIndex;

      /// <summary>
      /// Creates a speaker from the engine's device object: name, GUID, built-in flag, default roles
      /// and the engine's index of the device
      /// </summary>
      internal unsafe SpeakerDevice(webrtc.CSpeakerDevice* pDevice)
         : base(FromEngineString(&pDevice->name), FromEngineString(&pDevice->guid), pDevice->builtIn,
               pDevice->defaultConsole, pDevice->defaultCommunications, pDevice->defaultMultimedia)
      {
         m_nEngineDeviceIndex = (uint)pDevice->index;
      }

      /// <summary>
      /// Both release hooks have empty bodies, so disposing a speaker releases nothing beyond the
      /// base class.
      /// </summary>
      void DestroyDevice()
      {
      }
      void FinalizeDevice()
      {
      }

      // Destructor (IDisposable.Dispose)
      [HandleProcessCorruptedStateExceptions]
      protected override void Dispose(bool bDisposing)
      {
         // The try/finally ensures base.Dispose runs even if the hook throws. The disposing flag
         // is forwarded as received.
         if (bDisposing)
         {
            try
            {
               DestroyDevice();
            }
            finally
            {
               base.Dispose(true);
            }
         }
         else
         {
            try
            {
               FinalizeDevice();
            }
            finally
            {
               base.Dispose(false);
            }
         }
      }
      // Internal Properties

      /// <summary>
      /// This is an internal index used by our internal device List, it is not meant to be used outside of this library.
      /// </summary>
      internal uint EngineDeviceIndex { get { return m_nEngineDeviceIndex; } }
   }
}
