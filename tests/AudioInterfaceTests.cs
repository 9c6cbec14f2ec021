/*
 * Tests the audio interface against devices and samples that the test host plugs in and feeds:
 * device listing with roles, selection and the user-requested device, hot-plug updates that arrive
 * through the dispatcher with a fallback microphone, mute and level listeners, checks on gain and
 * gain-control values, and the VoIP DSCP and codec lists. Each test makes its own instance. Tests
 * that plug devices use fresh GUIDs and unplug them in a finally block, so no other test sees
 * them. Recorder keeps the listener callbacks as strings, so a test can compare their order and
 * count exactly.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class AudioInterfaceTests
    {
        private sealed class Recorder : AudioMuteListener, LevelListener
        {
            public readonly List<string> Events = new List<string>();

            public void onMute(AudioMuteDeviceType type, bool enabled)
            {
                Events.Add(type + " " + enabled);
            }

            public void onLevel(int level)
            {
                Events.Add("level " + level);
            }
        }

        private static string NewGuid()
        {
            // The "B" format gives a braced GUID; a new one for each device keeps device ids from
            // clashing between tests.
            return Guid.NewGuid().ToString("B");
        }

        private static MediaServicesInstance NewInstance(VoIPConfigurationAudio audio)
        {
            // Pairs the given audio configuration with a default video configuration, for tests
            // that need audio settings other than the defaults.
            return MediaServicesProvider.instance().newProviderInstance(audio, new VoIPConfigurationVideo());
        }

        [Fact]
        public void ListsDevicesAsPluggedAndSelectsThem()
        {
            string headset = NewGuid(), builtIn = NewGuid(), speaker = NewGuid();
            // The roles after the built-in flag make the device the default for those roles, here
            // console and communications.
            MediaHost.PlugMicrophone("Built-in microphone", builtIn, true, AudioDevice.Role.Console, AudioDevice.Role.Communications);
            MediaHost.PlugMicrophone("Headset microphone", headset, false);
            MediaHost.PlugSpeaker("Speakers", speaker, true, AudioDevice.Role.Multimedia);
            try
            {
                using (MediaServicesInstance instance = TestSupport.NewInstance())
                {
                    AudioInterface audio = instance.getAudioInterface();
                    MicrophoneDevice internalMicrophone = audio.Microphones.Single(device => device.GUID == builtIn);
                    MicrophoneDevice headsetMicrophone = audio.Microphones.Single(device => device.GUID == headset);
                    SpeakerDevice speakers = audio.Speakers.Single(device => device.GUID == speaker);
                    Assert.Equal("Built-in microphone", internalMicrophone.Name);
                    Assert.True(internalMicrophone.isBuiltIn && internalMicrophone.isDefaultConsoleDevice && internalMicrophone.isDefaultCommunicationsDevice);
                    Assert.False(internalMicrophone.isDefaultMultimediaDevice || headsetMicrophone.isBuiltIn || headsetMicrophone.isDefaultCommunicationsDevice);
                    Assert.True(speakers.isDefaultMultimediaDevice);
                    // HasSameRoles compares role flags: the headset has no roles, so it differs
                    // from the built-in microphone.
                    Assert.True(internalMicrophone.HasSameRoles(internalMicrophone));
                    Assert.False(internalMicrophone.HasSameRoles(headsetMicrophone));

                    // The engine starts on the default communications microphone; nothing was requested yet.
                    Assert.Equal(internalMicrophone, audio.getActiveMicrophone());
                    Assert.Null(audio.getUserRequestedMicrophone());

                    // Selecting sets both the active device and the user-requested one, as the
                    // following checks show.
                    audio.selectMicrophone(headsetMicrophone);
                    audio.selectSpeaker(speakers);
                    Assert.Equal(headsetMicrophone, audio.getActiveMicrophone());
                    Assert.Equal(headsetMicrophone, audio.getUserRequestedMicrophone());
                    Assert.Equal(speakers, audio.getActiveSpeaker());
                    Assert.Equal(speakers, audio.getUserRequestedSpeaker());
                }
            }
            finally
            {
                // Unplugging in finally keeps these devices out of later tests even when an
                // assertion above fails.
                MediaHost.UnplugMicrophone(builtIn);
                MediaHost.UnplugMicrophone(headset);
                MediaHost.UnplugSpeaker(speaker);
            }
        }

        [Fact]
        public void HotPlugUpdatesMicrophonesOnTheDispatcherAndFallsBackToTheDefault()
        {
            string fallback = NewGuid(), usb = NewGuid();
            MediaHost.PlugMicrophone("Built-in microphone", fallback, true, AudioDevice.Role.Communications);
            try
            {
                using (MediaServicesInstance instance = TestSupport.NewInstance())
                {
                    AudioInterface audio = instance.getAudioInterface();
                    var changes = new List<NotifyCollectionChangedAction>();
                    ((INotifyCollectionChanged)audio.Microphones).CollectionChanged += (sender, e) => changes.Add(e.Action);

                    // The plug is not seen at once; the collection changes only when the
                    // dispatcher is pumped.
                    MediaHost.PlugMicrophone("USB microphone", usb, false);
                    Assert.DoesNotContain(audio.Microphones, device => device.GUID == usb);
                    Assert.True(TestSupport.PumpUntil(() => audio.Microphones.Any(device => device.GUID == usb)));
                    // One Reset notification means the list is rebuilt as a whole, not edited item
                    // by item.
                    Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(changes));

                    MicrophoneDevice usbMicrophone = audio.Microphones.Single(device => device.GUID == usb);
                    audio.selectMicrophone(usbMicrophone);
                    // This unplugs the microphone that was just selected.
                    MediaHost.UnplugMicrophone(usb);
                    Assert.True(TestSupport.PumpUntil(() => audio.Microphones.All(device => device.GUID != usb)));

                    // The active microphone falls back to the communications default, while the
                    // requested one is still remembered after it is gone.
                    Assert.Equal(fallback, audio.getActiveMicrophone().GUID);
                    Assert.Equal(usbMicrophone, audio.getUserRequestedMicrophone());
                }
            }
            finally
            {
                // Unplugged again here in case an assertion failed before the unplug in the body.
                MediaHost.UnplugMicrophone(usb);
                MediaHost.UnplugMicrophone(fallback);
            }
        }

        [Fact]
        public void MuteListenerHearsEachMuteChangeUntilItIsCleared()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                AudioInterface audio = instance.getAudioInterface();
                var recorder = new Recorder();
                Assert.True(audio.setAudioMuteListener(recorder));

                Assert.True(audio.mute(true));
                // Muting an already muted microphone returns true but raises no second event; the
                // listener hears only changes.
                Assert.True(audio.mute(true));
                Assert.True(audio.setSpeakerMute(true));
                Assert.True(audio.isMuted());
                Assert.True(audio.getSpeakerMute());
                Assert.Equal(new[] { "Microphone True", "Speaker True" }, recorder.Events);

                // After the listener is cleared, later mute changes are no longer recorded, so the
                // count stays at two.
                Assert.True(audio.setAudioMuteListener(null));
                audio.mute(false);
                Assert.False(audio.isMuted());
                Assert.Equal(2, recorder.Events.Count);
            }
        }

        [Fact]
        public void GainsAndAgcModeKeepWhatTheEngineAccepts()
        {
            // The gain-control mode from the configuration is the mode the interface reports at
            // first.
            var config = new VoIPConfigurationAudio { transmitAutomaticGainControlMode = AutomaticGainControlMode.AdaptiveDigital };
            using (MediaServicesInstance instance = NewInstance(config))
            {
                AudioInterface audio = instance.getAudioInterface();
                Assert.Equal(AutomaticGainControlMode.AdaptiveDigital, audio.getAutomaticGainControlMode());
                Assert.True(audio.setAutomaticGainControlMode(AutomaticGainControlMode.Off));
                // 42 is not a defined mode, so it is refused and the mode stays Off.
                Assert.False(audio.setAutomaticGainControlMode((AutomaticGainControlMode)42));
                Assert.Equal(AutomaticGainControlMode.Off, audio.getAutomaticGainControlMode());

                Assert.True(audio.setSpeakerGain(30));
                Assert.True(audio.setMicrophoneGain(70));
                // Gains out of range are refused, such as 101 and -1, and the values accepted
                // before are kept.
                Assert.False(audio.setSpeakerGain(101));
                Assert.False(audio.setMicrophoneGain(-1));
                Assert.Equal(30, audio.getSpeakerGain());
                Assert.Equal(70, audio.getMicrophoneGain());
            }
        }

        [Fact]
        public void LevelListenerGetsTheLevelOfSamplesFromTheMicrophoneInUse()
        {
            string microphone = NewGuid(), other = NewGuid();
            MediaHost.PlugMicrophone("Headset microphone", microphone, false, AudioDevice.Role.Communications);
            MediaHost.PlugMicrophone("Webcam microphone", other, false);
            try
            {
                using (MediaServicesInstance instance = TestSupport.NewInstance())
                {
                    AudioInterface audio = instance.getAudioInterface();
                    var recorder = new Recorder();
                    Assert.True(audio.setMicrophoneAudioLevelListener(recorder));
                    // 480 samples of a sine wave with amplitude 30000 and a period of 48 samples,
                    // which makes ten full periods.
                    short[] tone = Enumerable.Range(0, 480).Select(i => (short)(30000 * Math.Sin(i * 2 * Math.PI / 48))).ToArray();

                    // Only the microphone in use reports levels: silence gives level 0, the tone
                    // gives 65, and the tone fed to the other microphone adds nothing.
                    MediaHost.FeedMicrophone(microphone, new short[480]);
                    MediaHost.FeedMicrophone(microphone, tone);
                    MediaHost.FeedMicrophone(other, tone);
                    Assert.Equal(new[] { "level 0", "level 65" }, recorder.Events);

                    audio.setMicrophoneAudioLevelListener(null);
                    // With the level listener cleared, feeding the microphone in use adds no
                    // event.
                    MediaHost.FeedMicrophone(microphone, tone);
                    Assert.Equal(2, recorder.Events.Count);
                }
            }
            finally
            {
                MediaHost.UnplugMicrophone(microphone);
                MediaHost.UnplugMicrophone(other);
            }
        }

        [Fact]
        public void VoIPConfigurationReadsAndChangesTheEngineDscpAndCodecs()
        {
            var config = new VoIPConfigurationAudio { listCodecs = new List<AudioCodec> { AudioCodec.Opus, AudioCodec.G711U } };
            using (MediaServicesInstance instance = NewInstance(config))
            {
                VoIPConfiguration voip = instance.getAudioInterface().getVoIPConfiguration();
                // The DSCP reads back the engine's starting value before any change.
                Assert.Equal(46, voip.getDscpValue());
                Assert.True(voip.setDscpValue(34));
                // DSCP is a 6-bit field, so 64 is refused and 34 stays.
                Assert.False(voip.setDscpValue(64));
                Assert.Equal(34, voip.getDscpValue());

                // The supported list is every AudioCodec value, in declaration order.
                Assert.Equal(Enum.GetValues(typeof(AudioCodec)), voip.getSupportedCodecList());
                Assert.Equal(new[] { AudioCodec.Opus, AudioCodec.G711U }, voip.getCurrentCodecList());
                Assert.True(voip.setCurrentCodecList(new[] { AudioCodec.G722 }));
                // A list that holds any undefined codec is refused as a whole, and the current
                // list is left as it was.
                Assert.False(voip.setCurrentCodecList(new[] { AudioCodec.G729, (AudioCodec)9 }));
                Assert.Equal(new[] { AudioCodec.G722 }, voip.getCurrentCodecList());
            }
        }
    }
}
