using System;
using System.Runtime.InteropServices;

namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// A class for playing audio files
   /// </summary>
   partial class AudioFilePlayerImpl : AudioFilePlayer, IDisposable
   {
      /// <summary>
      /// Audio engine
      /// </summary>
      private unsafe clientsdk.media.IAudioEngine* m_pAudioEngine;

      /// <summary>
      /// AudioFilePlayerListener interface
      /// </summary>
      private AudioFilePlayerListener m_pAudioFilePlayerListener;

      /// <summary>
      /// Token for media start
      /// </summary>
      private int m_nToken;

      /// <summary>
      /// Tone data
      /// </summary>
      private AudioTone m_eTone;

      /// <summary>
      /// File data
      /// </summary>
      private string m_strFile;

      /// <summary>
      /// Play in loop setting
      /// </summary>
      private bool m_bLoop;

      /// <summary>
      /// Play duration setting
      /// </summary>
      private int m_nDuration;

      /// <summary>
      /// Gain setting
      /// </summary>
      private int m_nGain;

      /// <summary>
      /// Use speaker setting
      /// </summary>
      private bool m_bUseSpeaker;

      /// <summary>
      /// Use stream setting
      /// </summary>
      private bool m_bUseStream;

      /// <summary>
      /// Indicates if m_bUseStream has been set.
      /// </summary>
      private bool m_bUseStreamSet;

      /// <summary>
      /// Mutex to synchronize access to this class.
      /// </summary>
      System.Threading.Mutex m_AudioFilePlayerMutex;
      /// <summary>
      /// Sets tone to play
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool setTone(AudioTone tone)
      {
         // Every setter but setGain follows one rule. A value is accepted only while nothing is playing, and
         // the return says whether it was taken. On false, the previous value stays in place.
         bool ret = !isPlaying();
         if (ret)
         {
            m_eTone = tone;
         }
         return ret;
      }
      /// <summary>
      /// Gets tone to play
      /// </summary>
      public virtual AudioTone getTone()
      {
         // Getters do not check the playing state. They return the last accepted value.
         return m_eTone;
      }
      /// <summary>
      /// Sets file path to play
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool setFile(string file)
      {
         bool ret = !isPlaying();
         if (ret)
         {
            m_strFile = file;
         }
         return ret;
      }
      /// <summary>
      /// Gets file path to play
      /// </summary>
      public virtual string getFile()
      {
         return m_strFile;
      }
      /// <summary>
      /// Sets flag to indicate if current tone/file should be looped
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool setLoop(bool loop)
      {
         bool ret = !isPlaying();
         if (ret)
         {
            m_bLoop = loop;
         }
         return ret;
      }
      /// <summary>
      /// Gets flag to indicate if current tone/file should be looped
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool isLoop()
      {
         return m_bLoop;
      }
      /// <summary>
      /// Sets duration in ms for current tone/file
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool setDuration(int duration)
      {
         bool ret = !isPlaying();
         if (ret)
         {
            // Duration is stored as given, with no range check, so zero or negative values are
            // kept.
            m_nDuration = duration;
         }
         return ret;
      }
      /// <summary>
      /// Gets duration in ms for current tone/file
      /// </summary>
      public virtual int getDuration()
      {
         return m_nDuration;
      }
      /// <summary>
      /// Sets flag to indicate if current tone/file should be played in the speaker or ringer (default)
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool setUseSpeaker(bool useSpeaker)
      {
         bool ret = !isPlaying();
         if (ret)
         {
            m_bUseSpeaker = useSpeaker;
         }
         return ret;
      }
      /// <summary>
      /// Gets flag to indicate if current tone/file should be played in the speaker or ringer (default)
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool isUsingSpeaker()
      {
         return m_bUseSpeaker;
      }
      /// <summary>
      /// Sets flag to indicate if current tone/file should be played in the audio stream
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool setUseStream(bool useStream)
      {
         bool ret = !isPlaying();
         if (ret)
         {
            m_bUseStream = useStream;
            // This marks an explicit choice. From now on isUsingStream returns m_bUseStream
            // instead of deriving it from the speaker flag. Nothing clears it again.
            m_bUseStreamSet = true;
         }
         return ret;
      }
      /// <summary>
      /// Gets flag to indicate if current tone/file should be played in the audio stream
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool isUsingStream()
      {
         // Until setUseStream succeeds, the stream flag is the inverse of the speaker flag. For
         // example, useSpeaker true gives stream false, and useSpeaker false gives stream true.
         return m_bUseStreamSet ? m_bUseStream : !m_bUseSpeaker;
      }
      /// <summary>
      /// Listener proxy the engine reports through: player handle at +4, listener handle at +8
      /// </summary>
      private unsafe CAudioFilePlayerListenerProxy* m_pListenerProxy;
      /// <summary>
      /// Constructor
      /// </summary>
      internal unsafe AudioFilePlayerImpl(clientsdk.media.IAudioEngine* pAudioEngine, AudioFilePlayerListener pAudioFilePlayerListener)
      {
         m_AudioFilePlayerMutex = new System.Threading.Mutex();
         m_pAudioEngine = pAudioEngine;
         m_pAudioFilePlayerListener = pAudioFilePlayerListener;
         m_eTone = AudioTone.Undefined;
         m_nGain = 100;
         m_nToken = -1;
         // A null listener still gets a handle; the proxy skips a handle whose target is null.
         m_pListenerProxy = (CAudioFilePlayerListenerProxy*)Module1.AllocateNew((uint)sizeof(CAudioFilePlayerListenerProxy));
         Module1.AllocatePlayerHandle((PlayerRoot*)((byte*)m_pListenerProxy + 4), this);
         Module1.AllocateListenerHandle((PlayerListenerRoot*)((byte*)m_pListenerProxy + 8), pAudioFilePlayerListener);
      }
      /// <summary>
      /// Sets the gain, also on a running playback
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool setGain(int gain)
      {
         m_AudioFilePlayerMutex.WaitOne();
         try
         {
            m_nGain = gain;
            bool ret = m_nToken < 0 || NativeMethods.SetPlaybackGain(m_pAudioEngine, m_nToken, gain);
            GC.KeepAlive(this);
            return ret;
         }
         finally
         {
            m_AudioFilePlayerMutex.ReleaseMutex();
         }
      }
      /// <summary>
      /// Gets the gain
      /// </summary>
      public virtual int getGain()
      {
         return m_nGain;
      }
      /// <summary>
      /// Starts playing the file, or the tone when no file is set
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool startPlaying()
      {
         m_AudioFilePlayerMutex.WaitOne();
         try
         {
            // One playback at a time: the first one's stop notification would end a second.
            if (isPlaying())
            {
               return false;
            }
            if (string.IsNullOrEmpty(m_strFile))
            {
               m_nToken = NativeMethods.PlayTone(m_pAudioEngine, (clientsdk.media.IAudioEngine.etTONE_TYPE)m_eTone, m_bLoop, m_nDuration, m_nGain, m_bUseSpeaker, isUsingStream(), m_pListenerProxy);
            }
            else
            {
               StdString file;
               Module1.InitSmallString(&file);
               byte[] chars = System.Text.Encoding.UTF8.GetBytes(m_strFile);
               fixed (byte* pChars = chars)
               {
                  Module1.AssignStringChars(&file, (sbyte*)pChars, (uint)chars.Length);
               }
               m_nToken = NativeMethods.PlayFile(m_pAudioEngine, &file, m_bLoop, m_nDuration, m_nGain, m_bUseSpeaker, isUsingStream(), m_pListenerProxy);
               Module1.ReleaseString(&file);
            }
            GC.KeepAlive(this);
            return m_nToken >= 0;
         }
         finally
         {
            m_AudioFilePlayerMutex.ReleaseMutex();
         }
      }
      /// <summary>
      /// Stops playing
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool stopPlaying()
      {
         m_AudioFilePlayerMutex.WaitOne();
         try
         {
            // The token is cleared first: the engine's stop notification calls stopPlaying again,
            // which then finds nothing to stop.
            int nToken = m_nToken;
            m_nToken = -1;
            bool ret = nToken >= 0 && NativeMethods.StopPlayback(m_pAudioEngine, nToken);
            GC.KeepAlive(this);
            return ret;
         }
         finally
         {
            m_AudioFilePlayerMutex.ReleaseMutex();
         }
      }
      /// <summary>
      /// Tells whether the engine still plays this player's tone or file
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool isPlaying()
      {
         int nToken = m_nToken;
         bool ret = nToken >= 0 && NativeMethods.IsPlaybackActive(m_pAudioEngine, nToken);
         GC.KeepAlive(this);
         return ret;
      }
      /// <summary>
      /// Stops playing and frees the listener proxy
      /// </summary>
      unsafe void Cleanup()
      {
         m_AudioFilePlayerMutex.WaitOne();
         try
         {
            if (m_pListenerProxy != null)
            {
               stopPlaying();
               Module1.FreePlayerHandle((PlayerRoot*)((byte*)m_pListenerProxy + 4));
               Module1.FreeListenerHandle((PlayerListenerRoot*)((byte*)m_pListenerProxy + 8));
               Module1.FreeBlock(m_pListenerProxy);
               m_pListenerProxy = null;
            }
         }
         finally
         {
            m_AudioFilePlayerMutex.ReleaseMutex();
         }
      }
      // Destructor (IDisposable.Dispose)
      protected virtual void Dispose(bool bDisposing)
      {
         // Cleanup runs only when bDisposing is true. A call with false releases nothing here.
         if (bDisposing)
         {
            Cleanup();
         }
      }
      public void Dispose()
      {
         Dispose(true);
         // Suppressing finalization after Cleanup means the release work is not attempted a second
         // time during finalization.
         System.GC.SuppressFinalize(this);
      }
   }
} // namespace Galdevia.ClientServices.Media
