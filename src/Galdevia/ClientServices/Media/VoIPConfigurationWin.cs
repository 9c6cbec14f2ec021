#pragma warning disable 0618

using System;
using System.Runtime;
using Galdevia.ClientServices.Core;

namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// Windows implementation
   /// </summary>
   [Obsolete("This interface is deprecated use VoIPConfigurationAudio or VoIPConfigurationVideo instead")]
   class VoIPConfigurationWin : VoIPConfiguration
   {
   }
}
