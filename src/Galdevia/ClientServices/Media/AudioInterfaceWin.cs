using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Security.Permissions;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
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
      /// Microphone the user asked for last through selectMicrophone
      /// </summary>
      MicrophoneDevice m_UserRequestedMicrophoneDevice;

      /// <summary>
      /// Speaker the user asked for last through selectSpeaker
      /// </summary>
      SpeakerDevice m_UserRequestedSpeakerDevice;

      /// <summary>
      /// Proxy through which the engine calls the microphone level listener (null when there is none)
      /// </summary>
      unsafe CLevelListenerProxy* m_pLevelListenerProxy;

      /// <summary>
      /// Proxy through which the engine calls the mute listener (null when there is none)
      /// </summary>
      unsafe CAudioMuteListenerProxy* m_pMuteListenerProxy;

      /// <summary>
      /// Time in ms the device update timer waits, so a burst of device changes gives one refresh
      /// </summary>
      const uint DeviceUpdateDelay = 200;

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
      /// <summary>
      /// Constructor: fills the device collections from the engine and listens for device changes
      /// </summary>
      /// <param name="pAudioEngine">Audio engine</param>
      /// <param name="dispatcher">Dispatcher on whose thread the collections change</param>
      internal unsafe AudioInterfaceWin(galdevia.IAudioEngineInternal* pAudioEngine, Dispatcher dispatcher)
      {
         m_pAudioEngine = pAudioEngine;
         m_dispatcher = dispatcher;
         m_timerMutex = new System.Threading.Mutex();
         m_collectionMutex = new System.Threading.Mutex();

         m_OnDeviceUpdatedDelegate = OnDeviceUpdated;
         m_OnDeviceUpdatedTimerProcDelegate = OnDeviceUpdatedTimerProc;
         m_OnDeviceUpdatedNotifyAppDelegate = OnDeviceUpdatedNotifyApp;

         m_microphones = new ObservableCollectionEx< MicrophoneDevice >();
         m_readOnlyMicrophones = new ReadOnlyObservableCollection< MicrophoneDevice >( m_microphones );
         m_speakers = new ObservableCollectionEx< SpeakerDevice >();
         m_readOnlySpeakers = new ReadOnlyObservableCollection< SpeakerDevice >( m_speakers );

         // The listener is registered before the first fill, so no device change is missed
         m_pDeviceListener = NativeMethods.RegisterDeviceListener( m_pAudioEngine, Marshal.GetFunctionPointerForDelegate( m_OnDeviceUpdatedDelegate ) );
         OnDeviceUpdatedNotifyApp();

         GC.KeepAlive( this );
      }

      /// <summary>
      /// Called by the engine's device listener when a device is added or removed. Devices change
      /// in bursts, so each call restarts a one-shot timer and the refresh waits for the burst's end.
      /// </summary>
      void OnDeviceUpdated()
      {
         m_timerMutex.WaitOne();
         try
         {
            StopDeviceUpdateTimer();
            m_unTimerID = Module1.timeSetEvent( DeviceUpdateDelay, 0, Marshal.GetFunctionPointerForDelegate( m_OnDeviceUpdatedTimerProcDelegate ), 0, 0 );
         }
         finally
         {
            m_timerMutex.ReleaseMutex();
         }
      }

      /// <summary>
      /// Device update timer callback (multimedia timer thread): schedules the refresh on the
      /// dispatcher's thread
      /// </summary>
      void OnDeviceUpdatedTimerProc( UInt32 uTimerID, UInt32 uMsg, UInt32 dwUser, UInt32 dw1, UInt32 dw2 )
      {
         m_timerMutex.WaitOne();
         try
         {
            // A timer stopped after it fired no longer counts. A refresh still pending reads the
            // engine's devices when it runs, so it also covers this change.
            if( uTimerID == m_unTimerID )
            {
               m_unTimerID = 0;
               if( m_OnDeviceUpdatedNotifyAppOperation == null )
                  m_OnDeviceUpdatedNotifyAppOperation = m_dispatcher.BeginInvoke( DispatcherPriority.Normal, m_OnDeviceUpdatedNotifyAppDelegate );
            }
         }
         finally
         {
            m_timerMutex.ReleaseMutex();
         }
      }

      /// <summary>
      /// Refreshes both device collections from the engine and keeps the active devices; when the
      /// active device was unplugged, the engine's default takes its place
      /// </summary>
      unsafe void OnDeviceUpdatedNotifyApp()
      {
         // This operation is running, so there is nothing left to cancel
         m_timerMutex.WaitOne();
         m_OnDeviceUpdatedNotifyAppOperation = null;
         m_timerMutex.ReleaseMutex();

         m_collectionMutex.WaitOne();
         try
         {
            List< MicrophoneDevice > microphones = new List< MicrophoneDevice >();
            MicrophoneDeviceList microphoneList;
            Module1.InitMicrophoneEntries( &microphoneList );
            NativeMethods.GetMicrophoneDevices( m_pAudioEngine, &microphoneList );
            for( uint i = 0; i < Module1.GetMicrophoneEntryCount( &microphoneList ); i++ )
               microphones.Add( new MicrophoneDevice( Module1.GetMicrophoneDeviceFromEntry( Module1.GetMicrophoneEntryAt( &microphoneList, i ) ) ) );
            Module1.DestroyMicrophoneEntries( &microphoneList );

            List< SpeakerDevice > speakers = new List< SpeakerDevice >();
            PlaybackDeviceList speakerList;
            Module1.InitSpeakerEntries( &speakerList );
            NativeMethods.GetSpeakerDevices( m_pAudioEngine, &speakerList );
            for( uint i = 0; i < Module1.GetSpeakerEntryCount( &speakerList ); i++ )
               speakers.Add( new SpeakerDevice( Module1.GetSpeakerDeviceFromEntry( Module1.GetSpeakerEntryAt( &speakerList, i ) ) ) );
            Module1.DestroySpeakerEntries( &speakerList );

            // The engine keeps the selected devices, or uses its default in place of an unplugged
            // one. The active devices are set before the collections raise their Reset events.
            m_nActiveMicrophoneIndex = NativeMethods.GetSelectedMicrophone( m_pAudioEngine );
            m_ActiveMicrophoneDevice = microphones.Find( device => device.EngineDeviceIndex == m_nActiveMicrophoneIndex );
            m_nActiveSpeakerIndex = NativeMethods.GetSelectedSpeaker( m_pAudioEngine );
            m_ActiveSpeakerDevice = speakers.Find( device => device.EngineDeviceIndex == m_nActiveSpeakerIndex );

            ( (ObservableCollectionEx< MicrophoneDevice >)m_microphones ).Reset( microphones );
            ( (ObservableCollectionEx< SpeakerDevice >)m_speakers ).Reset( speakers );
         }
         finally
         {
            m_collectionMutex.ReleaseMutex();
         }
         GC.KeepAlive( this );
      }

      /// <summary>
      /// Get the microphone in use
      /// </summary>
      /// <returns>The active microphone, null when there is none</returns>
      public virtual MicrophoneDevice getActiveMicrophone()
      {
         return m_ActiveMicrophoneDevice;
      }

      /// <summary>
      /// Get the speaker in use
      /// </summary>
      /// <returns>The active speaker, null when there is none</returns>
      public virtual SpeakerDevice getActiveSpeaker()
      {
         return m_ActiveSpeakerDevice;
      }

      /// <summary>
      /// Get the microphone the user selected last. It may differ from the active microphone
      /// when it has been unplugged.
      /// </summary>
      /// <returns>The requested microphone, null when none was selected</returns>
      public virtual MicrophoneDevice getUserRequestedMicrophone()
      {
         return m_UserRequestedMicrophoneDevice;
      }

      /// <summary>
      /// Get the speaker the user selected last. It may differ from the active speaker when it
      /// has been unplugged.
      /// </summary>
      /// <returns>The requested speaker, null when none was selected</returns>
      public virtual SpeakerDevice getUserRequestedSpeaker()
      {
         return m_UserRequestedSpeakerDevice;
      }

      /// <summary>
      /// Makes the engine use the specified microphone
      /// </summary>
      /// <param name="device">Microphone from the Microphones collection</param>
      public virtual unsafe void selectMicrophone(MicrophoneDevice device)
      {
         m_collectionMutex.WaitOne();
         try
         {
            m_UserRequestedMicrophoneDevice = device;
            // The engine is asked only when the device is not already active. A device that is
            // no longer plugged is refused by the engine and the active one stays.
            if( !IsActive( device ) && NativeMethods.SelectMicrophone( m_pAudioEngine, device.EngineDeviceIndex ) )
            {
               m_ActiveMicrophoneDevice = device;
               m_nActiveMicrophoneIndex = (int)device.EngineDeviceIndex;
            }
         }
         finally
         {
            m_collectionMutex.ReleaseMutex();
         }
         GC.KeepAlive( this );
      }

      /// <summary>
      /// Makes the engine use the specified speaker
      /// </summary>
      /// <param name="device">Speaker from the Speakers collection</param>
      public virtual unsafe void selectSpeaker(SpeakerDevice device)
      {
         m_collectionMutex.WaitOne();
         try
         {
            m_UserRequestedSpeakerDevice = device;
            if( !IsActive( device ) && NativeMethods.SelectSpeaker( m_pAudioEngine, device.EngineDeviceIndex ) )
            {
               m_ActiveSpeakerDevice = device;
               m_nActiveSpeakerIndex = (int)device.EngineDeviceIndex;
            }
         }
         finally
         {
            m_collectionMutex.ReleaseMutex();
         }
         GC.KeepAlive( this );
      }

      /// <summary>
      /// Mutes or unmutes the microphone. The mute listener hears of a change.
      /// </summary>
      /// <param name="mute">True to mute</param>
      /// <returns>True when the engine applied it</returns>
      public virtual unsafe bool mute(bool mute)
      {
         bool bResult = NativeMethods.SetMicrophoneMute( m_pAudioEngine, mute );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Get the microphone mute state
      /// </summary>
      /// <returns>True when the microphone is muted</returns>
      public virtual unsafe bool isMuted()
      {
         bool bResult = NativeMethods.IsMicrophoneMuted( m_pAudioEngine );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Mutes or unmutes the speaker. The mute listener hears of a change.
      /// </summary>
      /// <param name="mute">True to mute</param>
      /// <returns>True when the engine applied it</returns>
      public virtual unsafe bool setSpeakerMute(bool mute)
      {
         bool bResult = NativeMethods.SetSpeakerMute( m_pAudioEngine, mute );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Get the speaker mute state
      /// </summary>
      /// <returns>True when the speaker is muted</returns>
      public virtual unsafe bool getSpeakerMute()
      {
         bool bResult = NativeMethods.IsSpeakerMuted( m_pAudioEngine );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Sets the speaker gain
      /// </summary>
      /// <param name="nGain">Gain, 0 to 100</param>
      /// <returns>False when the engine refuses the gain</returns>
      public virtual unsafe bool setSpeakerGain(int nGain)
      {
         bool bResult = NativeMethods.SetSpeakerGain( m_pAudioEngine, nGain );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Get the speaker gain
      /// </summary>
      /// <returns>Gain, 0 to 100</returns>
      public virtual unsafe int getSpeakerGain()
      {
         int nGain = NativeMethods.GetSpeakerGain( m_pAudioEngine );
         GC.KeepAlive( this );
         return nGain;
      }

      /// <summary>
      /// Sets the microphone gain
      /// </summary>
      /// <param name="nGain">Gain, 0 to 100</param>
      /// <returns>False when the engine refuses the gain</returns>
      public virtual unsafe bool setMicrophoneGain(int nGain)
      {
         bool bResult = NativeMethods.SetMicrophoneGain( m_pAudioEngine, nGain );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Get the microphone gain
      /// </summary>
      /// <returns>Gain, 0 to 100</returns>
      public virtual unsafe int getMicrophoneGain()
      {
         int nGain = NativeMethods.GetMicrophoneGain( m_pAudioEngine );
         GC.KeepAlive( this );
         return nGain;
      }

      /// <summary>
      /// Sets the transmit automatic gain control mode
      /// </summary>
      /// <param name="mode">AGC mode (the engine's enum has the same numbering)</param>
      /// <returns>False when the engine refuses the mode</returns>
      public virtual unsafe bool setAutomaticGainControlMode(AutomaticGainControlMode mode)
      {
         bool bResult = NativeMethods.SetAgcMode( m_pAudioEngine, (etAUTOMATIC_GAIN_CONTROL_MODE)mode );
         GC.KeepAlive( this );
         return bResult;
      }

      /// <summary>
      /// Get the transmit automatic gain control mode; it starts as the configuration gives it
      /// </summary>
      /// <returns>AGC mode</returns>
      public virtual unsafe AutomaticGainControlMode getAutomaticGainControlMode()
      {
         AutomaticGainControlMode mode = (AutomaticGainControlMode)NativeMethods.GetAgcMode( m_pAudioEngine );
         GC.KeepAlive( this );
         return mode;
      }

      /// <summary>
      /// Sets the listener of the microphone level; null clears it
      /// </summary>
      /// <param name="pListener">Level listener or null</param>
      /// <returns>True once the engine uses it</returns>
      public virtual unsafe bool setMicrophoneAudioLevelListener(LevelListener pListener)
      {
         CLevelListenerProxy* pProxy = null;
         if( pListener != null )
         {
            // The proxy keeps a GCHandle of the listener at +4
            pProxy = (CLevelListenerProxy*)Module1.AllocateNew( (uint)sizeof( CLevelListenerProxy ) );
            Module1.CreateLevelListenerHandle( (LevelListenerRoot*)( (byte*)pProxy + 4 ), pListener );
         }
         NativeMethods.SetLevelListener( m_pAudioEngine, pProxy );

         // The engine no longer calls the previous proxy
         if( m_pLevelListenerProxy != null )
         {
            Module1.FreeLevelListenerHandle( (LevelListenerRoot*)( (byte*)m_pLevelListenerProxy + 4 ) );
            Module1.FreeBlock( m_pLevelListenerProxy );
         }
         m_pLevelListenerProxy = pProxy;
         GC.KeepAlive( this );
         return true;
      }

      /// <summary>
      /// Sets the listener of microphone and speaker mute changes; null clears it
      /// </summary>
      /// <param name="pListener">Mute listener or null</param>
      /// <returns>True once the engine uses it</returns>
      public virtual unsafe bool setAudioMuteListener(AudioMuteListener pListener)
      {
         CAudioMuteListenerProxy* pProxy = null;
         if( pListener != null )
         {
            // The proxy keeps a GCHandle of the listener at +4
            pProxy = (CAudioMuteListenerProxy*)Module1.AllocateNew( (uint)sizeof( CAudioMuteListenerProxy ) );
            Module1.CreateMuteListenerHandle( (MuteListenerRoot*)( (byte*)pProxy + 4 ), pListener );
         }
         NativeMethods.SetMuteListener( m_pAudioEngine, pProxy );

         // The engine no longer calls the previous proxy
         if( m_pMuteListenerProxy != null )
         {
            Module1.FreeMuteListenerHandle( (MuteListenerRoot*)( (byte*)m_pMuteListenerProxy + 4 ) );
            Module1.FreeBlock( m_pMuteListenerProxy );
         }
         m_pMuteListenerProxy = pProxy;
         GC.KeepAlive( this );
         return true;
      }

      /// <summary>
      /// Get the audio configuration of the engine (DSCP value and codecs)
      /// </summary>
      /// <returns>Configuration bound to this interface's engine</returns>
      public virtual unsafe VoIPConfiguration getVoIPConfiguration()
      {
         return new VoIPConfigurationWin( m_pAudioEngine );
      }

      /// <summary>
      /// A desktop has no bluetooth audio route
      /// </summary>
      /// <returns>false</returns>
      public virtual bool isBluetoothActive()
      {
         return false;
      }

      /// <summary>
      /// A desktop has no bluetooth audio route
      /// </summary>
      /// <returns>false</returns>
      public virtual bool isBluetoothConnected()
      {
         return false;
      }

      /// <summary>
      /// A desktop has no bluetooth audio route to start, so nothing changes
      /// </summary>
      public virtual void startBluetooth()
      {
      }

      /// <summary>
      /// A desktop has no bluetooth audio route to stop, so nothing changes
      /// </summary>
      public virtual void stopBluetooth()
      {
      }

      /// <summary>
      /// A desktop reports no record and play status, so the listener is never called
      /// </summary>
      /// <param name="listener">Ignored</param>
      public virtual void registerRecordPlayStatusListener(AudioRecordPlayStatusListener listener)
      {
      }

      /// <summary>
      /// Releases what this object holds in the engine; a second call does nothing
      /// </summary>
      unsafe void Cleanup()
      {
         UnRegisterForDeviceUpdates();
         if( m_pAudioEngine != null )
         {
            setMicrophoneAudioLevelListener( null );
            setAudioMuteListener( null );
            m_pAudioEngine = null;
         }
      }

      /// <summary>
      /// Stops the device update timer when it has not fired yet
      /// </summary>
      void StopDeviceUpdateTimer()
      {
         m_timerMutex.WaitOne();
         try
         {
            if( m_unTimerID != 0 )
            {
               Module1.timeKillEvent( m_unTimerID );
               m_unTimerID = 0;
            }
         }
         finally
         {
            m_timerMutex.ReleaseMutex();
         }
      }

      /// <summary>
      /// Waits a short time for a dispatcher operation and aborts it when it has not run by then
      /// </summary>
      /// <param name="dispatcherOperation">Operation to end</param>
      void shutdownDispatcherOperation(DispatcherOperation dispatcherOperation)
      {
         if( null != dispatcherOperation )
         {
            // Wait at most 10 ms, so shutdown does not stay blocked on the dispatcher
            DispatcherOperationStatus dispatcherStatus = dispatcherOperation.Wait( new TimeSpan( 0, 0, 0, 0, 10 ) );
            if( DispatcherOperationStatus.Aborted != dispatcherStatus &&
               DispatcherOperationStatus.Completed != dispatcherStatus )
            {
               dispatcherOperation.Abort();
            }
         }
      }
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
