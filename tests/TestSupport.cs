/*
 * Helpers shared by the media tests: building an instance with default audio and video
 * configurations, and pumping the dispatcher to wait for asynchronous results; test
 * parallelization is turned off for the whole assembly.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galdevia.ClientServices.Media.Tests
{
    internal static class TestSupport
    {
        internal static MediaServicesInstance NewInstance()
        {
            return MediaServicesProvider.instance().newProviderInstance(new VoIPConfigurationAudio(), new VoIPConfigurationVideo());
        }

        /// <summary>
        /// Runs the calling thread's dispatcher until the condition holds or the time is up.
        /// </summary>
        internal static bool PumpUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    return false;
                }
                var frame = new DispatcherFrame();
                // The Background-priority callback ends the nested frame only after queued
                // higher-priority work has run, so posted callbacks get their turn before the
                // condition is checked again.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }
}
