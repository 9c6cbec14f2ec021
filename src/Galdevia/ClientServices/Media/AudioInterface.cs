/*
 * Declares the contract for controlling audio devices: listing and selecting microphones and
 * speakers, muting each side, adjusting gain and automatic gain control, registering level and
 * mute listeners, and creating audio file players. Many members are marked Obsolete. Every bool
 * parameter and result is marshaled as a single byte, so the contract can be implemented by
 * unmanaged code. Mute callbacks go to an AudioMuteListener passed to setAudioMuteListener, tagged
 * with an AudioMuteDeviceType.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;

namespace Galdevia.ClientServices.Media
{
    public interface AudioInterface
    {
        /// <summary>
        /// ReadOnlyObservableCollection raises change notifications, so callers can watch the
        /// device lists without being able to modify them.
        /// </summary>
        ReadOnlyObservableCollection<MicrophoneDevice> Microphones { get; }
        ReadOnlyObservableCollection<SpeakerDevice> Speakers { get; }
        [Obsolete]
        VoIPConfiguration getVoIPConfiguration();
        [Obsolete]
        MicrophoneDevice getActiveMicrophone();
        [Obsolete]
        SpeakerDevice getActiveSpeaker();
        [Obsolete]
        MicrophoneDevice getUserRequestedMicrophone();
        [Obsolete]
        SpeakerDevice getUserRequestedSpeaker();
        void selectMicrophone(Galdevia.ClientServices.Media.MicrophoneDevice device);
        void selectSpeaker(Galdevia.ClientServices.Media.SpeakerDevice device);
        [Obsolete]
        [return: MarshalAs(UnmanagedType.U1)]
        bool isBluetoothActive();
        [Obsolete]
        void startBluetooth();
        [Obsolete]
        void stopBluetooth();
        [Obsolete]
        [return: MarshalAs(UnmanagedType.U1)]
        bool isBluetoothConnected();
        /// <summary>
        /// U1 marshals the bool as one byte instead of the four-byte Win32 BOOL default, so
        /// unmanaged implementations must use a one-byte type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool mute([MarshalAs(UnmanagedType.U1)] bool mute);
        [return: MarshalAs(UnmanagedType.U1)]
        bool isMuted();

        [return: MarshalAs(UnmanagedType.U1)]
        bool setSpeakerMute([MarshalAs(UnmanagedType.U1)] bool mute);
        [return: MarshalAs(UnmanagedType.U1)]
        bool getSpeakerMute();
        [Obsolete]
        void registerRecordPlayStatusListener(Galdevia.ClientServices.Media.AudioRecordPlayStatusListener listener);

        [return: MarshalAs(UnmanagedType.U1)]
        bool setAutomaticGainControlMode(AutomaticGainControlMode mode);
        AutomaticGainControlMode getAutomaticGainControlMode();
        /// <summary>
        /// Gain is a plain int, and this interface sets no range for it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool setSpeakerGain(int nGain);
        int getSpeakerGain();
        [return: MarshalAs(UnmanagedType.U1)]
        bool setMicrophoneGain(int nGain);
        int getMicrophoneGain();
        [return: MarshalAs(UnmanagedType.U1)]
        bool setMicrophoneAudioLevelListener(Galdevia.ClientServices.Media.LevelListener pListener);
        [return: MarshalAs(UnmanagedType.U1)]
        bool setAudioMuteListener(AudioMuteListener pListener);
        AudioFilePlayer createAudioFilePlayer(Galdevia.ClientServices.Media.AudioFilePlayerListener pAudioFilePlayerListener);
    }

    /// <summary>
    /// Identifies the device that an onMute callback refers to.
    /// </summary>
    public enum AudioMuteDeviceType
    {
        Speaker,
        Microphone
    }

    public interface AudioMuteListener
    {
        void onMute(Galdevia.ClientServices.Media.AudioMuteDeviceType type, [MarshalAs(UnmanagedType.U1)] bool enabled);
    }
}
