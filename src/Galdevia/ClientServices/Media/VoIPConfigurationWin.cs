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
      public bool setDscpValue(int dscpValue) { throw new NotImplementedException(); }
      public int getDscpValue() { throw new NotImplementedException(); }
      public AudioCodec[] getSupportedCodecList() { throw new NotImplementedException(); }
      public AudioCodec[] getCurrentCodecList() { throw new NotImplementedException(); }
      public bool setCurrentCodecList(AudioCodec[] codecs) { throw new NotImplementedException(); }
   }
}
