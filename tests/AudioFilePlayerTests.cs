/*
 * Drives the audio file player through a fresh media services instance in each test, with a
 * listener that records start and stop callbacks as one comma-joined string. PlayToEnd times a
 * playback from the start call to the recorded stop, pumping while it waits. The tests cover a
 * tone that ends after its duration, a looping tone that plays until it is stopped or disposed, a
 * WAV file whose header sets the length, starts that fail without raising events, and which
 * settings the player refuses while it plays. Disposing a player that is still playing stops it
 * and raises one more stop event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class AudioFilePlayerTests
    {
        private sealed class Listener : AudioFilePlayerListener
        {
            /// <summary>
            /// Every add and the read take this lock, so the string the test reads stays whole even
            /// if a callback arrives on another thread.
            /// </summary>
            private readonly List<string> m_events = new List<string>();

            internal string Events
            {
                // The tests compare the whole joined string, such as "started,stopped", so both
                // the order and any duplicate events count.
                get { lock (m_events) { return string.Join(",", m_events); } }
            }

            public void onAudioFileDidStartPlaying(AudioFilePlayer player)
            {
                lock (m_events) { m_events.Add("started"); }
            }

            public void onAudioFileDidStopPlaying(AudioFilePlayer player)
            {
                lock (m_events) { m_events.Add("stopped"); }
            }
        }

        /// <summary>
        /// Starts the player and returns the ms until the listener heard it stop.
        /// </summary>
        private static long PlayToEnd(AudioFilePlayer player, Listener listener)
        {
            // The watch starts before startPlaying, so the elapsed time also covers startup and
            // the polling wait, and callers check it against a range.
            var watch = Stopwatch.StartNew();
            Assert.True(player.startPlaying());
            // The start event must already be recorded when startPlaying returns, so this check
            // comes before any pumping.
            Assert.Equal("started", listener.Events);
            Assert.True(player.isPlaying());
            // Waits up to 3000 ms for the stop event; if playback never ends by itself, this
            // assertion fails the test.
            Assert.True(TestSupport.PumpUntil(() => listener.Events == "started,stopped", 3000));
            Assert.False(player.isPlaying());
            return watch.ElapsedMilliseconds;
        }

        [Fact]
        public void ToneWithDurationStartsAndStopsByItself()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                var listener = new Listener();
                AudioFilePlayer player = instance.getAudioInterface().createAudioFilePlayer(listener);
                using ((IDisposable)player)
                {
                    Assert.True(player.setTone(AudioTone.Ringback));
                    Assert.True(player.setDuration(150));
                    // A duration of 150 ms gives a range of 140 to 2500 ms, a little slack below
                    // the duration and a lot above it for slow machines.
                    Assert.InRange(PlayToEnd(player, listener), 140, 2500);
                    // After playback stopped by itself there is nothing to stop, so the call
                    // returns false and adds no event.
                    Assert.False(player.stopPlaying());
                }
                // Disposing a player that has already stopped adds no second stop event.
                Assert.Equal("started,stopped", listener.Events);
            }
        }

        [Fact]
        public void LoopingToneIgnoresItsDurationUntilStoppedOrDisposed()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                var listener = new Listener();
                AudioFilePlayer player = instance.getAudioInterface().createAudioFilePlayer(listener);
                using ((IDisposable)player)
                {
                    player.setTone(AudioTone.Busy);
                    player.setDuration(100);
                    // With looping on, the 100 ms duration is ignored, so the tone is still
                    // playing after the 250 ms sleep.
                    player.setLoop(true);
                    Assert.True(player.startPlaying());
                    // A second start while playing is refused.
                    Assert.False(player.startPlaying());
                    System.Threading.Thread.Sleep(250);
                    Assert.True(player.isPlaying());
                    Assert.True(player.stopPlaying());
                    Assert.Equal("started,stopped", listener.Events);
                    Assert.False(player.isPlaying());
                    Assert.False(player.stopPlaying());
                    // Restarting after a stop works, and the dispose at the end of the using block
                    // gives the second stop event.
                    Assert.True(player.startPlaying());
                }
                Assert.Equal("started,stopped,started,stopped", listener.Events);
            }
        }

        [Fact]
        public void WavFileWithoutDurationPlaysForTheLengthItsHeaderGives()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                // 8 kHz, 8-bit mono: 8000 bytes a second, so 2400 data bytes last 300 ms.
                string file = Path.Combine(dir, "tone.wav");
                using (var writer = new BinaryWriter(File.Create(file)))
                {
                    writer.Write("RIFF".ToCharArray());
                    // The RIFF size counts everything after this field: 4 bytes for "WAVE", 8 + 16
                    // for the fmt chunk and 8 for the data header make 36, plus the 2400 data
                    // bytes.
                    writer.Write(36 + 2400);
                    writer.Write("WAVEfmt ".ToCharArray());
                    writer.Write(16);
                    // Format 1 is PCM with one channel, then a sample rate of 8000 and a byte rate
                    // of 8000 × 1 channel × 8 bits / 8 = 8000.
                    writer.Write((short)1);
                    writer.Write((short)1);
                    writer.Write(8000);
                    writer.Write(8000);
                    writer.Write((short)1);
                    writer.Write((short)8);
                    writer.Write("data".ToCharArray());
                    // Only the length of the data chunk matters here; the test never checks what
                    // it contains.
                    writer.Write(2400);
                    writer.Write(new byte[2400]);
                }
                using (MediaServicesInstance instance = TestSupport.NewInstance())
                {
                    var listener = new Listener();
                    AudioFilePlayer player = instance.getAudioInterface().createAudioFilePlayer(listener);
                    using ((IDisposable)player)
                    {
                        Assert.True(player.setFile(file));
                        // 2400 bytes at 8000 bytes a second is 300 ms, so the lower bound is 290.
                        Assert.InRange(PlayToEnd(player, listener), 290, 2500);
                    }
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NothingToPlayOrMissingFileFailsToStartSilently()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                var listener = new Listener();
                AudioFilePlayer player = instance.getAudioInterface().createAudioFilePlayer(listener);
                using ((IDisposable)player)
                {
                    // With no tone and no file set, there is nothing to play.
                    Assert.False(player.startPlaying());
                    player.setDuration(100);
                    // A random name makes sure the file does not exist; the result of setFile goes
                    // unchecked, and only the failed start matters.
                    player.setFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav"));
                    Assert.False(player.startPlaying());
                    Assert.False(player.isPlaying());
                }
                Assert.Equal("", listener.Events);
            }
        }

        [Fact]
        public void WhilePlayingOnlyTheGainChangesAndReachesThePlayback()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                // A null listener is accepted, and playback then runs without callbacks.
                AudioFilePlayer player = instance.getAudioInterface().createAudioFilePlayer(null);
                using ((IDisposable)player)
                {
                    player.setTone(AudioTone.Dial);
                    Assert.True(player.startPlaying());
                    // Before any setGain, the playback carries a gain of 100.
                    Assert.Contains(100, MediaHost.PlaybackGains());
                    // While playing, every setter except setGain is refused and the old value
                    // stays.
                    Assert.False(player.setTone(AudioTone.Busy));
                    Assert.False(player.setFile("a.wav"));
                    Assert.False(player.setLoop(true));
                    Assert.False(player.setDuration(5));
                    Assert.False(player.setUseSpeaker(true));
                    Assert.False(player.setUseStream(false));
                    Assert.Equal(AudioTone.Dial, player.getTone());
                    Assert.Null(player.getFile());
                    // Still true, which shows that the refused setUseStream(false) changed
                    // nothing.
                    Assert.True(player.isUsingStream());
                    Assert.True(player.setGain(30));
                    Assert.Equal(30, player.getGain());
                    Assert.Contains(30, MediaHost.PlaybackGains());
                    Assert.True(player.stopPlaying());
                    // Stopping ends the playback, so its gain leaves the host's list.
                    Assert.DoesNotContain(30, MediaHost.PlaybackGains());
                    // Once the player is stopped, the setters work again.
                    Assert.True(player.setDuration(5));
                    Assert.True(player.setGain(40));
                }
            }
        }
    }
}
