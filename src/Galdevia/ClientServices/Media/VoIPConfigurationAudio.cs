/*
 * Holds the audio settings read by MediaServicesInstance when it builds the native audio
 * configuration. Each setting is a plain field behind a get/set property, with the defaults set in
 * the constructor. Equals compares every setting by value, nested configurations and the codec
 * list included, so two separately built objects with the same settings compare equal.
 */
using System;
using System.Collections.Generic;

namespace Galdevia.ClientServices.Media
{
    //Used to pass audio codec specific configuration param to the audio engine
    public class VoIPConfigurationAudio
    {
        bool _disableSilenceSup;

        int _dscpAudio;

        bool _automaticDscpConfigurationEnabled;
        int _firstPingInterval;
        int _periodicPingInterval;

        int _minPortRange;
        int _maxPortRange;

        int _dtmfPayloadType;

        int _opusPayloadType;

        /// <summary>
        /// Converted in list order to native codec entries; the property hands out this same list,
        /// so callers that change it change this object and its Equals result.
        /// </summary>
        List<AudioCodec> _listCodecs;

        VoiceActivityDetectionMode _voiceActivityDetectionMode;

        EchoCancellationMode _echoCancellationMode;
        EchoCancellationMobileMode _echoCancellationMobileMode;

        BackgroundNoiseGenerationMode _backgroundNoiseGenerationMode;

        NoiseSuppressionMode _transmitNoiseSuppressionMode;
        NoiseSuppressionMode _receiveNoiseSuppressionMode;

        AutomaticGainControlMode _transmitAutomaticGainControlMode;
        AutomaticGainControlConfiguration _transmitAutomaticGainControlConfiguration;

        AutomaticGainControlMode _receiveAutomaticGainControlMode;
        AutomaticGainControlConfiguration _receiveAutomaticGainControlConfiguration;

        OpusCodecProfileMode _opusMode;

        /// <summary>
        /// Null is allowed here; the converter treats null like an empty path, though Equals does
        /// not.
        /// </summary>
        String _toneFilePath;

        /// <summary>
        /// Null by default, which makes the native hasDscpPrecedence flag false unless a caller
        /// supplies a configuration.
        /// </summary>
        DSCPPrecedenceConfiguration _dscpConfig;

        Layer2PriorityMarking _layer2Priority;

        /// <summary>
        /// Every field gets an explicit default, so a freshly built object can be passed to
        /// MediaServicesInstance unchanged.
        /// </summary>
        public VoIPConfigurationAudio()
        {

            _opusMode = OpusCodecProfileMode.WideBand;

            _disableSilenceSup = false;
            // Sent unchanged as the native audio dscp value.
            _dscpAudio = 46;
            _automaticDscpConfigurationEnabled = true;
            _firstPingInterval = 2;
            _periodicPingInterval = 15;
            // The default port bounds are copied as-is into the native port range; nothing here
            // checks that min does not exceed max.
            _minPortRange = 1024;
            _maxPortRange = 1535;
            // Default payload type numbers for DTMF and Opus, passed through unchanged.
            _dtmfPayloadType = 120;
            _opusPayloadType = 116;
            // An empty list, not null, so a new object contributes no codecs but still compares
            // equal to another new object.
            _listCodecs = new List<AudioCodec>();
            _echoCancellationMode = EchoCancellationMode.Default;
            _echoCancellationMobileMode = EchoCancellationMobileMode.Default;
            _receiveNoiseSuppressionMode = NoiseSuppressionMode.Default;
            _transmitNoiseSuppressionMode = NoiseSuppressionMode.Default;
            _backgroundNoiseGenerationMode = BackgroundNoiseGenerationMode.Default;
            _voiceActivityDetectionMode = VoiceActivityDetectionMode.Default;
            _transmitAutomaticGainControlMode = AutomaticGainControlMode.Default;
            // Both gain control configurations start non-null, so their values are copied into the
            // native struct unless a caller sets them to null.
            _transmitAutomaticGainControlConfiguration = new AutomaticGainControlConfiguration();
            _receiveAutomaticGainControlMode = AutomaticGainControlMode.Default;
            _receiveAutomaticGainControlConfiguration = new AutomaticGainControlConfiguration();
            _toneFilePath = "";
            _dscpConfig = null;
            _layer2Priority = Layer2PriorityMarking.BestEffort;
        }

        public bool disableSilenceSup
        {
            get { return _disableSilenceSup; }
            set { _disableSilenceSup = value; }
        }

        public int dscpAudio
        {
            get { return _dscpAudio; }
            set { _dscpAudio = value; }
        }

        public bool automaticDscpConfigurationEnabled
        {
            get { return _automaticDscpConfigurationEnabled; }
            set { _automaticDscpConfigurationEnabled = value; }
        }

        public int firstPingInterval
        {
            get { return _firstPingInterval; }
            set { _firstPingInterval = value; }
        }
        public int periodicPingInterval
        {
            get { return _periodicPingInterval; }
            set { _periodicPingInterval = value; }
        }
        public int minPortRange
        {
            get { return _minPortRange; }
            set { _minPortRange = value; }
        }
        public int maxPortRange
        {
            get { return _maxPortRange; }
            set { _maxPortRange = value; }
        }

        public int dtmfPayloadType
        {
            get { return _dtmfPayloadType; }
            set { _dtmfPayloadType = value; }
        }

        public int opusPayloadType
        {
            get { return _opusPayloadType; }
            set { _opusPayloadType = value; }
        }

        /// <summary>
        /// The setter stores the given reference; assigning null is allowed and simply sends no
        /// codecs.
        /// </summary>
        public List<AudioCodec> listCodecs
        {
            get { return _listCodecs; }
            set { _listCodecs = value; }
        }

        public VoiceActivityDetectionMode voiceActivityDetectionMode
        {
            get { return _voiceActivityDetectionMode; }
            set { _voiceActivityDetectionMode = value; }
        }

        public EchoCancellationMode echoCancellationMode
        {
            get { return _echoCancellationMode; }
            set { _echoCancellationMode = value; }
        }

        public EchoCancellationMobileMode echoCancellationMobileMode
        {
            get { return _echoCancellationMobileMode; }
            set { _echoCancellationMobileMode = value; }
        }

        public BackgroundNoiseGenerationMode backgroundNoiseGenerationMode
        {
            get { return _backgroundNoiseGenerationMode; }
            set { _backgroundNoiseGenerationMode = value; }
        }

        public NoiseSuppressionMode transmitNoiseSuppressionMode
        {
            get { return _transmitNoiseSuppressionMode; }
            set { _transmitNoiseSuppressionMode = value; }
        }

        public NoiseSuppressionMode receiveNoiseSuppressionMode
        {
            get { return _receiveNoiseSuppressionMode; }
            set { _receiveNoiseSuppressionMode = value; }
        }
        public AutomaticGainControlMode transmitAutomaticGainControlMode
        {
            get { return _transmitAutomaticGainControlMode; }
            set { _transmitAutomaticGainControlMode = value; }
        }

        public AutomaticGainControlConfiguration transmitAutomaticGainControlConfiguration
        {
            get { return _transmitAutomaticGainControlConfiguration; }
            set { _transmitAutomaticGainControlConfiguration = value; }
        }

        public AutomaticGainControlMode receiveAutomaticGainControlMode
        {
            get { return _receiveAutomaticGainControlMode; }
            set { _receiveAutomaticGainControlMode = value; }
        }

        public AutomaticGainControlConfiguration receiveAutomaticGainControlConfiguration
        {
            get { return _receiveAutomaticGainControlConfiguration; }
            set { _receiveAutomaticGainControlConfiguration = value; }
        }

        public OpusCodecProfileMode opusMode
        {
            get { return _opusMode; }
            set { _opusMode = value; }
        }

        /// <summary>
        /// A null value is converted as an empty string when the native config is built.
        /// </summary>
        public String toneFilePath
        {
            get { return _toneFilePath; }
            set { _toneFilePath = value; }
        }

        public DSCPPrecedenceConfiguration dscpConfig
        {
            get { return _dscpConfig; }
            set { _dscpConfig = value; }
        }

        public Layer2PriorityMarking layer2Priority
        {
            get { return _layer2Priority; }
            set { _layer2Priority = value; }
        }


        /// <summary>
        /// Compares all settings by value; nested objects rely on their own Equals, and each
        /// nullable field must be null on both sides or equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to VoIPConfigurationAudio return false.
            VoIPConfigurationAudio p = obj as VoIPConfigurationAudio;
            if ((object)p == null)
            {
                return false;
            }

            // Same reference is equal without comparing fields.
            if ((object)this == p)
            {
                return true;
            }

            // Plain value fields are compared first, returning false at the first difference
            // before any nested object is examined.
            if (_disableSilenceSup != p._disableSilenceSup)
                return false;

            if (_dscpAudio != p._dscpAudio)
                return false;

            if (_firstPingInterval != p._firstPingInterval)
                return false;

            if (_periodicPingInterval != p._periodicPingInterval)
                return false;

            if (_minPortRange != p._minPortRange)
                return false;

            if (_maxPortRange != p._maxPortRange)
                return false;

            if (_dtmfPayloadType != p._dtmfPayloadType)
                return false;

            if (_opusPayloadType != p._opusPayloadType)
                return false;

            if (_voiceActivityDetectionMode != p._voiceActivityDetectionMode)
                return false;

            if (_echoCancellationMode != p._echoCancellationMode)
                return false;

            if (_echoCancellationMobileMode != p._echoCancellationMobileMode)
                return false;

            if (_backgroundNoiseGenerationMode != p._backgroundNoiseGenerationMode)
                return false;

            if (_transmitNoiseSuppressionMode != p._transmitNoiseSuppressionMode)
                return false;

            if (_receiveNoiseSuppressionMode != p._receiveNoiseSuppressionMode)
                return false;

            if (_transmitAutomaticGainControlMode != p._transmitAutomaticGainControlMode)
                return false;

            if (_opusMode != p._opusMode)
                return false;

            if (_receiveAutomaticGainControlMode != p._receiveAutomaticGainControlMode)
                return false;

            if (_layer2Priority != p._layer2Priority)
                return false;

            if (_automaticDscpConfigurationEnabled != p._automaticDscpConfigurationEnabled)
                return false;


            // Null on one side and non-null on the other is unequal; for the nested configuration,
            // equality depends on its own Equals.
            if (_transmitAutomaticGainControlConfiguration != null)
            {
                if (!_transmitAutomaticGainControlConfiguration.Equals(p._transmitAutomaticGainControlConfiguration))
                    return false;
            }
            else if (p._transmitAutomaticGainControlConfiguration != null)
                return false;

            if (_receiveAutomaticGainControlConfiguration != null)
            {
                if (!_receiveAutomaticGainControlConfiguration.Equals(p._receiveAutomaticGainControlConfiguration))
                    return false;
            }
            else if (p._receiveAutomaticGainControlConfiguration != null)
                return false;

            // String.Equals is ordinal and case-sensitive, and a null path is not equal to an
            // empty one, even though both convert to the same native value.
            if (_toneFilePath != null)
            {
                if (!_toneFilePath.Equals(p._toneFilePath))
                    return false;
            }
            else if (p._toneFilePath != null)
                return false;

            // A null precedence configuration equals only another null one.
            if (_dscpConfig != null)
            {
                if (!_dscpConfig.Equals(p._dscpConfig))
                    return false;
            }
            else if (p._dscpConfig != null)
                return false;

            // SequenceEqual is order-sensitive and counts duplicates: [A, B] and [B, A] are
            // unequal, and an empty list is not equal to a null one.
            if (_listCodecs != null)
            {
                if (p._listCodecs == null || !System.Linq.Enumerable.SequenceEqual(_listCodecs, p._listCodecs))
                    return false;
            }
            else if (p._listCodecs != null)
                return false;

            // Reached only when every setting matched.
            return true;
        }
    }
}
