using System;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// Describes video configuration settings.
    /// </summary>
    public class VoIPConfigurationVideo
    {
        private bool _enabled;
        private bool _h263Enabled;
        private bool _cpuAdaptiveVideoEnabled;
        private int _dscpVideo;
        private bool _automaticDscpConfigurationEnabled;
        private int _firstVideoPingInterval;
        private int _periodicVideoPingInterval;
        private int _minPortRange;
        private int _maxPortRange;
        private BfcpTransportMode _bfcpMode;
        private CongestionControlAlgorithm _congestionControlAlgorithm;
        private int _anyNetworkBandwidthLimitKbps;
        private int _cellularNetworkBandwidthLimitKbps;
        private MaxVideoResolution _maxVideoResolution;
        private bool _enableMultipleVideoStreamSupport;
        private DSCPPrecedenceConfiguration _dscpConfig;
        private ForwardErrorCorrection _forwardErrorCorrection;
        private VideoCodecVendor _videoCodecVendor;
        private bool _retransmissionEnabled;
        private bool _h264HighProfileEnabled;
        private Layer2PriorityMarking _layer2Priority;

        /// <summary>
        /// Initializes a new instance of the <see cref="VoIPConfigurationVideo"/> class.
        /// This instance is using default values.
        /// </summary>
        public VoIPConfigurationVideo()
        {
            _enabled = true;
            _h263Enabled = false;
            _cpuAdaptiveVideoEnabled = true;
            // The default DSCP value for video packets. A DSCP code point is 6 bits, so only 0 to
            // 63 are meaningful, but the setter accepts any int.
            _dscpVideo = 34;
            _automaticDscpConfigurationEnabled = true;
            // Both ping intervals are in seconds. The first ICE ping goes out after 2 seconds, and
            // later ones every 15 seconds.
            _firstVideoPingInterval = 2;
            _periodicVideoPingInterval = 15;
            // The default port range is 0x600 to 0x7FF, which is 1536 to 2047 inclusive (512
            // ports). It is stored as two separate values, and nothing here checks that the
            // minimum is not above the maximum.
            _minPortRange = 0x600;
            _maxPortRange = 0x7FF;
            _bfcpMode = BfcpTransportMode.Disabled;
            _congestionControlAlgorithm = CongestionControlAlgorithm.Google;
            // The default limit is 0x500 = 1280 kbps on any network. On cellular it is 0x200 = 512
            // kbps, so the cellular cap starts at 40% of the general one.
            _anyNetworkBandwidthLimitKbps = 0x500;
            _cellularNetworkBandwidthLimitKbps = 0x200;
            _maxVideoResolution = MaxVideoResolution.MAX_AUTO;
            _enableMultipleVideoStreamSupport = false;
            // By default no precedence configuration is set. Equals treats null as a valid value,
            // not as an error.
            _dscpConfig = null;
            _forwardErrorCorrection = ForwardErrorCorrection.None;
            _videoCodecVendor = VideoCodecVendor.Radvision;
            _retransmissionEnabled = true;
            _h264HighProfileEnabled = true;
            _layer2Priority = Layer2PriorityMarking.BestEffort;
        }

        /// <summary>
        /// Gets or sets the boolean value indicating whether video is enabled.
        /// </summary>
        /// <value><c>true</c> if video is enabled; otherwise, <c>false</c>.</value>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value telling if H263 is enabled in the H264 SDES answer.
        /// </summary>
        /// <value><c>true</c> if H263 is enabled; otherwise, <c>false</c>.</value>
        public bool h263Enabled
        {
            get { return _h263Enabled; }
            set { _h263Enabled = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value telling whether CPU adaptive video is enabled.
        /// </summary>
        /// <value><c>true</c> if CPU adaptive video is enabled; otherwise, <c>false</c>.</value>
        public bool cpuAdaptiveVideoEnabled
        {
            get { return _cpuAdaptiveVideoEnabled; }
            set { _cpuAdaptiveVideoEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the dscp video.
        /// </summary>
        /// <value>The dscp video.</value>
        public int dscpVideo
        {
            // Stored unchanged. Nothing here limits the value to the 0 to 63 DSCP range.
            get { return _dscpVideo; }
            set { _dscpVideo = value; }
        }

        /// <summary>
        /// Gets or sets the boolean value defining whether automatic DSCP configuration is enabled.
        /// </summary>
        /// <value><c>true</c> if automatic DSCP configuration is enabled; otherwise, <c>false</c>.</value>
        public bool automaticDscpConfigurationEnabled
        {
            get { return _automaticDscpConfigurationEnabled; }
            set { _automaticDscpConfigurationEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the value in seconds defining when to send the first video ICE ping.
        /// </summary>
        /// <value>The first video ping interval.</value>
        public int firstVideoPingInterval
        {
            // In seconds. The setter does not check for zero or negative values.
            get { return _firstVideoPingInterval; }
            set { _firstVideoPingInterval = value; }
        }

        /// <summary>
        /// Gets or sets the value in seconds defining when to send periodic video ICE pings.
        /// </summary>
        /// <value>The periodic video ping interval.</value>
        public int periodicVideoPingInterval
        {
            // In seconds. The setter does not check for zero or negative values.
            get { return _periodicVideoPingInterval; }
            set { _periodicVideoPingInterval = value; }
        }

        /// <summary>
        /// Gets or sets the minimum port range value.
        /// </summary>
        /// <value>The minimum port range value.</value>
        public int minPortRange
        {
            // The setter stores the value as given. It does not check the range or compare it with
            // maxPortRange.
            get { return _minPortRange; }
            set { _minPortRange = value; }
        }

        /// <summary>
        /// Gets or sets the maximal port range value.
        /// </summary>
        /// <value>The maximal port range value.</value>
        public int maxPortRange
        {
            // The setter stores the value as given. Keeping minPortRange at or below this value is
            // left to the caller.
            get { return _maxPortRange; }
            set { _maxPortRange = value; }
        }

        /// <summary>
        /// Gets or sets the BFCP mode.
        /// </summary>
        /// <value>The BFCP mode.</value>
        public BfcpTransportMode bfcpMode
        {
            get { return _bfcpMode; }
            set { _bfcpMode = value; }
        }

        /// <summary>
        /// Gets or sets the congestion control algorithm.
        /// </summary>
        /// <value>The congestion control algorithm.</value>
        public CongestionControlAlgorithm congestionControlAlgorithm
        {
            get { return _congestionControlAlgorithm; }
            set { _congestionControlAlgorithm = value; }
        }

        /// <summary>
        /// Gets or sets the any network bandwidth limit kbps.
        /// </summary>
        /// <value>The any network bandwidth limit kbps.</value>
        public int anyNetworkBandwidthLimitKbps
        {
            // In kbps. The setter accepts any int, including zero or negative values.
            get { return _anyNetworkBandwidthLimitKbps; }
            set { _anyNetworkBandwidthLimitKbps = value; }
        }

        /// <summary>
        /// Gets or sets the cellular network bandwidth limit kbps.
        /// </summary>
        /// <value>The cellular network bandwidth limit kbps.</value>
        public int cellularNetworkBandwidthLimitKbps
        {
            // In kbps. No relationship with anyNetworkBandwidthLimitKbps is enforced.
            get { return _cellularNetworkBandwidthLimitKbps; }
            set { _cellularNetworkBandwidthLimitKbps = value; }
        }

        /// <summary>
        /// Gets or sets the maximum video resolution.
        /// </summary>
        /// <value>The maximum video resolution.</value>
        public MaxVideoResolution maxVideoResolution
        {
            get { return _maxVideoResolution; }
            set { _maxVideoResolution = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether support for multiple video streams is enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if support for multiple video stream is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool enableMultipleVideoStreamSupport
        {
            get { return _enableMultipleVideoStreamSupport; }
            set { _enableMultipleVideoStreamSupport = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the DSCP precendence configuration for the call.
        /// </summary>
        /// <value>
        /// The DSCP precedence configuration for the call.
        /// </value>
        public DSCPPrecedenceConfiguration dscpConfig
        {
            // May be null, which is the default. Readers of this property must handle that case.
            get { return _dscpConfig; }
            set { _dscpConfig = value; }
        }

        /// <summary>
        /// Gets or sets the forward error correction type for video.
        /// </summary>
        /// <value>
        /// The forward error correction type for video.
        /// </value>
        public ForwardErrorCorrection forwardErrorCorrection
        {
            get { return _forwardErrorCorrection; }
            set { _forwardErrorCorrection = value; }
        }

        /// <summary>
        /// Gets or sets the video codec vendor.
        /// </summary>
        /// <value>
        /// The video codec vendor.
        /// </value>
        public VideoCodecVendor videoCodecVendor
        {
            get { return _videoCodecVendor; }
            set { _videoCodecVendor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether retransmitted requests are supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if supported; otherwise, <c>false</c>.
        /// </value>
        public bool retransmissionEnabled
        {
            get { return _retransmissionEnabled; }
            set { _retransmissionEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether H.264 High profile for video is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if H.264 High profile is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool h264HighProfileEnabled
        {
            get { return _h264HighProfileEnabled; }
            set { _h264HighProfileEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value specifying the Layer 2 priority mode for QoS for IP video packets.
        /// </summary>
        /// <value>
        /// A value of the <see cref="Layer2PriorityMarking"/> enumeration specifying the
        /// Layer 2 priority mode for video.
        /// </value>
        public Layer2PriorityMarking layer2Priority
        {
            get { return _layer2Priority; }
            set { _layer2Priority = value; }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // The "as" cast turns both a null argument and an object of another type into null, so
            // either one gives false below instead of an exception.
            VoIPConfigurationVideo rhs = obj as VoIPConfigurationVideo;
            if (rhs == null)
            {
                return false;
            }

            // Same-instance shortcut. No == operator is declared here, so this is a reference
            // comparison that skips the field checks when both sides are one object.
            if (this == rhs)
            {
                return true;
            }

            // Field by field value comparison. DscpConfig is compared last because it is a
            // reference: two nulls count as equal, a null on only one side makes the whole result
            // false, and otherwise its own Equals decides.
            return _enabled == rhs._enabled &&
                    _h263Enabled == rhs._h263Enabled &&
                    _cpuAdaptiveVideoEnabled == rhs._cpuAdaptiveVideoEnabled &&
                    _dscpVideo == rhs._dscpVideo &&
                    _firstVideoPingInterval == rhs._firstVideoPingInterval &&
                    _periodicVideoPingInterval == rhs._periodicVideoPingInterval &&
                    _minPortRange == rhs._minPortRange &&
                    _maxPortRange == rhs._maxPortRange &&
                    _bfcpMode == rhs._bfcpMode &&
                    _congestionControlAlgorithm == rhs._congestionControlAlgorithm &&
                    _anyNetworkBandwidthLimitKbps == rhs._anyNetworkBandwidthLimitKbps &&
                    _cellularNetworkBandwidthLimitKbps == rhs._cellularNetworkBandwidthLimitKbps &&
                    _maxVideoResolution == rhs._maxVideoResolution &&
                    _forwardErrorCorrection == rhs._forwardErrorCorrection &&
                    _retransmissionEnabled == rhs._retransmissionEnabled &&
                    _enableMultipleVideoStreamSupport == rhs._enableMultipleVideoStreamSupport &&
                    _layer2Priority == rhs._layer2Priority &&
                    _videoCodecVendor == rhs._videoCodecVendor &&
                    _h264HighProfileEnabled == rhs._h264HighProfileEnabled &&
                    _automaticDscpConfigurationEnabled == rhs._automaticDscpConfigurationEnabled &&
                    (_dscpConfig == null ? rhs._dscpConfig == null : _dscpConfig.Equals(rhs._dscpConfig));
        }
    }
}
