// A client of the library: media services over the engine stand-in, whose machine this program
// also plays through MediaHost (it plugs a microphone and a speaker).
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Galdevia.ClientServices.Media;

/// <summary>
/// One Program instance is passed as the log provider, the mute listener and the file player's
/// listener, so every callback below arrives on that one object.
/// </summary>
class Program : LogProvider, AudioMuteListener, AudioFilePlayerListener
{
    /// <summary>
    /// This is static because the player's stop callback sets it and the wait loop in Main polls
    /// it.
    /// </summary>
    static bool s_toneStopped;

    public void onLogMessage(string msg, LogLevel level, string tag)
    {
        Console.WriteLine("log {0} [{1}] {2}", level, tag, msg);
    }

    public void onMute(AudioMuteDeviceType type, bool enabled)
    {
        Console.WriteLine("onMute({0}, {1})", type, enabled);
    }

    public void onAudioFileDidStartPlaying(AudioFilePlayer player)
    {
        Console.WriteLine("tone started");
    }

    public void onAudioFileDidStopPlaying(AudioFilePlayer player)
    {
        Console.WriteLine("tone stopped");
        s_toneStopped = true;
    }

    static void Main()
    {
        var program = new Program();
        // The log provider is set before the instance is created, so messages logged during
        // creation can reach onLogMessage.
        MediaServicesInstance.setLogProvider(program);
        // Plugging with the Communications role clears that role from any microphone plugged
        // earlier, so this one becomes the default communications microphone.
        MediaHost.PlugMicrophone("Headset Microphone", "{0b8e7c1a-0001}", false, AudioDevice.Role.Communications);
        MediaHost.PlugSpeaker("Speakers", "{0b8e7c1a-0002}", true, AudioDevice.Role.Console, AudioDevice.Role.Multimedia);

        using (MediaServicesInstance media = MediaServicesProvider.instance().newProviderInstance(new VoIPConfigurationAudio(), new VoIPConfigurationVideo()))
        {
            AudioInterface audio = media.getAudioInterface();
            foreach (MicrophoneDevice microphone in audio.Microphones)
            {
                Console.WriteLine("microphone: {0} {1}", microphone.Name, microphone.GUID);
            }
            foreach (SpeakerDevice speaker in audio.Speakers)
            {
                Console.WriteLine("speaker: {0} {1}", speaker.Name, speaker.GUID);
            }
            // Index 0 exists because one microphone and one speaker were plugged above; an empty
            // list would throw here.
            audio.selectMicrophone(audio.Microphones[0]);
            audio.selectSpeaker(audio.Speakers[0]);
            Console.WriteLine("active microphone: {0}", audio.getActiveMicrophone().Name);
            Console.WriteLine("active speaker: {0}", audio.getActiveSpeaker().Name);

            Console.WriteLine("setAudioMuteListener returned {0}", audio.setAudioMuteListener(program));
            // Both arguments are evaluated before the line is written, so any onMute output raised
            // during mute(true) prints first.
            Console.WriteLine("mute(true) returned {0}, isMuted() {1}", audio.mute(true), audio.isMuted());

            AudioFilePlayer player = audio.createAudioFilePlayer(program);
            player.setTone(AudioTone.Ringback);
            player.setDuration(300);
            Console.WriteLine("startPlaying returned {0}", player.startPlaying());
            var watch = Stopwatch.StartNew();
            // The loop ends when the stop callback sets the flag, or after 5000 ms if it never
            // comes.
            while (!s_toneStopped && watch.ElapsedMilliseconds < 5000)
            {
                var frame = new DispatcherFrame();
                // The Background-priority action runs only after pending higher-priority work, so
                // PushFrame handles everything queued to this thread's dispatcher and then
                // returns.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
                // The sleep keeps the loop from spinning between polls.
                System.Threading.Thread.Sleep(10);
            }
            Console.WriteLine("isPlaying() {0} after {1} ms", player.isPlaying(), watch.ElapsedMilliseconds);
            ((IDisposable)player).Dispose();
        }
        Console.WriteLine("disposed");
    }
}
