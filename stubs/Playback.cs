// Stand-in for the engine's tone and file playback: each playback has a token, runs for its
// duration (a file without one for the length its WAV header gives, a looping one until stopped)
// and tells its listener proxy when it starts and stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using clientsdk.media;
using Galdevia.ClientServices.Media;

internal sealed unsafe partial class MediaEngine
{
    private sealed class Playback
    {
        internal CAudioFilePlayerListenerProxy* Listener;
        internal bool Speaker;
        internal bool Stream;
        internal int Gain;
        internal Timer Timer;
    }

    private readonly Dictionary<int, Playback> m_playbacks = new Dictionary<int, Playback>();
    private int m_lastPlaybackToken;

    /// <summary>
    /// Starts a playback that ends by itself after lengthMs unless it loops or lengthMs is negative.
    /// </summary>
    internal int Play(int lengthMs, bool loop, int gain, bool speaker, bool stream, CAudioFilePlayerListenerProxy* listener)
    {
        var playback = new Playback { Listener = listener, Speaker = speaker, Stream = stream, Gain = gain };
        int token;
        lock (m_playbacks)
        {
            token = ++m_lastPlaybackToken;
            m_playbacks.Add(token, playback);
        }
        if (listener != null)
        {
            Module1.NotifyAudioFileStarted(listener, token, speaker, stream);
        }
        if (!loop && lengthMs >= 0)
        {
            playback.Timer = new Timer(_ => Guard("AudioFilePlayer", () => StopPlayback(token)), null, lengthMs, Timeout.Infinite);
        }
        return token;
    }

    /// <summary>
    /// Whoever removes the playback tells its listener, so it hears of each stop once.
    /// </summary>
    internal bool StopPlayback(int token)
    {
        Playback playback;
        lock (m_playbacks)
        {
            if (!m_playbacks.TryGetValue(token, out playback))
            {
                return false;
            }
            m_playbacks.Remove(token);
        }
        playback.Timer?.Dispose();
        if (playback.Listener != null)
        {
            Module1.NotifyAudioFileStopped(playback.Listener, token, playback.Speaker, playback.Stream);
        }
        return true;
    }

    internal bool SetPlaybackGain(int token, int gain)
    {
        lock (m_playbacks)
        {
            Playback playback;
            if (m_playbacks.TryGetValue(token, out playback))
            {
                playback.Gain = gain;
            }
            return playback != null;
        }
    }

    internal bool IsPlaybackActive(int token)
    {
        lock (m_playbacks)
        {
            return m_playbacks.ContainsKey(token);
        }
    }

    internal int[] PlaybackGains()
    {
        lock (m_playbacks)
        {
            return m_playbacks.Values.Select(playback => playback.Gain).ToArray();
        }
    }

    partial void ReleasePlayback()
    {
        lock (m_playbacks)
        {
            foreach (Playback playback in m_playbacks.Values)
            {
                playback.Timer?.Dispose();
            }
            m_playbacks.Clear();
        }
    }

    /// <summary>
    /// The length in ms that a WAV file's header gives (data bytes / byte rate), or -1 when the
    /// file can't be read as one.
    /// </summary>
    internal int WavLength(string path)
    {
        try
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                string header = Encoding.ASCII.GetString(reader.ReadBytes(12));
                if (!header.StartsWith("RIFF") || !header.EndsWith("WAVE"))
                {
                    throw new InvalidDataException("not a WAV file");
                }
                uint byteRate = 0;
                while (true)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    uint size = reader.ReadUInt32();
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        reader.ReadUInt64();
                        byteRate = reader.ReadUInt32();
                    }
                    else if (id == "data")
                    {
                        return (int)(size * 1000L / byteRate);
                    }
                    reader.BaseStream.Position = next;
                }
            }
        }
        catch (Exception exception)
        {
            Log(LogLevel.LOG_WARN, "AudioFilePlayer", "Cannot play " + path + ": " + exception.Message);
            return -1;
        }
    }
}

/// <summary>
/// Playback entry points on the audio engine (clientsdk.media.IAudioEngine*). A token is negative
/// when the engine refuses to play.
/// </summary>
internal static unsafe partial class NativeMethods
{
    /// <summary>
    /// A tone without a duration plays until it is stopped; Undefined (-1) is no tone.
    /// </summary>
    internal static int PlayTone(IAudioEngine* engine, IAudioEngine.etTONE_TYPE tone, bool loop, int durationMs, int gain, bool speaker, bool stream, CAudioFilePlayerListenerProxy* listener)
    {
        return (int)tone < 0 ? -1 : MediaEngine.From(engine).Play(durationMs > 0 ? durationMs : -1, loop, gain, speaker, stream, listener);
    }

    internal static int PlayFile(IAudioEngine* engine, StdString* file, bool loop, int durationMs, int gain, bool speaker, bool stream, CAudioFilePlayerListenerProxy* listener)
    {
        MediaEngine state = MediaEngine.From(engine);
        int length = state.WavLength(new string(Module1.GetStringChars(file), 0, (int)Module1.GetStringLength(file), Encoding.UTF8));
        return length < 0 ? -1 : state.Play(durationMs > 0 ? durationMs : length, loop, gain, speaker, stream, listener);
    }

    internal static bool StopPlayback(IAudioEngine* engine, int token)
    {
        return MediaEngine.From(engine).StopPlayback(token);
    }

    internal static bool SetPlaybackGain(IAudioEngine* engine, int token, int gain)
    {
        return MediaEngine.From(engine).SetPlaybackGain(token, gain);
    }

    internal static bool IsPlaybackActive(IAudioEngine* engine, int token)
    {
        return MediaEngine.From(engine).IsPlaybackActive(token);
    }
}

internal static unsafe partial class Module1
{
    // The engine's default settings: no loop, no duration, full gain (100), ringer, no stream,
    // no listener. The session id picks no other route here.
    internal static int PlayTone(IAudioEngine* engine, IAudioEngine.etTONE_TYPE tone, int sessionId)
    {
        return NativeMethods.PlayTone(engine, tone, false, 0, 100, false, false, null);
    }

    internal static int PlayFile(IAudioEngine* engine, StdString* file, int sessionId)
    {
        return NativeMethods.PlayFile(engine, file, false, 0, 100, false, false, null);
    }
}

namespace Galdevia.ClientServices.Media
{
    public static partial class MediaHost
    {
        /// <summary>
        /// The gains of the tones and files the engines play now.
        /// </summary>
        public static int[] PlaybackGains()
        {
            return MediaEngine.All.SelectMany(engine => engine.PlaybackGains()).ToArray();
        }
    }
}
