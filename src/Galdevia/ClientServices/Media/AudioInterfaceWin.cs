using System;
using System.Collections.ObjectModel;
using System.Security;
using System.Security.Permissions;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;
namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// Windows implementation
   /// </summary>
   partial class AudioInterfaceWin : AudioInterface, IDisposable
   {
      /// <summary>
      /// Device change callback delegate type
      /// </summary>
      unsafe delegate void OnDeviceUpdatedDelegate();
      /// <summary>
      /// Device change notification delegate used to schedule the actual callback call
      /// </summary>
      unsafe delegate void OnDeviceUpdatedTimerProcDelegate(UInt32 uTimerID, UInt32 uMsg, UInt32 dwUser, UInt32 dw1, UInt32 dw2);
      /// <summary>
      /// To notify the application about changed devices.
      /// </summary>
      unsafe delegate void OnDeviceUpdatedNotifyAppDelegate();
      /// <summary>
      /// Audio engine
      /// </summary>
      unsafe galdevia.IAudioEngineInternal* m_pAudioEngine;

      /// <summary>
      /// Active microphone device
      /// </summary>
      MicrophoneDevice m_ActiveMicrophoneDevice;

      /// <summary>
      /// Currently active microphone device id in the internal structure
      /// </summary>
      int m_nActiveMicrophoneIndex;

      /// <summary>
      /// Active speaker device
      /// </summary>
      SpeakerDevice m_ActiveSpeakerDevice;

      /// <summary>
      /// Currently active speaker device id in the internal structure
      /// </summary>
      int m_nActiveSpeakerIndex;

      int m_nEventId;
      OnDeviceUpdatedDelegate m_OnDeviceUpdatedDelegate;
      /// <summary>
      /// Kept in fields so the delegates stay reachable as long as this object does. A delegate
      /// handed to native code as a callback must not be collected while it is still registered.
      /// </summary>
      OnDeviceUpdatedTimerProcDelegate m_OnDeviceUpdatedTimerProcDelegate;
      OnDeviceUpdatedNotifyAppDelegate m_OnDeviceUpdatedNotifyAppDelegate;
      /// <summary>
      /// Device change listener
      /// </summary>
      unsafe CAudioDeviceListener* m_pDeviceListener;
      uint m_unTimerID;

      System.Threading.Mutex m_timerMutex;

      /// <summary>
      /// Device update notification mutex
      /// </summary>
      System.Threading.Mutex m_collectionMutex;

      ObservableCollection< MicrophoneDevice > m_microphones;
      ReadOnlyObservableCollection< MicrophoneDevice > m_readOnlyMicrophones;

      ObservableCollection< SpeakerDevice > m_speakers;
      ReadOnlyObservableCollection< SpeakerDevice > m_readOnlySpeakers;

      /// <summary>
      /// Dispatcher object
      /// </summary>
      Dispatcher m_dispatcher;

      /// <summary>
      /// The DispatcherOperation object returned by Dispatcher.BeginInvoke call
      /// </summary>
      DispatcherOperation m_OnDeviceUpdatedNotifyAppOperation;

      /// <summary>
      /// Constructor
      /// </summary>
      AudioInterfaceWin()
      {
      }
      void Destroy()
      {
         Cleanup();
      }
      // AudioInterface Methods
      public virtual unsafe AudioFilePlayer createAudioFilePlayer(AudioFilePlayerListener pAudioFilePlayerListener)
      {
         // Each call creates a new player that shares this interface's engine pointer. The player
         // therefore relies on that engine staying alive while it is in use.
         return new AudioFilePlayerImpl((clientsdk.media.IAudioEngine*)m_pAudioEngine, pAudioFilePlayerListener);
      }
      /// <summary>
      /// Get the Microphones available in the system's audio device collection
      /// </summary>
      /// <returns>Collection of MicrophoneDevice objects</returns>
      public virtual ReadOnlyObservableCollection< MicrophoneDevice > Microphones
      {
         get 
         { 
            // Callers get a read-only view. Changes made to the underlying collection show
            // through, but callers cannot add or remove devices.
            return m_readOnlyMicrophones;
         }
      }
      /// <summary>
      /// Get the Speakers available in the system's audio device collection
      /// </summary>
      /// <returns>Collection of SpeakerDevice objects</returns>
      public virtual ReadOnlyObservableCollection< SpeakerDevice > Speakers
      {
         get
         {
            return m_readOnlySpeakers;
         }
      }

      /// <summary>
      /// Unregister for the device update event
      /// </summary>
      unsafe void UnRegisterForDeviceUpdates()
      {
         // Unregister the COM callback
         if( m_pDeviceListener != null )
         {
            // The native listener is removed first, so no new device callback can schedule a timer
            // after it has been stopped. Nulling the pointer makes a repeated call skip this step.
            NativeMethods.UnregisterDeviceListener( m_pDeviceListener, 0 );
            m_pDeviceListener = null;
         }

         // Stop the timer
         StopDeviceUpdateTimer();

         // Cancel any pending operation dispatching notification
         if( m_OnDeviceUpdatedNotifyAppOperation != null )
         {
            // Cancel any pending operation dispatching a notification to the application
            shutdownDispatcherOperation( m_OnDeviceUpdatedNotifyAppOperation );

            // DispatcherOperation may or may not implement IDisposable (Silverlight vs. WPF)
            IDisposable disposable = m_OnDeviceUpdatedNotifyAppOperation as IDisposable;
            // The "as" cast yields null when the operation is not disposable, and then the Dispose
            // call is skipped.
            if( disposable != null )
               disposable.Dispose();

            // Clearing the field makes a repeated call skip the cancel step.
            m_OnDeviceUpdatedNotifyAppOperation = null;
         }

         // This keeps the object reachable until the end of the method. Its finalizer therefore
         // cannot run while the native unregistration and cancellation above are in progress.
         GC.KeepAlive( this );
      }

      /// <summary>
      /// Checks if the specified speaker device is the currently active device
      /// </summary>
      /// <param name="device">Speaker device to compare</param>
      /// <returns>True if the specified speaker device is the currently active device</returns>
      bool IsActive(SpeakerDevice device)
      {
         // Returns false when either the given device or the active device is null. Otherwise it
         // matches on name and GUID.
         return device != null &&
            m_ActiveSpeakerDevice != null &&
            m_ActiveSpeakerDevice.Name == device.Name &&
            m_ActiveSpeakerDevice.GUID == device.GUID;
      }

      /// <summary>
      /// Checks if the specified microphone device is the currently active device
      /// </summary>
      /// <param name="device">Microphone device to compare</param>
      /// <returns>True if the specified microphone device is the currently active device</returns>
      bool IsActive(MicrophoneDevice device)
      {
         return device != null &&
            m_ActiveMicrophoneDevice != null &&
            m_ActiveMicrophoneDevice.Name == device.Name &&
            m_ActiveMicrophoneDevice.GUID == device.GUID;
      }
      public virtual MicrophoneDevice getActiveMicrophone() { throw new NotImplementedException(); }
      public virtual SpeakerDevice getActiveSpeaker() { throw new NotImplementedException(); }
      public virtual AutomaticGainControlMode getAutomaticGainControlMode() { throw new NotImplementedException(); }
      public virtual int getMicrophoneGain() { throw new NotImplementedException(); }
      public virtual int getSpeakerGain() { throw new NotImplementedException(); }
      public virtual bool getSpeakerMute() { throw new NotImplementedException(); }
      public virtual MicrophoneDevice getUserRequestedMicrophone() { throw new NotImplementedException(); }
      public virtual SpeakerDevice getUserRequestedSpeaker() { throw new NotImplementedException(); }
      public virtual VoIPConfiguration getVoIPConfiguration() { throw new NotImplementedException(); }
      public virtual bool isBluetoothActive() { throw new NotImplementedException(); }
      public virtual bool isBluetoothConnected() { throw new NotImplementedException(); }
      public virtual bool isMuted() { throw new NotImplementedException(); }
      public virtual bool mute(bool mute) { throw new NotImplementedException(); }
      public virtual void registerRecordPlayStatusListener(AudioRecordPlayStatusListener listener) { throw new NotImplementedException(); }
      public virtual void selectMicrophone(MicrophoneDevice device) { throw new NotImplementedException(); }
      public virtual void selectSpeaker(SpeakerDevice device) { throw new NotImplementedException(); }
      public virtual bool setAudioMuteListener(AudioMuteListener pListener) { throw new NotImplementedException(); }
      public virtual bool setAutomaticGainControlMode(AutomaticGainControlMode mode) { throw new NotImplementedException(); }
      public virtual bool setMicrophoneAudioLevelListener(LevelListener pListener) { throw new NotImplementedException(); }
      public virtual bool setMicrophoneGain(int nGain) { throw new NotImplementedException(); }
      public virtual bool setSpeakerGain(int nGain) { throw new NotImplementedException(); }
      public virtual bool setSpeakerMute(bool mute) { throw new NotImplementedException(); }
      public virtual void startBluetooth() { throw new NotImplementedException(); }
      public virtual void stopBluetooth() { throw new NotImplementedException(); }
      internal unsafe AudioInterfaceWin(galdevia.IAudioEngineInternal* pAudioEngine, Dispatcher dispatcher)
      {
         m_pAudioEngine = pAudioEngine;
         m_dispatcher = dispatcher;
      }
      void Cleanup() { }
      void StopDeviceUpdateTimer() { throw new NotImplementedException(); }
      void shutdownDispatcherOperation(DispatcherOperation dispatcherOperation) { throw new NotImplementedException(); }
      // Destructor (IDisposable.Dispose)
      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool bDisposing)
      {
         // Both branches call Cleanup, so it can also run on the finalizer thread. There, managed
         // objects referenced by this instance may already have been finalized.
         if (bDisposing)
         {
            // called from Dispose()
            Cleanup();
         }
         else
         {
            // called from destructor
            Cleanup();
         }
      }
      public void Dispose()
      {
         Dispose(true);
         // After an explicit Dispose, finalization is suppressed so Cleanup is not run again from
         // the destructor path.
         GC.SuppressFinalize(this);
      } 
   } // class AudioInterfaceWin

} // namespace Galdevia.ClientServices.Media
