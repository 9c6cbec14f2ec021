using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using webrtc.videocapturemodule;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// Class represents a local capture device - camera.
    /// </summary>
    public class CameraDevice
    {
        [Obsolete]
        public enum DeviceType
        {
            NONE    = 0,
            DEFAULT = 1,
            FRONT   = 2,
            BACK    = 3,
            NAMED   = 4
        }

        [Obsolete]
        public static CameraDevice nullCamera = new CameraDevice(DeviceType.NONE);

        [Obsolete]
        public static CameraDevice defaultCamera = new CameraDevice(DeviceType.DEFAULT);

        [Obsolete]
        public static CameraDevice frontCamera = new CameraDevice(DeviceType.FRONT);

        [Obsolete]
        public static CameraDevice backCamera = new CameraDevice(DeviceType.BACK);

        private DeviceType mDeviceType = DeviceType.NONE;

        private string cameraName;
        private string cameraID;

        /// <summary>
        /// Leaves the type NONE with name and id null, so this instance does not equal nullCamera,
        /// whose name and id are empty strings.
        /// </summary>
        private CameraDevice()
        {
        }

        /// <summary>
        /// Create camera device
        /// </summary>
        /// <param name="name">Camera name</param>
        /// <param name="id">Camera id</param>
        public CameraDevice(string name, string id)
        {
            // Equals compares the id as well as the name, so two devices with the same name but
            // different ids are different cameras.
            mDeviceType = DeviceType.NAMED;
            cameraName = name;
            cameraID = id;
        }

        /// <summary>
        /// Create camera device
        /// </summary>
        /// <param name="name">Camera name</param>
        [Obsolete]
        public CameraDevice(string name)
        {
            mDeviceType = DeviceType.NAMED;
            cameraName = name;
            // The id is empty here, so this device never equals one built with a real id and the
            // same name.
            cameraID = string.Empty;
        }

        /// <summary>
        /// Create camera device of the given type
        /// </summary>
        /// <param name="deviceType">Device type</param>
        [Obsolete]
        public CameraDevice(DeviceType deviceType)
        {
            cameraID = string.Empty;
            mDeviceType = deviceType;

            // Only NONE and NAMED keep a name other than the type's text; for example, DEFAULT
            // gets the name "DEFAULT".
            switch (deviceType)
            {
                case DeviceType.NONE:
                    cameraName = string.Empty;
                    break;

                // cameraName stays null on this path, so a NAMED device built this way does not
                // equal one built from a name.
                case DeviceType.NAMED:
                    break;

                default:
                    cameraName = deviceType.ToString();
                    break;
            }
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>true if both describe the same camera</returns>
        public override bool Equals(object obj)
        {
            bool equal = false;

            // The exact type must match, so an instance of a derived class never equals a plain
            // CameraDevice.
            if ((null != obj) && (this.GetType() == obj.GetType()))
            {
                CameraDevice camera = (CameraDevice)obj;

                if ((cameraID == camera.cameraID) &&
                    (cameraName == camera.cameraName))
                {
                    // Id and name are not enough on their own; the device types must match too.
                    equal = (mDeviceType == camera.mDeviceType);
                }
            }

            return equal;
        }

        /// <summary>
        /// Camera name
        /// </summary>
        public string Name
        {
            get
            {
                return cameraName;
            }
        }

        /// <summary>
        /// Camera GUID
        /// </summary>
        public string GUID
        {
            get
            {
                return cameraID;
            }
        }
    } // END: CameraDevice

    /// <summary>
    /// The video source that feeds all of the source's video outputs.
    /// </summary>
    public partial class VideoSourceImpl : VideoSource, IDisposable
    {
        // Video source implementation.

        private unsafe clientsdk.media.IVideoSource* _videoSource = null;

#region DISPOSE

        /// <summary>Public implementation of Dispose pattern callable by consumers.</summary>
        public void Dispose()
        {
            // Once cleanup has run here, finalization is suppressed so the cleanup is not
            // repeated.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// Virtual method implementation of IDispose (called by both destructor and by Dispose)
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches end in DisposeUnmanaged, since DisposeManaged only forwards to it.
            if (disposing == true)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
                DisposeManaged();
            }
            else
            {   // called via destructor (finalizer). DO NOT USE ANY PRIVATE OBJECT REFERENCES
                DisposeUnmanaged();
            }
        }

        /// <summary>
        /// dispose managed
        /// </summary>
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }
#endregion DISPOSE

        /// <summary>
        /// Delagate declarations required for implicit marshaling
        /// </summary>
        /// <param name="videoFrame"></param>
        private unsafe delegate void HandleVideoFrameDelegate(clientsdk.media.IVideoFrame* videoFrame);
    }

    /// <summary>
    /// The VideoCaptureFormat class is used to obtain or set values
    /// that represent video capture resolution formats.
    /// </summary>
    public class VideoCaptureFormat
    {
        /// <summary>
        /// Values are stored unchecked; a minimum rate above the maximum, or zero or negative
        /// sizes, are accepted as given.
        /// </summary>
        public VideoCaptureFormat(int width, int height, int minRate, int maxRate)
        {
            this._width = width;
            this._height = height;
            this._minRate = minRate;
            this._maxRate = maxRate;
        }

        /// <summary>
        /// Width, height and both rates stay zero until they are set.
        /// </summary>
        public VideoCaptureFormat()
        {
        }

        public int MaxWidth
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        public int MaxHeight
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
            }
        }

        public int MinRate
        {
            get
            {
                return this._minRate;
            }
            set
            {
                this._minRate = value;
            }
        }

        public int MaxRate
        {
            get
            {
                return this._maxRate;
            }
            set
            {
                this._maxRate = value;
            }
        }

        private int _width;
        private int _height;
        private int _minRate;
        private int _maxRate;
    }

    /// <summary>
    /// Status of the video capture.
    /// </summary>
    internal struct CaptureStatus
    {
        /// <summary>
        /// Set once by the constructor; the struct has no other writers.
        /// </summary>
        private bool       m_bAcceptableFps;       // Is the framerate acceptable
        private bool       m_bAcceptableProcessingTime;    // Is the processing time acceptable
        /// <summary>
        /// Null means the performance is acceptable; any stored value counts as not acceptable.
        /// </summary>
        private System.Enum m_virtualBackgroundPerformance; // Virtual background performance, null if acceptable

        /// <summary>
        ///  Constructor: Will set all variable fields to parameter's values
        /// </summary>
        /// <param name="bGoodFps">Framerate at capture time is deemed acceptable</param>
        /// <param name="bGoodProcessingTime">Capture processing time is deemed acceptable</param>
        /// <param name="virtualBackgroundPerformance">Enum representing virtual background performance</param>
        public CaptureStatus(
            [MarshalAs(UnmanagedType.I1)] bool bGoodFps,
            [MarshalAs(UnmanagedType.I1)] bool bGoodProcessingTime,
            System.Enum virtualBackgroundPerformance)
        {
            m_bAcceptableFps = bGoodFps;
            m_bAcceptableProcessingTime = bGoodProcessingTime;
            m_virtualBackgroundPerformance = virtualBackgroundPerformance;
        }

        /// <summary>
        /// Checks whether framerate is acceptable
        /// </summary>
        /// <returns>Boolean representing framerate quality</returns>
        /// <remarks>if VALUE {m_bAcceptableFps} == TRUE, FPS = GOOD</remarks>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool IsFrameRateAcceptable()
        {
            return m_bAcceptableFps;
        }

        /// <summary>
        /// Checks whether capture processing time is acceptable
        /// </summary>
        /// <returns>Boolean representing processing time quality</returns>
        /// <remarks>if VALUE {m_bAcceptableProcessingTime} == TRUE, Processing Time = OK</remarks>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool IsProcessingTimeAcceptable()
        {
            return m_bAcceptableProcessingTime;
        }

        /// <summary>
        /// Checks whether virtual background performance is acceptable
        /// </summary>
        /// <returns>Boolean representing virtual background performance quality</returns>
        /// <remarks>if VALUE {m_virtualBackgroundPerformance} is null, performance = OK</remarks>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool IsVirtualBackgroundPerformanceAcceptable()
        {
            // Any non-null value, whatever it holds, makes this false.
            return m_virtualBackgroundPerformance == null;
        }

        /// <summary>
        /// Returns virtual background performance
        /// </summary>
        /// <returns>Processing time quality for virtual background, null if acceptable</returns>
        public VirtualBackgroundPerformance? GetVirtualBackgroundPerformance()
        {
            // The cast unboxes the stored enum and throws InvalidCastException if a value of
            // another enum type was stored.
            if (m_virtualBackgroundPerformance != null)
                return (VirtualBackgroundPerformance) m_virtualBackgroundPerformance;

            return null;
        }
    };

	public partial class CameraVideoSource : VideoSourceImpl
    {
        /// <summary>
        /// Delagate declarations required for implicit marshaling
        /// </summary>
        /// <param name="processingTimeMs"></param>
        /// <param name="blurTimeMs"></param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void HandleCapturedFrameCallbackDelegate(int processingTimeMs, int blurTimeMs);

        /// <summary>
        /// Delegate used to process a captured frame on the dispatcher thread.
        /// </summary>
        private delegate void HandleFrameDelegate(int processingTimeMs, int blurTimeMs);

        /// <summary>
        /// Delegate used to process a timeout on the dispatcher thread.
        /// </summary>
        private delegate void HandleTimeoutDelegate();

        /// <summary>
        /// Delegate invoked by the event timer.
        /// </summary>
        private delegate void HandleTimerCallbackDelegate();

        /// <summary>
        /// Delegate used to start the capture asynchronously.
        /// </summary>
        private delegate void StartAsyncDelegate(CameraDevice camera, VideoCaptureFormat format, CameraCaptureStartDelegate startDelegate);

        /// <summary>
        /// Delegate used to load the virtual background file asynchronously.
        /// </summary>
        private delegate void VirtualBackgroundLoadFileAsyncDelegate(string path, VirtualBackgroundLoadFileDelegate loadDelegate);

        /// <summary>
        /// Unmanaged Camera Source.  The actual camera!
        /// </summary>
        private unsafe DirectShowVideoSource* m_pCameraSource = null;

        /// <summary>
        /// Device Listener.
        /// </summary>
        private unsafe CVideoDeviceListener* m_pDeviceListener = null;

        /// <summary>
        /// Handle to dispatcher of current Thread.
        /// </summary>
        private Dispatcher m_dispatcher = null;

        /// <summary>
        /// C#-level delegate for CAM added/removed callback events.
        /// </summary>
        private OnDeviceUpdatedDelegate m_OnDeviceUpdatedDelegate;

        /// <summary>
        /// Delegate invoked when the device listener gets added/removed events!
        /// </summary>
        private NotifyCamerasUpdatedDelegate m_notifyCamerasUpdatedDelegate;

        /// <summary>
        /// Observable Collection of attached CAMs.
        /// </summary>
        private ObservableCollection<CameraDevice> m_cameras;

        /// <summary>
        /// ReadOnly Observable Collection of attached CAMs.
        /// </summary>
        private ReadOnlyObservableCollection<CameraDevice> m_readOnlyCameras = null;

        /// <summary>
        /// Delegate the camera source calls with each captured frame's processing and blurring times.
        /// </summary>
        private HandleCapturedFrameCallbackDelegate m_CaptureFrameRateCallbackDelegate = null;

        /// <summary>
        /// Factory-level event timer that calls our HandleTimerCallbackDelegate
        /// </summary>
        private unsafe galdevia.CEventTimer* m_pTimer = null;

        /// <summary>
        /// Delegate invoked when the event timer goes 0.
        /// </summary>
        private HandleTimerCallbackDelegate m_TimerCallbackDelegate = null;

        /// <summary>
        /// Camera being used for Video Capture Session.
        /// </summary>
        private CameraDevice m_camera = null;

        /// <summary>
        /// Delegate invoked to handle start events.
        /// </summary>
        private CameraCaptureStartDelegate m_startDelegate = null;

        /// <summary>
        /// Variable indicating framerate monitoring started.
        /// </summary>
        private bool m_bFrameRateMonitoringInProgress = false;

        /// <summary>
        /// Variable indicating low framerate threshold.
        /// </summary>
        private float m_fFrameRateThreshold = 0.0f;

        /// <summary>
        /// Seconds counted so far in the current status period (up to StatusPeriod)
        /// </summary>
        private int m_statusCounter = 0;

        /// <summary>
        /// Bad status periods in a row (framerate, processing or blurring time)
        /// </summary>
        private int m_violationLimitCounter = 0;

        /// <summary>
        /// Accumulates frame counts over 1s.
        /// </summary>
        private int m_frameCount = 0;

        /// <summary>
        /// Accumulates the per-second framerates over the status period.
        /// </summary>
        private int m_fpsTotal = 0;

        /// <summary>
        /// Accumulates frame processing times over 1s
        /// </summary>
        private int m_frameProcessingTime = 0;

        /// <summary>
        /// Accumulates frame blurring times over 1s
        /// </summary>
        private int m_frameBlurringTime = 0;

        /// <summary>
        /// Accumulates the per-second average blurring time over the status period
        /// </summary>
        private int m_frameBlurringTimeTotal = 0;

        /// <summary>
        /// Accumulates the per-second average processing time over the status period
        /// </summary>
        private int m_frameProcessingTimeTotal = 0;

        /// <summary>
        /// Format of the running capture.
        /// </summary>
        private VideoCaptureFormat m_format = null;

        /// <summary>
        /// Share of the minimum framerate still acceptable.
        /// </summary>
        private const float FrameRateThresholdRatio = 0.8f;

        /// <summary>
        /// Seconds of statistics judged together.
        /// </summary>
        private const int StatusPeriod = 5;

        /// <summary>
        /// Bad periods in a row before the capture format is stepped down.
        /// </summary>
        private const int ViolationLimit = 3;

        /// <summary>
        /// dispose managed
        /// </summary>
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        /// <summary>
        /// Constructor: creates the camera source and the device listener and fills Cameras from
        /// the cameras attached now. Events are raised on the calling thread's dispatcher.
        /// </summary>
        public unsafe CameraVideoSource() : this(NativeMethods.CreateDirectShowSource())
        {
        }

        /// <summary>
        /// The camera source's frames are this video source's frames.
        /// </summary>
        private unsafe CameraVideoSource(DirectShowVideoSource* pCamera) : base(NativeMethods.DirectShowSourceVideoSource(pCamera))
        {
            m_dispatcher = Dispatcher.CurrentDispatcher;
            m_pCameraSource = pCamera;
            m_CaptureFrameRateCallbackDelegate = HandleCapturedFrame;
            NativeMethods.DirectShowSourceSetCaptureCallback(m_pCameraSource, Marshal.GetFunctionPointerForDelegate(m_CaptureFrameRateCallbackDelegate));
            m_TimerCallbackDelegate = HandleTimeout;

            m_cameras = new ObservableCollection<CameraDevice>();
            m_readOnlyCameras = new ReadOnlyObservableCollection<CameraDevice>(m_cameras);
            m_notifyCamerasUpdatedDelegate = UpdateCameras;
            UpdateCameras();

            m_OnDeviceUpdatedDelegate = OnDeviceUpdate;
            m_pDeviceListener = Module1.InitVideoDeviceListener((CVideoDeviceListener*)Module1.AllocateNew((uint)sizeof(CVideoDeviceListener)));
            NativeMethods.SetVideoDeviceListenerCallback(m_pDeviceListener, Marshal.GetFunctionPointerForDelegate(m_OnDeviceUpdatedDelegate));

            AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
        }

        /// <summary>
        /// Start: the capture starts on the dispatcher thread, which reports the result through
        /// startDelegate.
        /// </summary>
        /// <param name="camera">Camera to use.</param>
        /// <param name="format">Capture format.</param>
        /// <param name="startDelegate">Function pointer to implementation-level callback.</param>
        public virtual void Start(CameraDevice camera, VideoCaptureFormat format, CameraCaptureStartDelegate startDelegate)
        {
            StartAsyncDelegate method = StartAsync;
            m_dispatcher.BeginInvoke(DispatcherPriority.Normal, method, camera, new object[] { format, startDelegate });
        }

        /// <summary>
        /// Sets the sink that receives the camera's frames; fails once the camera source is freed,
        /// which detached the sink.
        /// </summary>
        public override unsafe bool setVideoSink(VideoSink pVideoSink)
        {
            lock (this)
            {
                return m_pCameraSource != null && base.setVideoSink(pVideoSink);
            }
        }

        /// <summary>
        /// Stops the capture and the framerate monitoring.
        /// </summary>
        public virtual unsafe void Stop()
        {
            lock (this)
            {
                m_bFrameRateMonitoringInProgress = false;
                galdevia.CEventTimer* pTimer = m_pTimer;
                if (pTimer != null)
                {
                    NativeMethods.DeleteEventTimer(pTimer);
                    m_pTimer = null;
                }
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    NativeMethods.DirectShowSourceStop(pCamera);
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Opens the camera at the format (a running capture moves to it) and starts the framerate
        /// monitoring; runs on the dispatcher thread.
        /// </summary>
        private unsafe void StartAsync(CameraDevice camera, VideoCaptureFormat format, CameraCaptureStartDelegate startDelegate)
        {
            CameraVideoSourceResult result;
            lock (this)
            {
                try
                {
                    result = NativeMethods.DirectShowSourceOpen(m_pCameraSource, camera.GUID, format.MaxWidth, format.MaxHeight, format.MinRate, format.MaxRate);
                }
                catch (Exception)
                {
                    result = CameraVideoSourceResult.ErrorUnknown;
                }
                if (result == CameraVideoSourceResult.Success)
                {
                    m_camera = camera;
                    m_format = format;
                    m_startDelegate = startDelegate;
                    m_fFrameRateThreshold = CalculateLowFrameRateThreshold(format.MinRate, FrameRateThresholdRatio);
                    m_violationLimitCounter = 0;
                    ResetFrameStatistics();
                    m_bFrameRateMonitoringInProgress = true;
                    if (m_pTimer == null)
                    {
                        m_pTimer = NativeMethods.CreateEventTimer(Marshal.GetFunctionPointerForDelegate(m_TimerCallbackDelegate), 1000);
                    }
                }
            }
            GC.KeepAlive(this);
            if (startDelegate != null)
            {
                startDelegate(result);
            }
        }

        /// <summary>
        /// Loads the virtual background file into the camera and reports Success, Processing
        /// while the camera is not capturing, or ErrorUnknown; runs on the dispatcher thread.
        /// </summary>
        /// <param name="path">Path for virtual background file</param>
        /// <param name="loadDelegate">Delegate triggered after loading</param>
        private unsafe void VirtualBackgroundLoadFileAsync(string path, VirtualBackgroundLoadFileDelegate loadDelegate)
        {
            VirtualBackgroundLoadFileResult result = VirtualBackgroundLoadFileResult.ErrorUnknown;
            lock (this)
            {
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null && NativeMethods.DirectShowSourceLoadBackground(pCamera, path))
                {
                    result = Module1.DirectShowSourceIsRunning(pCamera) ? VirtualBackgroundLoadFileResult.Success : VirtualBackgroundLoadFileResult.Processing;
                }
            }
            GC.KeepAlive(this);
            if (loadDelegate != null)
            {
                loadDelegate(result);
            }
        }

        /// <summary>
        /// Handles Timeout: once a second adds the last second's framerate and average processing
        /// and blurring times; every StatusPeriod seconds judges them, and after ViolationLimit
        /// bad periods in a row restarts the capture one format lower (1080p or bigger than 720p
        /// to 720p, 720p to 480p, 480p to 360p).
        /// </summary>
        private void ProcessHandleTimeout()
        {
            if (!m_bFrameRateMonitoringInProgress)
            {
                return;
            }
            int frames = Math.Max(m_frameCount, 1);
            m_fpsTotal += m_frameCount;
            m_frameProcessingTimeTotal += m_frameProcessingTime / frames;
            m_frameBlurringTimeTotal += m_frameBlurringTime / frames;
            m_frameCount = m_frameProcessingTime = m_frameBlurringTime = 0;
            if (++m_statusCounter < StatusPeriod)
            {
                return;
            }

            // A frame must be processed, and blurred, within one frame time at the maximum rate.
            int frameTimeMs = 1000 / m_format.MaxRate;
            CaptureStatus status = new CaptureStatus(
                (float)m_fpsTotal / m_statusCounter >= m_fFrameRateThreshold,
                ValueIsWithinLimits(m_frameProcessingTimeTotal / m_statusCounter, 0, frameTimeMs),
                ValueIsWithinLimits(m_frameBlurringTimeTotal / m_statusCounter, 0, frameTimeMs) ? null : (System.Enum)VirtualBackgroundPerformance.Slow);
            ResetFrameStatistics();
            if (status.IsFrameRateAcceptable() && status.IsProcessingTimeAcceptable() && status.IsVirtualBackgroundPerformanceAcceptable())
            {
                m_violationLimitCounter = 0;
                return;
            }
            if (++m_violationLimitCounter < ViolationLimit)
            {
                return;
            }

            int width = m_format.MaxWidth;
            int height = m_format.MaxHeight;
            VideoCaptureFormat format = null;
            if (Is1080pVideoFormat(width, height) || IsBiggerThan720pVideoFormat(width, height))
            {
                format = GetDefault720pFormat();
            }
            else if (Is720pVideoFormat(width, height))
            {
                format = GetDefault480pFormat();
            }
            else if (Is480pVideoFormat(width, height))
            {
                format = GetDefault360pFormat();
            }
            if (format != null)
            {
                StartAsync(m_camera, format, m_startDelegate);
            }
        }

        /// <summary>
        /// Brings Cameras in line with the cameras attached now, keeping the entries of cameras
        /// still attached.
        /// </summary>
        private void UpdateCameras()
        {
            CameraDevice[] cameras = NativeMethods.CaptureDevices().Select(c => new CameraDevice(c.Name, c.Id)).ToArray();
            foreach (CameraDevice camera in m_cameras.Where(c => !cameras.Contains(c)).ToList())
            {
                m_cameras.Remove(camera);
            }
            foreach (CameraDevice camera in cameras.Where(c => !m_cameras.Contains(c)))
            {
                m_cameras.Add(camera);
            }
        }

        /// <summary>
        /// Stops the capture and frees the camera source and the device listener.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            AppDomain.CurrentDomain.ProcessExit -= OnProcessExit;
            Stop();
            lock (this)
            {
                CVideoDeviceListener* pListener = m_pDeviceListener;
                if (pListener != null && Module1.IsVideoDeviceListenerValid(*(uint*)pListener))
                {
                    Module1.DeleteDeviceListener(pListener, 1);
                }
                m_pDeviceListener = null;
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    NativeMethods.DeleteDirectShowSource(pCamera);
                    m_pCameraSource = null;
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Start
        /// </summary>
        /// <param name="camera">Camera to use.</param>
        /// <param name="startDelegate">Function pointer to implementation-level callback.</param>
        public virtual void Start(CameraDevice camera, CameraCaptureStartDelegate startDelegate)
        {
             Start(camera, GetDefault1080pFormat(), startDelegate);
        }

        /// <summary>
        /// Cameras.
        /// </summary>
        public virtual ReadOnlyObservableCollection<CameraDevice> Cameras
        {
            get
            {
                return m_readOnlyCameras;
            }
        }

        /// <summary>
        /// Checks if virtual background is supported
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe bool IsVirtualBackgroundSupported()
        {
            // Stays false when no camera source exists.
            bool isVirtualBackgroundSupported = false;
            // The native pointer is read and used under the same lock on this instance that the
            // other native calls in this class take, so they do not interleave.
            lock (this)
            {
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    isVirtualBackgroundSupported = Module1.DirectShowSourceIsVirtualBackgroundSupported(pCamera);
                }
            }
            // Keeps this object reachable until the native call has returned, so finalization
            // cannot run cleanup while the raw pointer is still in use.
            GC.KeepAlive(this);
            return isVirtualBackgroundSupported;
        }

        /// <summary>
        /// Sets virtual background mode
        /// </summary>
        /// <param name="mode">Virtual background mode</param>
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe bool SetVirtualBackgroundMode(VirtualBackgroundMode mode)
        {
            // Stays false when no camera source exists; the native call's result is returned
            // otherwise.
            bool res = false;
            lock (this)
            {
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    etVirtualBackgroundMode newMode;
                    switch (mode)
                    {
                        case VirtualBackgroundMode.Blur:
                            newMode = etVirtualBackgroundMode.etVirtualBackgroundModeBlur;
                            break;

                        case VirtualBackgroundMode.Image:
                            newMode = etVirtualBackgroundMode.etVirtualBackgroundModeImage;
                            break;

                        // Any mode without its own case turns the virtual background off.
                        case VirtualBackgroundMode.Off:
                        default:
                            newMode = etVirtualBackgroundMode.etVirtualBackgroundModeOff;
                            break;
                    }
                    res = Module1.DirectShowSourceSetVirtualBackground(pCamera, newMode);
                }
            }
            GC.KeepAlive(this);
            return res;
        }

        /// <summary>
        /// Gets virtual background mode
        /// </summary>
        public unsafe VirtualBackgroundMode GetVirtualBackgroundMode()
        {
            // Reported as Off when no camera source exists.
            VirtualBackgroundMode mode = VirtualBackgroundMode.Off;
            lock (this)
            {
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    etVirtualBackgroundMode nativeMode = Module1.DirectShowSourceGetVirtualBackground(pCamera);
                    switch (nativeMode)
                    {
                        case etVirtualBackgroundMode.etVirtualBackgroundModeImage:
                            mode = VirtualBackgroundMode.Image;
                            break;

                        case etVirtualBackgroundMode.etVirtualBackgroundModeBlur:
                            mode = VirtualBackgroundMode.Blur;
                            break;

                        // Any native value without its own case is reported as Off.
                        case etVirtualBackgroundMode.etVirtualBackgroundModeOff:
                        default:
                            mode = VirtualBackgroundMode.Off;
                            break;
                    }
                }
            }
            GC.KeepAlive(this);
            return mode;
        }

        /// <summary>
        /// Loads virtual background file
        /// </summary>
        /// <param name="path">Path for virtual background file</param>
        /// <param name="loadDelegate">Delegate triggered after loading</param>
        public void VirtualBackgroundLoadFile(string path, VirtualBackgroundLoadFileDelegate loadDelegate)
        {
            // BeginInvoke queues the load on the dispatcher thread and returns before the file is
            // loaded; the delegate is handed on with the path.
            VirtualBackgroundLoadFileAsyncDelegate method = VirtualBackgroundLoadFileAsync;
            m_dispatcher.BeginInvoke(method, new object[] { path, loadDelegate });
        }

        /// <summary>
        /// Sets virtual background blur size to the specified value.
        /// </summary>
        /// <param name="size">
        /// Blur size value.
        /// </param>
        /// <returns>
        /// true if the virtual background blur size value is set successfully; otherwise false.
        /// </returns>
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe bool SetVirtualBackgroundBlurSize(int size)
        {
            // Stays false when no camera source exists.
            bool res = false;
            lock (this)
            {
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    res = Module1.DirectShowSourceSetBlurSize(pCamera, size);
                }
            }
            GC.KeepAlive(this);
            return res;
        }

        /// <summary>
        /// Gets virtual background blur size.
        /// </summary>
        /// <returns>Blur size saved in DirectShowVideoSource value.</returns>
        public unsafe int GetVirtualBackgroundBlurSize()
        {
            // -1 marks that no camera source exists; it is returned unchanged in that case.
            int size = -1;
            lock (this)
            {
                DirectShowVideoSource* pCamera = m_pCameraSource;
                if (pCamera != null)
                {
                    size = Module1.DirectShowSourceGetBlurSize(pCamera);
                }
            }
            GC.KeepAlive(this);
            return size;
        }

        /// <summary>
        /// Invoked to notify there was some change in the CAMs attached to the system.
        /// </summary>
        private void OnDeviceUpdate()
        {
            // Background priority runs the camera list update after the dispatcher's
            // higher-priority work, such as input and rendering.
            m_dispatcher.BeginInvoke(DispatcherPriority.Background, m_notifyCamerasUpdatedDelegate);
        }

        /// <summary>
        /// Stops the capture and releases the device listener when the process exits.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private unsafe void OnProcessExit(Object sender, EventArgs e)
        {
            // The capture is stopped first, then the device listener is deleted under the lock.
            Stop();
            // Release the device listener too
            lock (this)
            {
                CVideoDeviceListener* pListener = m_pDeviceListener;
                if (pListener != null)
                {
                    Module1.DeleteDeviceListener(pListener, 0);
                }
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Dispatches the captured frame statistics to the dispatcher thread.
        /// </summary>
        /// <param name="processingTimeMs"></param>
        /// <param name="blurTimeMs"></param>
        private void HandleCapturedFrame(int processingTimeMs, int blurTimeMs)
        {
            // Posts the counter update to the dispatcher thread, where the statistics are
            // accumulated; BeginInvoke does not wait, so the calling thread is not held up.
            HandleFrameDelegate method = new HandleFrameDelegate(ProcessHandleCapturedFrame);
            m_dispatcher.BeginInvoke(method, new object[] {processingTimeMs, blurTimeMs});
        }

        /// <summary>
        /// Handles Captured Frames.
        /// 
        /// We track it for status of the camera quality calculations.
        /// </summary>
        /// <param name="processingTimeMs"></param>
        /// <param name="blurTimeMs"></param>
        private void ProcessHandleCapturedFrame(int processingTimeMs, int blurTimeMs)
        {
            // Count this frame
            m_frameCount++;

            // Add to Frame Processing Time
            m_frameProcessingTime += processingTimeMs;

            // Add to Frame Blurring Time
            m_frameBlurringTime += blurTimeMs;
        }

        /// <summary>
        /// Handles Timeout.
        /// </summary>
        private void HandleTimeout()
        {
            // Timeout handling is queued on the dispatcher thread like the frame statistics, so
            // both run on the same thread.
            HandleTimeoutDelegate method = ProcessHandleTimeout;
            m_dispatcher.BeginInvoke(method, new object[] {});
        }

        /// <summary>
        /// Private function to check for 1080p Video Resolution using height + width.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool Is1080pVideoFormat(int width, int height)
        {
            // Exact match only; 1920x1088 is not 1080p here.
            return (1920 == width && 1080 == height);
        }

        /// <summary>
        /// Private function to check for acceptable Video Resolution but anything over 720p using height + width.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool IsBiggerThan720pVideoFormat(int width, int height)
        {
            // True when either side exceeds 720p; for example, 1280x800 is true and 1280x720 is
            // false.
            return (!(1280 >= width && 720 >= height)); 
        }

        /// <summary>
        /// Private function to check for 720p Video Resolution using height + width.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool Is720pVideoFormat(int width, int height)
        {
            // Exact match only; both sides must equal 1280x720.
            return (1280 == width && 720 == height);
        }

        /// <summary>
        /// Private function to check for 480p Video Resolution using height + width.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool Is480pVideoFormat(int width, int height)
        {
            // The unsigned cast makes this one comparison accept widths 814 to 914 inclusive. For
            // example, 864 gives 50, which is accepted; 800 wraps to 4294967282, which is
            // rejected. The height must be exactly 480.
            return ((uint)(width - 814) <= 100) && (480 == height);
        }

        /// <summary>
        /// Checks if a value is within the given limits.
        /// </summary>
        /// <param name="value">
        /// Value to check
        /// </param>
        /// <param name="target">
        /// Target value
        /// </param>
        /// <param name="limit">
        /// Distance limit from the target value
        /// </param>
        /// <returns>
        /// true if the value is within the limits; false if not.
        /// </returns>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool ValueIsWithinLimits(int value, int target, int limit)
        {
            // Both bounds are inclusive; for a target of 30 and a limit of 5, any value from 25 to
            // 35 passes.
            return ((value >= (target - limit)) && (value <= (target + limit)));
        }

        /// <summary>
        /// Gets low framerate threshold value for the given minFps and frameRateThresholdRatio.
        /// </summary>
        /// <param name="minFps">
        /// Value of minimum framerate.
        /// </param>
        /// <param name="frameRateThresholdRatio">
        /// Ratio how much of minimum framerate can be tolerated when video media needs to be sent or received.
        /// </param>
        private float CalculateLowFrameRateThreshold(int minFps, float frameRateThresholdRatio)
        {
            // The int is promoted to float. For example, a minimum of 15 fps with a ratio of 0.8
            // gives a threshold of 12.0.
            return minFps * frameRateThresholdRatio;
        }

        /// <summary>
        /// Resets accumulated frame statistics gathered in previously calculated statistics.
        /// </summary>
        private void ResetFrameStatistics()
        {
            // Clears every per-window counter except m_violationLimitCounter, which keeps its
            // value across resets.
            m_statusCounter = 0;
            m_frameCount = 0;
            m_fpsTotal = 0;
            m_frameProcessingTime = 0;
            m_frameProcessingTimeTotal = 0;
            m_frameBlurringTime = 0;
            m_frameBlurringTimeTotal = 0;
        }

        /// <summary>
        /// Gets default 1080p format.
        /// </summary>
        /// <returns>
        /// 1080p format.
        /// </returns>
        private VideoCaptureFormat GetDefault1080pFormat()
        {
            return new VideoCaptureFormat(1920,1080,15,30);
        }

        /// <summary>
        /// Gets default 720p format.
        /// </summary>
        /// <returns>
        /// 720p format.
        /// </returns>
        private VideoCaptureFormat GetDefault720pFormat()
        {
            return new VideoCaptureFormat(1280,720,15,30);
        }

        /// <summary>
        /// Gets default 480p format.
        /// </summary>
        /// <returns>
        /// 480p format.
        /// </returns>
        private VideoCaptureFormat GetDefault480pFormat()
        {
            // 864 is inside the 814 to 914 range that Is480pVideoFormat accepts.
            return new VideoCaptureFormat(864,480,15,30);
        }

        /// <summary>
        /// Gets default 360p format.
        /// </summary>
        /// <returns>
        /// 360p format.
        /// </returns>
        private VideoCaptureFormat GetDefault360pFormat()
        {
            // 640x480 at 15 to 30 fps; 640 is below the 814 minimum width that Is480pVideoFormat
            // accepts.
            return new VideoCaptureFormat(640,480,15,30);
        }

        /// <summary>
        /// Overrides and implements the base class Dispose() method.
        /// This method gets called for both implicit and explicit cleanup.
        /// It does the actual object cleanup.
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // Both branches do the same work; only the base call receives the flag.
            if (disposing == true)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
                // release any managed resources
                try
                {
                    DisposeUnmanaged();
                }
                finally
                {
                    // The finally block makes the base cleanup run even when DisposeUnmanaged
                    // throws.
                    base.Dispose(disposing);
                }
            }
            else
            {   // called via destructor (finalizer). DO NOT USE ANY PRIVATE OBJECT REFERENCES
                // release any unmanaged resources corresponding to managed objects
                try
                {
                    DisposeUnmanaged();
                }
                finally
                {
                    // The finally block makes the base cleanup run even when DisposeUnmanaged
                    // throws.
                    base.Dispose(disposing);
                }
            }
        }
	}
}
