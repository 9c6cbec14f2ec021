// Stand-in for the engine's audio device services: microphones and speakers, mute, gains, AGC,
// levels and device listeners; and for the Windows multimedia timer (timeSetEvent/timeKillEvent)
// that the library's device update runs on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Galdevia.ClientServices.Media;

/// <summary>
/// A microphone or speaker plugged into the machine.
/// </summary>
internal sealed class MachineAudioDevice
{
    internal bool Microphone;
    internal string Name;
    internal string Guid;
    internal bool BuiltIn;
    /// <summary>The roles it is the default device for, one bit per AudioDevice.Role.</summary>
    internal int DefaultRoles;

    internal bool IsDefaultFor(AudioDevice.Role role)
    {
        return (DefaultRoles & 1 << (int)role) != 0;
    }
}

/// <summary>
/// The audio device part of an engine. Speaker and microphone state is kept in two-slot arrays
/// indexed like galdevia.AudioMuteDeviceType: 0 the speaker, 1 the microphone.
/// </summary>
internal sealed unsafe partial class MediaEngine
{
    // The machine's devices, shared by every engine, in the order they were plugged. Its lock
    // also guards each engine's device selection and listeners.
    private static readonly List<MachineAudioDevice> s_audioDevices = new List<MachineAudioDevice>();
    // The codec ids the engine offers, in AudioCodec's numbering: G.711 mu-law, G.711 A-law,
    // G.722, G.729 and Opus.
    internal static readonly int[] OfferedCodecs = { 0, 1, 2, 3, 4 };

    private readonly List<IntPtr> m_deviceListeners = new List<IntPtr>();
    // The devices the library selected; one that is unplugged or null means the default device.
    private readonly MachineAudioDevice[] m_selectedDevices = new MachineAudioDevice[2];
    internal readonly bool[] Muted = new bool[2];
    // Gains run from 0 to 100.
    internal readonly int[] Gains = { 100, 100 };
    internal CLevelListenerProxy* LevelListener;
    internal CAudioMuteListenerProxy* MuteListener;

    partial void ReleaseAudio()
    {
        // Listeners the library left registered go with the engine.
        lock (s_audioDevices)
        {
            m_deviceListeners.ForEach(listener => NativeObject.Delete((void*)listener));
            m_deviceListeners.Clear();
        }
    }

    private static List<MachineAudioDevice> Devices(int kind)
    {
        return s_audioDevices.FindAll(device => device.Microphone == (kind == 1));
    }

    /// <summary>
    /// The device in use: the selected one while it is plugged, else the default communications
    /// device, else the first one. Called under the device lock.
    /// </summary>
    private MachineAudioDevice InUse(int kind)
    {
        List<MachineAudioDevice> devices = Devices(kind);
        return devices.Find(device => device == m_selectedDevices[kind])
            ?? devices.Find(device => device.IsDefaultFor(AudioDevice.Role.Communications))
            ?? devices.FirstOrDefault();
    }

    internal int SelectedIndex(int kind)
    {
        lock (s_audioDevices)
        {
            return Devices(kind).IndexOf(InUse(kind));
        }
    }

    internal bool Select(int kind, uint index)
    {
        lock (s_audioDevices)
        {
            List<MachineAudioDevice> devices = Devices(kind);
            if (index >= devices.Count)
            {
                return false;
            }
            m_selectedDevices[kind] = devices[(int)index];
            return true;
        }
    }

    /// <summary>
    /// Fills an empty device list (a vector of 8-byte entries: the device object and the
    /// shared_ptr control block that frees it) with a new device object for each device.
    /// </summary>
    internal void FillDevices(int kind, int* list)
    {
        lock (s_audioDevices)
        {
            List<MachineAudioDevice> devices = Devices(kind);
            int* entries = (int*)Module1.AllocateOrNull((uint)devices.Count * 8);
            for (int i = 0; i < devices.Count; i++)
            {
                // CMicrophoneDevice and CSpeakerDevice share one layout.
                webrtc.CMicrophoneDevice* device = (webrtc.CMicrophoneDevice*)Module1.AllocateNew((uint)sizeof(webrtc.CMicrophoneDevice));
                AssignString(&device->name, devices[i].Name);
                AssignString(&device->guid, devices[i].Guid);
                device->builtIn = devices[i].BuiltIn;
                device->defaultConsole = devices[i].IsDefaultFor(AudioDevice.Role.Console);
                device->defaultCommunications = devices[i].IsDefaultFor(AudioDevice.Role.Communications);
                device->defaultMultimedia = devices[i].IsDefaultFor(AudioDevice.Role.Multimedia);
                device->index = i;
                IntPtr address = (IntPtr)device;
                entries[2 * i] = (int)device;
                entries[2 * i + 1] = (int)Module1.NewControlBlock(() => FreeDevice((webrtc.CMicrophoneDevice*)address));
            }
            list[0] = (int)entries;
            list[1] = list[2] = (int)(entries + 2 * devices.Count);
        }
    }

    private static void FreeDevice(webrtc.CMicrophoneDevice* device)
    {
        Module1.ReleaseString(&device->name);
        Module1.ReleaseString(&device->guid);
        Module1.FreeBlock(device);
    }

    private static void AssignString(StdString* target, string value)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
        fixed (byte* chars = bytes)
        {
            Module1.AssignStringChars(target, (sbyte*)chars, (uint)bytes.Length);
        }
    }

    /// <summary>
    /// A mute change is told to the mute listener inside the call that makes it.
    /// </summary>
    internal bool SetMute(int kind, bool mute)
    {
        if (Muted[kind] != mute)
        {
            Muted[kind] = mute;
            CAudioMuteListenerProxy* listener = MuteListener;
            if (listener != null)
            {
                Module1.NotifyMuteChanged(listener, (galdevia.AudioMuteDeviceType)kind, mute);
            }
        }
        return true;
    }

    internal bool SetGain(int kind, int gain)
    {
        if (gain < 0 || gain > 100)
        {
            return false;
        }
        Gains[kind] = gain;
        return true;
    }

    internal CAudioDeviceListener* AddDeviceListener(IntPtr onDeviceUpdated)
    {
        CAudioDeviceListener* listener = NativeObject.New<CAudioDeviceListener>(this, (uint)sizeof(CAudioDeviceListener));
        listener->onDeviceUpdated = onDeviceUpdated;
        lock (s_audioDevices)
        {
            m_deviceListeners.Add((IntPtr)listener);
        }
        return listener;
    }

    internal void RemoveDeviceListener(CAudioDeviceListener* listener)
    {
        lock (s_audioDevices)
        {
            m_deviceListeners.Remove((IntPtr)listener);
        }
        NativeObject.Delete(listener);
    }

    /// <summary>
    /// Changes the machine's devices, then calls every engine's device listeners.
    /// </summary>
    internal static void ChangeAudioDevices(Action<List<MachineAudioDevice>> change)
    {
        var listeners = new List<IntPtr>();
        lock (s_audioDevices)
        {
            change(s_audioDevices);
            foreach (MediaEngine engine in All)
            {
                listeners.AddRange(engine.m_deviceListeners.Select(listener => ((CAudioDeviceListener*)listener)->onDeviceUpdated));
            }
        }
        foreach (IntPtr onDeviceUpdated in listeners)
        {
            ((delegate* unmanaged[Cdecl]<void>)onDeviceUpdated)();
        }
    }

    /// <summary>
    /// The level of 16-bit samples (their RMS, 0 to 100 of full scale) goes to the level listener
    /// of every engine whose microphone in use is the one the samples came from.
    /// </summary>
    internal static void FeedMicrophone(string guid, short[] samples)
    {
        double sum = samples.Sum(sample => (double)sample * sample);
        int level = (int)Math.Round(Math.Sqrt(sum / Math.Max(1, samples.Length)) * 100 / 32768);
        foreach (MediaEngine engine in All)
        {
            MachineAudioDevice microphone;
            lock (s_audioDevices)
            {
                microphone = engine.InUse(1);
            }
            CLevelListenerProxy* listener = engine.LevelListener;
            if (listener != null && microphone != null && microphone.Guid == guid)
            {
                Module1.NotifyLevelChanged(listener, level);
            }
        }
    }
}

/// <summary>
/// Audio device entry points of the engine.
/// </summary>
internal static unsafe partial class NativeMethods
{
    internal static void GetMicrophoneDevices(galdevia.IAudioEngineInternal* engine, MicrophoneDeviceList* list) => MediaEngine.From(engine).FillDevices(1, (int*)list);
    internal static void GetSpeakerDevices(galdevia.IAudioEngineInternal* engine, PlaybackDeviceList* list) => MediaEngine.From(engine).FillDevices(0, (int*)list);
    /// <summary>False when no device has that index.</summary>
    internal static bool SelectMicrophone(galdevia.IAudioEngineInternal* engine, uint index) => MediaEngine.From(engine).Select(1, index);
    internal static bool SelectSpeaker(galdevia.IAudioEngineInternal* engine, uint index) => MediaEngine.From(engine).Select(0, index);
    /// <summary>The index of the device in use, -1 when there is none.</summary>
    internal static int GetSelectedMicrophone(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).SelectedIndex(1);
    internal static int GetSelectedSpeaker(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).SelectedIndex(0);
    internal static bool SetMicrophoneMute(galdevia.IAudioEngineInternal* engine, bool mute) => MediaEngine.From(engine).SetMute(1, mute);
    internal static bool IsMicrophoneMuted(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).Muted[1];
    internal static bool SetSpeakerMute(galdevia.IAudioEngineInternal* engine, bool mute) => MediaEngine.From(engine).SetMute(0, mute);
    internal static bool IsSpeakerMuted(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).Muted[0];
    /// <summary>False for a gain outside 0 to 100.</summary>
    internal static bool SetMicrophoneGain(galdevia.IAudioEngineInternal* engine, int gain) => MediaEngine.From(engine).SetGain(1, gain);
    internal static int GetMicrophoneGain(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).Gains[1];
    internal static bool SetSpeakerGain(galdevia.IAudioEngineInternal* engine, int gain) => MediaEngine.From(engine).SetGain(0, gain);
    internal static int GetSpeakerGain(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).Gains[0];
    internal static void SetLevelListener(galdevia.IAudioEngineInternal* engine, CLevelListenerProxy* listener) => MediaEngine.From(engine).LevelListener = listener;
    internal static void SetMuteListener(galdevia.IAudioEngineInternal* engine, CAudioMuteListenerProxy* listener) => MediaEngine.From(engine).MuteListener = listener;

    /// <summary>
    /// The transmit AGC mode lives in the engine's audio configuration; false for a mode the
    /// engine does not know.
    /// </summary>
    internal static bool SetAgcMode(galdevia.IAudioEngineInternal* engine, etAUTOMATIC_GAIN_CONTROL_MODE mode)
    {
        if (!Enum.IsDefined(typeof(etAUTOMATIC_GAIN_CONTROL_MODE), mode))
        {
            return false;
        }
        MediaEngine.From(engine).AudioConfig->transmitAutomaticGainControlMode = mode;
        return true;
    }

    internal static etAUTOMATIC_GAIN_CONTROL_MODE GetAgcMode(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).AudioConfig->transmitAutomaticGainControlMode;

    /// <summary>
    /// The DSCP value of the audio configuration; false for a value outside the 6-bit field.
    /// </summary>
    internal static bool SetAudioDscp(galdevia.IAudioEngineInternal* engine, int dscp)
    {
        if (dscp < 0 || dscp > 63)
        {
            return false;
        }
        MediaEngine.From(engine).AudioConfig->dscp = dscp;
        return true;
    }

    internal static int GetAudioDscp(galdevia.IAudioEngineInternal* engine) => MediaEngine.From(engine).AudioConfig->dscp;

    /// <summary>
    /// Appends the codec ids the engine offers to an int vector.
    /// </summary>
    internal static void GetSupportedAudioCodecs(galdevia.IAudioEngineInternal* engine, IntVector* codecs)
    {
        foreach (int codec in MediaEngine.OfferedCodecs)
        {
            int value = codec;
            Module1.AppendInt(codecs, &value);
        }
    }

    /// <summary>
    /// Appends the configured codec ids to an int vector.
    /// </summary>
    internal static void GetAudioCodecs(galdevia.IAudioEngineInternal* engine, IntVector* codecs)
    {
        IntVector* configured = &MediaEngine.From(engine).AudioConfig->capabilities.codecs;
        for (int* codec = (int*)*(int*)configured; codec != (int*)*(int*)((byte*)configured + 4); codec++)
        {
            Module1.AppendInt(codecs, codec);
        }
    }

    /// <summary>
    /// Replaces the configured codecs; false, and nothing changes, when one is not offered.
    /// </summary>
    internal static bool SetAudioCodecs(galdevia.IAudioEngineInternal* engine, IntVector* codecs)
    {
        int* first = (int*)*(int*)codecs;
        int* last = (int*)*(int*)((byte*)codecs + 4);
        for (int* codec = first; codec != last; codec++)
        {
            if (!MediaEngine.OfferedCodecs.Contains(*codec))
            {
                return false;
            }
        }
        IntVector* configured = &MediaEngine.From(engine).AudioConfig->capabilities.codecs;
        Module1.ReleaseIntVector(configured);
        for (int* codec = first; codec != last; codec++)
        {
            Module1.AppendInt(configured, codec);
        }
        return true;
    }

    /// <summary>
    /// Registers a listener whose function the engine calls when a device is plugged or unplugged.
    /// </summary>
    internal static CAudioDeviceListener* RegisterDeviceListener(galdevia.IAudioEngineInternal* engine, IntPtr onDeviceUpdated) => MediaEngine.From(engine).AddDeviceListener(onDeviceUpdated);

    /// <summary>
    /// Unregisters the listener from its engine and deletes it.
    /// </summary>
    internal static void UnregisterDeviceListener(CAudioDeviceListener* listener, int flags) => NativeObject.Get<MediaEngine>(listener).RemoveDeviceListener(listener);
}

internal static unsafe partial class Module1
{
    private static readonly Dictionary<uint, Timer> s_multimediaTimers = new Dictionary<uint, Timer>();
    private static uint s_lastMultimediaTimer;

    /// <summary>
    /// Windows multimedia timer, one-shot (TIME_ONESHOT): after delay ms a thread pool thread calls
    /// timeProc(timerId, 0, user, 0, 0). Returns the timer's id.
    /// </summary>
    internal static uint timeSetEvent(uint delay, uint resolution, IntPtr timeProc, uint user, uint flags)
    {
        lock (s_multimediaTimers)
        {
            uint id = ++s_lastMultimediaTimer;
            s_multimediaTimers[id] = new Timer(state =>
            {
                lock (s_multimediaTimers)
                {
                    if (!s_multimediaTimers.Remove(id))
                    {
                        return;
                    }
                }
                try
                {
                    ((delegate* unmanaged[Cdecl]<uint, uint, uint, uint, uint, void>)timeProc)(id, 0, user, 0, 0);
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine("timeSetEvent callback: " + exception);
                }
            }, null, delay, Timeout.Infinite);
            return id;
        }
    }

    /// <summary>
    /// Cancels a timer that has not fired: 0 (TIMERR_NOERROR), else 11 (MMSYSERR_INVALPARAM).
    /// </summary>
    internal static uint timeKillEvent(uint timerId)
    {
        lock (s_multimediaTimers)
        {
            if (!s_multimediaTimers.TryGetValue(timerId, out Timer timer))
            {
                return 11;
            }
            s_multimediaTimers.Remove(timerId);
            timer.Dispose();
            return 0;
        }
    }
}

namespace Galdevia.ClientServices.Media
{
    public static partial class MediaHost
    {
        /// <summary>
        /// Plugs a microphone into the machine; it takes the given default roles from the other
        /// microphones. Every engine's device listeners are told.
        /// </summary>
        public static void PlugMicrophone(string name, string guid, bool builtIn, params AudioDevice.Role[] defaultFor)
        {
            Plug(true, name, guid, builtIn, defaultFor);
        }

        /// <summary>
        /// Plugs a speaker into the machine, like PlugMicrophone.
        /// </summary>
        public static void PlugSpeaker(string name, string guid, bool builtIn, params AudioDevice.Role[] defaultFor)
        {
            Plug(false, name, guid, builtIn, defaultFor);
        }

        public static void UnplugMicrophone(string guid)
        {
            MediaEngine.ChangeAudioDevices(devices => devices.RemoveAll(device => device.Microphone && device.Guid == guid));
        }

        public static void UnplugSpeaker(string guid)
        {
            MediaEngine.ChangeAudioDevices(devices => devices.RemoveAll(device => !device.Microphone && device.Guid == guid));
        }

        /// <summary>
        /// Feeds 16-bit samples captured by a microphone; engines using it tell their level
        /// listener the level.
        /// </summary>
        public static void FeedMicrophone(string guid, short[] samples)
        {
            MediaEngine.FeedMicrophone(guid, samples);
        }

        private static void Plug(bool microphone, string name, string guid, bool builtIn, AudioDevice.Role[] defaultFor)
        {
            int roles = defaultFor.Aggregate(0, (mask, role) => mask | 1 << (int)role);
            MediaEngine.ChangeAudioDevices(devices =>
            {
                devices.FindAll(device => device.Microphone == microphone).ForEach(device => device.DefaultRoles &= ~roles);
                devices.Add(new MachineAudioDevice { Microphone = microphone, Name = name, Guid = guid, BuiltIn = builtIn, DefaultRoles = roles });
            });
        }
    }
}
