using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// Represents an input audio device for all platforms. 
   /// In Windows this is a device that appears in the Control Panel's Sounds and Audio Devices Properties as 
   /// a Sound recording device. On Mac this is an input audio device in a list of all Audio Devices shown in 
   /// a System-wide preferences > sounds section.
   /// </summary>
   public class MicrophoneDevice : AudioDevice
   {
      // Members
      uint m_nEngineDeviceIndex;

      /// <summary>
      /// Creates a microphone from the engine's device object: name, GUID, built-in flag, default roles
      /// and the engine's index of the device
      /// </summary>
      internal unsafe MicrophoneDevice(webrtc.CMicrophoneDevice* pDevice)
         : base(FromEngineString(&pDevice->name), FromEngineString(&pDevice->guid), pDevice->builtIn,
               pDevice->defaultConsole, pDevice->defaultCommunications, pDevice->defaultMultimedia)
      {
         m_nEngineDeviceIndex = (uint)pDevice->index;
      }

      /// <summary>
      /// Both release hooks have empty bodies, so disposing a microphone releases nothing beyond
      /// what the base class does.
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
         // Each path wraps its hook in try/finally, so base.Dispose always runs even if the hook
         // throws. The bDisposing value is passed on unchanged.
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
} // namespace Galdevia.ClientServices.Media
