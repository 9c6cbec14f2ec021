#pragma warning disable 0618

using System;
using System.Runtime;

namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// Windows implementation
   /// </summary>
   [Obsolete("This interface is deprecated use VoIPConfigurationAudio or VoIPConfigurationVideo instead")]
   class VoIPConfigurationWin : VoIPConfiguration
   {
      /// <summary>
      /// Audio engine whose configuration this object reads and changes
      /// </summary>
      unsafe galdevia.IAudioEngineInternal* m_pAudioEngine;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="pAudioEngine">Audio engine</param>
      internal unsafe VoIPConfigurationWin(galdevia.IAudioEngineInternal* pAudioEngine)
      {
         m_pAudioEngine = pAudioEngine;
      }
      /// <summary>
      /// Sets the DSCP value of the audio packets
      /// </summary>
      /// <param name="dscpValue">DSCP value, 0 to 63</param>
      /// <returns>False when the engine refuses the value</returns>
      public unsafe bool setDscpValue(int dscpValue)
      {
         return NativeMethods.SetAudioDscp(m_pAudioEngine, dscpValue);
      }
      /// <summary>
      /// Get the DSCP value of the audio packets
      /// </summary>
      public unsafe int getDscpValue()
      {
         return NativeMethods.GetAudioDscp(m_pAudioEngine);
      }
      /// <summary>
      /// Get the codecs the engine offers
      /// </summary>
      public unsafe AudioCodec[] getSupportedCodecList()
      {
         IntVector codecs;
         Module1.InitIntVector(&codecs);
         NativeMethods.GetSupportedAudioCodecs(m_pAudioEngine, &codecs);
         return ToCodecArray(&codecs);
      }
      /// <summary>
      /// Get the codecs the engine is configured with
      /// </summary>
      public unsafe AudioCodec[] getCurrentCodecList()
      {
         IntVector codecs;
         Module1.InitIntVector(&codecs);
         NativeMethods.GetAudioCodecs(m_pAudioEngine, &codecs);
         return ToCodecArray(&codecs);
      }
      /// <summary>
      /// Sets the codecs the engine is configured with
      /// </summary>
      /// <param name="codecs">Codecs, each one the engine offers</param>
      /// <returns>False, and nothing changes, when the engine does not offer one of them</returns>
      public unsafe bool setCurrentCodecList(AudioCodec[] codecs)
      {
         IntVector codecIds;
         Module1.InitIntVector(&codecIds);
         foreach (AudioCodec codec in codecs)
         {
            int nCodec = (int)codec;
            Module1.AppendInt(&codecIds, &nCodec);
         }
         bool bResult = NativeMethods.SetAudioCodecs(m_pAudioEngine, &codecIds);
         Module1.ReleaseIntVector(&codecIds);
         return bResult;
      }
      /// <summary>
      /// Copies the codec ids of a vector into an array and releases the vector
      /// </summary>
      static unsafe AudioCodec[] ToCodecArray(IntVector* pCodecs)
      {
         AudioCodec[] codecs = new AudioCodec[(*(int*)((byte*)pCodecs + 4) - *(int*)pCodecs) / sizeof(int)];
         for (int i = 0; i < codecs.Length; i++)
         {
            codecs[i] = (AudioCodec)((int*)*(int*)pCodecs)[i];
         }
         Module1.ReleaseIntVector(pCodecs);
         return codecs;
      }
   }
}
