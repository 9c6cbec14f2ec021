/*
 * Static helpers that read and write native structures through raw pointers, treating each one as
 * 32-bit words at fixed byte offsets. Level and mute listener proxies begin with a reference
 * count, which the AddRef and Release helpers use, and keep a GCHandle to a managed listener at
 * byte 4. A Create helper must fill that slot before a Notify call resolves it, and a Free helper
 * releases it and zeroes the word. Device lists use three-word headers whose first two words are
 * the begin and end addresses of 8-byte entries, each a device pointer followed by a control
 * block. EqSection storage is sized at 16 bytes per section, and the character helpers do put-back
 * and value conversion for a string stream buffer, using -1 as end-of-file.
 */
using Galdevia.ClientServices.Media;
using clientsdk.media;
using std;
using webrtc;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	internal static unsafe bool TrySetSpeakerAcousticProfile(IAudioDeviceServices* e, CSpeakerDevice* device, etACOUSTIC_PROFILE eDeviceProfile)
	{
		return false;
	}

	internal static unsafe bool TrySetSpeakerAcousticProfile(IAudioDeviceServices* e, CSpeakerDevice* device)
	{
		return false;
	}

	internal static unsafe bool TrySetMicrophoneAcousticProfile(IAudioDeviceServices* e, CMicrophoneDevice* device, etACOUSTIC_PROFILE eDeviceProfile)
	{
		return false;
	}

	internal static unsafe bool TrySetMicrophoneAcousticProfile(IAudioDeviceServices* e, CMicrophoneDevice* device)
	{
		return false;
	}

	internal static unsafe int GetSpeakerVolume(IAudioDeviceServices* e)
	{
		return -1;
	}

	internal static unsafe int GetMicrophoneVolume(IAudioDeviceServices* e)
	{
		return -1;
	}

	internal static unsafe bool TryGetDefaultSpeaker(IAudioDeviceServices* e, IAudioDevice** device)
	{
		return false;
	}

	internal static unsafe bool TryGetDefaultMicrophone(IAudioDeviceServices* e, IAudioDevice** device)
	{
		return false;
	}

	internal static unsafe void RegisterDeviceListener(IAudioDeviceServices* e, IAudioDeviceListener* pListener)
	{
	}

	internal static unsafe void UnregisterDeviceListener(IAudioDeviceServices* e, IAudioDeviceListener* pListener)
	{
	}

	internal static unsafe void RefreshDevices(IAudioDeviceServices* e)
	{
	}

	internal static unsafe int SetSpeakerMute(IAudioDeviceServices* e, bool bMute)
	{
		return -1;
	}

	internal static unsafe bool IsSpeakerMuted(IAudioDeviceServices* e)
	{
		return false;
	}

	internal static unsafe int SetMicrophoneMute(IAudioDeviceServices* e, bool bMute)
	{
		return -1;
	}

	internal static unsafe bool IsMicrophoneMuted(IAudioDeviceServices* e)
	{
		return false;
	}

	internal static unsafe bool SetSpeakerVolume(IAudioDeviceServices* e, int gain)
	{
		return false;
	}

	internal static unsafe bool TryGetSpeakerVolume(IAudioDeviceServices* e, int* gain)
	{
		return false;
	}

	internal static unsafe bool SetMicrophoneVolume(IAudioDeviceServices* e, int gain)
	{
		return false;
	}

	internal static unsafe bool TryGetMicrophoneVolume(IAudioDeviceServices* e, int* gain)
	{
		return false;
	}

	internal static unsafe IAudioServices* AssignAudioServices(IAudioServices* e, IAudioServices* source)
	{
		return e;
	}

	/// <summary>
	/// Reads the 32-bit word at index 7, which is byte offset 28 of the hop record.
	/// </summary>
	internal static unsafe int GetHopResponseTime(CTraceroutePerHopInfo* e)
	{
		return ((int*)e)[7];
	}

	internal static unsafe CTraceroutePerHopInfo* CopyHopInfo(CTraceroutePerHopInfo* e, CTraceroutePerHopInfo* source)
	{
		// The record holds a string at byte offset 4 and the response time at word 7 (byte 28);
		// these are the only two parts copied, and e is returned so assignments can chain.
		AssignString((StdString*)((byte*)e + 4), (StdString*)((byte*)source + 4));
		((int*)e)[7] = ((int*)source)[7];
		return e;
	}

	internal static unsafe int PlayTone(IAudioEngine* e, int nSessionId, IAudioEngine.etTONE_TYPE eTone, bool bLoop, int nDurationMs, int nGain, bool bSpeaker, bool bStream, IAudioFileListener* pAudioFileListener)
	{
		return -1;
	}

	internal static unsafe bool CanPlayToneFile(IAudioEngine* e, IAudioEngine.etTONE_TYPE eTone, StdString* sAudioToneFile)
	{
		return false;
	}

	internal static unsafe int PlayTone(IAudioEngine* e, IAudioEngine.etTONE_TYPE eTone)
	{
		// This overload passes 0 as the last argument to PlayTone.
		return PlayTone(e, eTone, 0);
	}

	internal static unsafe int PlayToneFile(IAudioEngine* e, int nSessionId, StdString* sFile, bool bLoop, int nDurationMs, int nGain, bool bSpeaker, bool bStream, IAudioFileListener* pAudioFileListener, etFILE_FORMAT_TYPE eFileFormat)
	{
		return -1;
	}

	internal static unsafe int PlayFile(IAudioEngine* e, StdString* sFile)
	{
		// This overload passes 0 as the last argument to PlayFile.
		return PlayFile(e, sFile, 0);
	}

	internal static unsafe bool StopPlayback(IAudioEngine* e, int hPlayback)
	{
		return false;
	}

	internal static unsafe bool SetPlaybackGain(IAudioEngine* e, int hPlayback, int nGain)
	{
		return false;
	}

	internal static unsafe int GetPlaybackState(IAudioEngine* e, int hPlayback)
	{
		return 255;
	}

	internal static unsafe bool IsPlaybackActive(IAudioEngine* e, int hPlayback)
	{
		return false;
	}

	internal static unsafe int GetPlaybackCount(IAudioEngine* e)
	{
		return -1;
	}

	internal static unsafe bool IsEngineRunning(IAudioEngine* e)
	{
		return true;
	}

	internal static unsafe bool SetLayer2Priority(IAudioEngine* e, etLAYER_2_PRIORITY eL2QTag)
	{
		return false;
	}

	internal static unsafe etLAYER_2_PRIORITY GetLayer2Priority(IAudioEngine* e)
	{
		return 0;
	}

	internal static unsafe bool IsCaptureEnabled(IAudioEngine* e)
	{
		return false;
	}

	internal static unsafe int SetSessionMute(IAudioEngine* e, CMediaSession* session, bool bMute)
	{
		return -1;
	}

	internal static unsafe int GetSessionMuteState(IAudioEngine* e, CMediaSession* session)
	{
		return -1;
	}

	internal static unsafe bool TrySetSessionMute(IAudioEngine* e, CMediaSession* session, bool bMute)
	{
		return false;
	}

	internal static unsafe bool IsSessionMuted(IAudioEngine* e, CMediaSession* session)
	{
		return false;
	}

	internal static unsafe int SetSessionMuteState(IAudioEngine* e, CMediaSession* session, bool bMute)
	{
		return -1;
	}

	internal static unsafe int GetSessionVolume(IAudioEngine* e, CMediaSession* session)
	{
		return -1;
	}

	internal static unsafe int SetSessionVolume(IAudioEngine* e, CMediaSession* session, bool bMute)
	{
		return -1;
	}

	internal static unsafe int GetSessionLevel(IAudioEngine* e, CMediaSession* session)
	{
		return -1;
	}

	internal static unsafe int SetSessionListen(IAudioEngine* e, CMediaSession* session, bool bMute)
	{
		return -1;
	}

	internal static unsafe int GetSessionListenState(IAudioEngine* e, CMediaSession* session)
	{
		return -1;
	}

	internal static unsafe int SetSessionRecord(IAudioEngine* e, CMediaSession* session, bool bMute)
	{
		return -1;
	}

	internal static unsafe int GetSessionRecordState(IAudioEngine* e, CMediaSession* session)
	{
		return -1;
	}

	internal static unsafe void SetServerAddress(IAudioEngine* e, sbyte* address)
	{
	}

	internal static unsafe void SetServerPort(IAudioEngine* e, uint port)
	{
	}

	internal static unsafe bool SetRecordingEnabled(IAudioEngine* e, bool newState)
	{
		return false;
	}

	internal static unsafe bool SetAutoGainEnabled(IAudioEngine* e, bool bValue)
	{
		return false;
	}

	internal static unsafe bool TryConnectToAddress(IAudioEngine* e, int nSessionId, sbyte* address, bool bIsIPV6)
	{
		return false;
	}

	internal static unsafe bool TryConnectWithInfo(IAudioEngine* e, int nSessionId, ConnectionInfo* info, bool bIsIPV6)
	{
		return false;
	}

	internal static unsafe int AddCaptureSource(IAudioEngine* e, etAUDIO_CAPTURER_MODE mode, int sampleRate, IAudioStreamSink* source)
	{
		return -1;
	}

	internal static unsafe int RemoveCaptureParticipant(IAudioEngine* e, etAUDIO_CAPTURER_MODE mode, int participantId)
	{
		return -1;
	}

	internal static unsafe IAudioStreamSource* CreateMixerStream(IAudioEngine* e, etAUDIO_MIXER_MODE mode, etAUDIO_MERGE_MODE merge, int sampleRate)
	{
		return null;
	}

	internal static unsafe void SetTlsVersion(IAudioEngine* e, etTLS_VERSION version)
	{
	}

	internal static unsafe etTLS_VERSION GetTlsVersion(IAudioEngine* e)
	{
		return 0;
	}

	internal static unsafe IAudioEngine* AssignAudioEngine(IAudioEngine* e, IAudioEngine* source)
	{
		return e;
	}

	internal static unsafe IAudioDeviceServices* AssignAudioDeviceServices(IAudioDeviceServices* e, IAudioDeviceServices* source)
	{
		return e;
	}

	[SpecialName]
	internal static unsafe hk* AssignValue(hk* e, hk* source)
	{
		return e;
	}

	/// <summary>
	/// The cast is valid because the proxy begins with its reference-count object; the result is
	/// whatever RefCountIncrement returns.
	/// </summary>
	internal static unsafe int AddRefLevelListener(CLevelListenerProxy* e)
	{
		return RefCountIncrement((galdevia.CRefCount*)e);
	}

	internal static unsafe int ReleaseLevelListener(CLevelListenerProxy* e)
	{
		return RefCountDecrement((galdevia.CRefCount*)e);
	}

	internal static unsafe void NotifyLevelChanged(CLevelListenerProxy* e, int level)
	{
		// The GCHandle word sits at byte 4, just past the leading reference-count region that
		// AddRefLevelListener and ReleaseLevelListener use.
		LevelListenerRoot* listener = (LevelListenerRoot*)((byte*)e + 4);
		// ResolveLevelListenerTarget and ResolveLevelListener read the same handle, so this check
		// skips the callback whenever the handle's target is null, for example when the handle was
		// created for a null listener.
		if (ResolveLevelListenerTarget(listener) != null)
		{
			ResolveLevelListener(listener).onLevel(level);
		}
	}

	internal static unsafe int AddRefMuteListener(CAudioMuteListenerProxy* e)
	{
		return RefCountIncrement((galdevia.CRefCount*)e);
	}

	internal static unsafe int ReleaseMuteListener(CAudioMuteListenerProxy* e)
	{
		return RefCountDecrement((galdevia.CRefCount*)e);
	}

	internal static unsafe void NotifyMuteChanged(CAudioMuteListenerProxy* e, galdevia.AudioMuteDeviceType nativeDeviceType, bool muted)
	{
		// Speaker is only an initial value; it reaches a listener only when the native type really
		// is the speaker, because every other path sets flag.
		Galdevia.ClientServices.Media.AudioMuteDeviceType audioMuteDeviceType = Galdevia.ClientServices.Media.AudioMuteDeviceType.Speaker;
		bool flag;
		switch (nativeDeviceType)
		{
		case galdevia.AudioMuteDeviceType.AudioMuteDeviceSpeaker:
			audioMuteDeviceType = Galdevia.ClientServices.Media.AudioMuteDeviceType.Speaker;
			flag = true;
			break;
		case galdevia.AudioMuteDeviceType.AudioMuteDeviceMicrophone:
			audioMuteDeviceType = Galdevia.ClientServices.Media.AudioMuteDeviceType.Microphone;
			flag = true;
			break;
		// Any native device type other than speaker or microphone leaves flag false, so no
		// listener is called for it.
		default:
			flag = false;
			break;
		}
		MuteListenerRoot* listener = (MuteListenerRoot*)((byte*)e + 4);
		// Both conditions must hold: a live managed target and a recognized device type.
		if (ResolveMuteListenerTarget(listener) != null && flag)
		{
			ResolveMuteListener(listener).onMute(audioMuteDeviceType, muted);
		}
	}

	internal static unsafe void ReleaseSpeakerEntry(SpeakerEntry* e)
	{
		// Word 1 of an 8-byte entry is its control block; zero means the entry holds nothing to
		// release.
		uint num = (uint)(*(int*)((byte*)e + 4));
		if (num != 0)
		{
			ReleaseControlBlock(num);
		}
	}

	internal static unsafe CSpeakerDevice* GetSpeakerDevice(SpeakerEntryBase* e)
	{
		// Word 0 of the entry is the device pointer, returned without touching the control block
		// in word 1.
		return (CSpeakerDevice*)(*(int*)e);
	}

	internal static unsafe SpeakerEntry* GetSpeakerEntryAt(PlaybackDeviceList* e, uint _Pos)
	{
		// Word 0 of the list is the address of the first entry, and entries are 8 bytes apart, so
		// position 3 lands at begin + 24; _Pos must be below GetSpeakerEntryCount.
		return (SpeakerEntry*)((int)(_Pos * 8u) + *(int*)e);
	}

	internal static unsafe uint GetSpeakerEntryCount(PlaybackDeviceList* e)
	{
		// Count is (end - begin) / 8 via a shift by 3; with begin 0x1000 and end 0x1018 the
		// difference is 24 and the count is 3.
		return (uint)(*(int*)((byte*)e + 4) - *(int*)e >> 3);
	}

	internal static unsafe void DestroySpeakerEntries(PlaybackDeviceList* e)
	{
		DestroySpeakerList(e);
	}

	/// <summary>
	/// Zeroing all three header words gives begin equal to end, so GetSpeakerEntryCount returns 0
	/// and a range release over begin..end does nothing.
	/// </summary>
	internal static unsafe PlaybackDeviceList* InitSpeakerEntries(PlaybackDeviceList* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	internal static unsafe void ReleaseMicrophoneEntry(MicrophoneEntry* e)
	{
		// Same layout as the speaker entry: word 1 is the control block, and zero means there is
		// nothing to release.
		uint num = (uint)(*(int*)((byte*)e + 4));
		if (num != 0)
		{
			ReleaseControlBlock(num);
		}
	}

	internal static unsafe CMicrophoneDevice* GetMicrophoneDevice(MicrophoneEntryBase* e)
	{
		return (CMicrophoneDevice*)(*(int*)e);
	}

	internal static unsafe MicrophoneEntry* GetMicrophoneEntryAt(MicrophoneDeviceList* e, uint _Pos)
	{
		// Same addressing as GetSpeakerEntryAt: begin + _Pos * 8, with _Pos required to be below
		// the entry count.
		return (MicrophoneEntry*)((int)(_Pos * 8u) + *(int*)e);
	}

	internal static unsafe uint GetMicrophoneEntryCount(MicrophoneDeviceList* e)
	{
		// Same (end - begin) >> 3 count as the speaker list, since microphone entries are also 8
		// bytes.
		return (uint)(*(int*)((byte*)e + 4) - *(int*)e >> 3);
	}

	internal static unsafe void DestroyMicrophoneEntries(MicrophoneDeviceList* e)
	{
		DestroyMicrophoneList(e);
	}

	/// <summary>
	/// Produces an empty list with count 0, matching InitSpeakerEntries.
	/// </summary>
	internal static unsafe MicrophoneDeviceList* InitMicrophoneEntries(MicrophoneDeviceList* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe AudioMuteListener ResolveMuteListener(MuteListenerRoot* e)
	{
		// Word 0 holds the GCHandle stored as a 32-bit value by CreateMuteListenerHandle or
		// AssignMuteListenerHandle; converting it back yields the managed listener.
		IntPtr intPtr = new IntPtr((void*)(*(int*)e));
		GCHandle handle = (GCHandle)intPtr;
		return (AudioMuteListener)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe AudioMuteListener ResolveMuteListenerTarget(MuteListenerRoot* e)
	{
		IntPtr intPtr = new IntPtr((void*)(*(int*)e));
		GCHandle handle = (GCHandle)intPtr;
		return (AudioMuteListener)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeMuteListenerHandle(MuteListenerRoot* e)
	{
		IntPtr intPtr = new IntPtr((void*)(*(int*)e));
		GCHandle handle = (GCHandle)intPtr;
		// Zeroing the word after Free marks the slot as holding no handle; each handle from Create
		// or Assign must be freed exactly once.
		handle.Free();
		*(int*)e = 0;
	}

	[SpecialName]
	internal static unsafe MuteListenerRoot* AssignMuteListenerHandle(MuteListenerRoot* e, MuteListenerRoot* r)
	{
		IntPtr sourcePtr = new IntPtr((void*)(*(int*)r));
		IntPtr intPtr;
		GCHandle handle = (GCHandle)sourcePtr;
		// A fresh handle to the same target is allocated instead of copying r's handle value, so e
		// and r each own a handle that can be freed on its own.
		intPtr = (IntPtr)GCHandle.Alloc(handle.Target);
		*(int*)e = (int)intPtr.ToPointer();
		return e;
	}

	internal static unsafe MuteListenerRoot* CreateMuteListenerHandle(MuteListenerRoot* e, AudioMuteListener t)
	{
		// A normal GCHandle keeps t reachable from native code until FreeMuteListenerHandle
		// releases it.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(int*)e = (int)intPtr.ToPointer();
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe LevelListener ResolveLevelListener(LevelListenerRoot* e)
	{
		IntPtr intPtr = new IntPtr((void*)(*(int*)e));
		GCHandle handle = (GCHandle)intPtr;
		return (LevelListener)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe LevelListener ResolveLevelListenerTarget(LevelListenerRoot* e)
	{
		IntPtr intPtr = new IntPtr((void*)(*(int*)e));
		GCHandle handle = (GCHandle)intPtr;
		return (LevelListener)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeLevelListenerHandle(LevelListenerRoot* e)
	{
		IntPtr intPtr = new IntPtr((void*)(*(int*)e));
		GCHandle handle = (GCHandle)intPtr;
		handle.Free();
		*(int*)e = 0;
	}

	[SpecialName]
	internal static unsafe LevelListenerRoot* AssignLevelListenerHandle(LevelListenerRoot* e, LevelListenerRoot* r)
	{
		IntPtr sourcePtr = new IntPtr((void*)(*(int*)r));
		IntPtr intPtr;
		GCHandle handle = (GCHandle)sourcePtr;
		intPtr = (IntPtr)GCHandle.Alloc(handle.Target);
		*(int*)e = (int)intPtr.ToPointer();
		return e;
	}

	internal static unsafe LevelListenerRoot* CreateLevelListenerHandle(LevelListenerRoot* e, LevelListener t)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(int*)e = (int)intPtr.ToPointer();
		return e;
	}

	/// <summary>
	/// Puts a character back into the buffer; it returns the character on success, 0 when putting
	/// back end-of-file, and -1 when the put-back is refused.
	/// </summary>
	internal static unsafe int PutCharacter(StringStreamBuffer* e, int _Meta)
	{
		sbyte* cursor = BufferCursor((StreamBuffer*)e);
		// Put-back needs a cursor strictly past BufferLast, so there is a previous position to
		// step back into.
		if (cursor != null && cursor > BufferLast((StreamBuffer*)e))
		{
			bool isEof = _Meta == -1;
			bool matchesPrevious = (sbyte)_Meta == cursor[-1];
			// When bit value 2 of the word at byte 60 is clear, any character may be written back;
			// when it is set, only end-of-file or the same character already in the previous slot
			// is accepted.
			bool isWritable = (*(int*)((byte*)e + 60) & 2) == 0;
			if (isEof || matchesPrevious || isWritable)
			{
				// BufferResize is called with -1 and the character is written at the cursor it
				// leaves. For example, with the cursor just after 'a' and _Meta equal to 'a', the
				// byte is rewritten and 97 is returned.
				BufferResize((StreamBuffer*)e, -1);
				if (!isEof)
				{
					*BufferCursor((StreamBuffer*)e) = (sbyte)_Meta;
				}
				// Returning 0 for end-of-file matches NormalizeMetaValue, so a successful
				// end-of-file put-back is never reported as the -1 failure value.
				return isEof ? 0 : _Meta;
			}
		}
		return -1;
	}

	/// <summary>
	/// Zeroing both words leaves an empty entry: a null device and a zero control block, which the
	/// release helpers skip.
	/// </summary>
	internal static unsafe SpeakerEntryBase* ResetSpeakerVector(SpeakerEntryBase* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		return e;
	}

	internal static unsafe MicrophoneEntryBase* ResetMicrophoneVector(MicrophoneEntryBase* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		return e;
	}

	internal static unsafe sbyte* ForwardCharPointer(sbyte* _Val)
	{
		return _Val;
	}

	internal static unsafe long ComputeSpanEnd(StreamPosition* e)
	{
		// Adds the 64-bit values at byte offsets 8 and 0; for example 100 at offset 0 and 20 at
		// offset 8 give 120.
		return *(long*)((byte*)e + 8) + *(long*)e;
	}

	internal static unsafe void ReleaseSlotBuffer(SlotBuffer* e)
	{
		// Word 0 is the heap block; zero means nothing was allocated, so FreeHeapBlock is not
		// called.
		uint num = (uint)(*(int*)e);
		if (num != 0)
		{
			FreeHeapBlock(num);
		}
	}

	internal static unsafe void ReleaseSpeakerBuffer(SpeakerEntryBase* e)
	{
		uint num = (uint)(*(int*)((byte*)e + 4));
		if (num != 0)
		{
			ReleaseControlBlock(num);
		}
	}

	internal static unsafe void ReleaseMicrophoneBuffer(MicrophoneEntryBase* e)
	{
		uint num = (uint)(*(int*)((byte*)e + 4));
		if (num != 0)
		{
			ReleaseControlBlock(num);
		}
	}

	internal static unsafe EqSectionAllocator* AsSpeakerVectorBase(EqSectionVector* e)
	{
		return (EqSectionAllocator*)e;
	}

	internal static unsafe void ReserveSpeakerEntries(EqSectionVector* e, uint _Newcapacity)
	{
		// After allocation, begin and end both point at the new block and word 2 marks its end;
		// with capacity 4 at 0x2000, word 2 becomes 0x2040. A capacity of 0 yields a null block
		// and all three words 0.
		EqSection* ptr = AllocateEqSections((EqSectionAllocator*)e, _Newcapacity);
		*(int*)e = (int)ptr;
		((int*)e)[1] = (int)ptr;
		((int*)e)[2] = (int)_Newcapacity * 16 + (int)ptr;
	}

	internal static unsafe void FillSpeakerRange(EqSectionVector* e, EqSection* _First, EqSection* _Last)
	{
	}

	internal static unsafe EqSectionAllocator* AssignAllocator(EqSectionAllocator* e, EqSectionAllocator* _Al)
	{
		return e;
	}

	/// <summary>
	/// Maps end-of-file (-1) to 0 and returns every other value unchanged, so 65 stays 65 and -1
	/// becomes 0.
	/// </summary>
	internal static unsafe int NormalizeMetaValue(int* _Meta)
	{
		int num = *_Meta;
		int result;
		if (num != -1)
		{
			result = num;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Zero-extends through byte, so a char of 0xFF becomes 255 rather than -1 and cannot be
	/// confused with end-of-file.
	/// </summary>
	internal static unsafe int ToUnsignedChar(sbyte* _Ch)
	{
		return (byte)(*_Ch);
	}

	internal static unsafe sbyte ToSignedChar(int* _Meta)
	{
		return (sbyte)(*_Meta);
	}

	internal static unsafe bool AreCharsEqual(sbyte* _Left, sbyte* _Right)
	{
		return *_Left == *_Right;
	}

	internal static unsafe SpeakerEntryAllocator* AsSpeakerEntryVector(PlaybackDeviceList* e)
	{
		return (SpeakerEntryAllocator*)e;
	}

	/// <summary>
	/// Releases the control block of each 8-byte entry in [_First, _Last), leaving device pointers
	/// untouched; _Last must be reachable from _First in whole entries.
	/// </summary>
	internal static unsafe void ReleaseSpeakerEntryRange(PlaybackDeviceList* e, SpeakerEntry* _First, SpeakerEntry* _Last)
	{
		// The guard is required because the do-while below would otherwise release one entry even
		// for an empty range.
		if (_First != _Last)
		{
			// The walk starts at byte 4 of the first entry, its control-block word, and stops when
			// ptr - 4 reaches _Last. For _First 0x1000 and _Last 0x1010 it visits 0x1004 and
			// 0x100C, then stops at 0x1014.
			SpeakerEntry* ptr = (SpeakerEntry*)((byte*)_First + 4);
			do
			{
				uint num = (uint)(*(int*)ptr);
				if (num != 0)
				{
					ReleaseControlBlock(num);
				}
				ptr = (SpeakerEntry*)((byte*)ptr + 8);
			}
			while ((byte*)ptr - 4 != (byte*)_Last);
		}
	}

	internal static unsafe MicrophoneEntryAllocator* AsMicrophoneEntryVector(MicrophoneDeviceList* e)
	{
		return (MicrophoneEntryAllocator*)e;
	}

	internal static unsafe void ReleaseMicrophoneEntryRange(MicrophoneDeviceList* e, MicrophoneEntry* _First, MicrophoneEntry* _Last)
	{
		if (_First != _Last)
		{
			MicrophoneEntry* ptr = (MicrophoneEntry*)((byte*)_First + 4);
			do
			{
				uint num = (uint)(*(int*)ptr);
				if (num != 0)
				{
					ReleaseControlBlock(num);
				}
				ptr = (MicrophoneEntry*)((byte*)ptr + 8);
			}
			while ((byte*)ptr - 4 != (byte*)_Last);
		}
	}

	internal static unsafe EqSectionAllocator* AsBlockVector(EqSectionAllocatorPair* e)
	{
		return (EqSectionAllocator*)e;
	}

	internal static unsafe EqSectionAllocator* AsSpeakerVector(EqSectionVector* e)
	{
		return (EqSectionAllocator*)e;
	}

	internal static unsafe EqSection* AllocateEqSections(EqSectionAllocator* e, uint _Count)
	{
		// 268435455 is the largest count whose size times 16 still fits in 32 bits. For example,
		// 268435455 * 16 = 4294967280, and one more would wrap to 0. Larger counts go to ThrowLengthError()
		// instead of allocating a wrapped size.
		if (_Count > 268435455)
		{
			ThrowLengthError();
		}
		uint num = _Count * 16;
		void* result;
		// Sizes of 4096 bytes or more, meaning 256 or more sections, go to AllocateAligned; 255
		// sections (4080 bytes) go to AllocateNew.
		if (num >= 4096)
		{
			result = AllocateAligned(num);
		}
		else if (num != 0)
		{
			result = AllocateNew(num);
		}
		else
		{
			// A zero count allocates nothing and yields null, which ReserveSpeakerEntries stores
			// as an empty vector.
			result = null;
		}
		return (EqSection*)result;
	}

	/// <summary>
	/// Translates mode bits into a new flag set. For example, _Mode 0 gives 6, _Mode 1 gives 2,
	/// _Mode 3 gives 0, and _Mode 10 (bits 2 and 8) gives 4 | 8 = 12.
	/// </summary>
	internal static int ComputeOpenModeFlags(int _Mode)
	{
		int num;
		if ((_Mode & 1) != 0)
		{
			num = 0;
		}
		else
		{
			num = 4;
		}
		// Flag 2 is set only when mode bit 2 is clear, so these two bits have opposite sense,
		// while 8 passes through unchanged and mode bit 4 becomes flag 0x10.
		if ((_Mode & 2) == 0)
		{
			num |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			num |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			num |= 0x10;
		}
		return num;
	}

	internal static unsafe SpeakerEntryAllocator* AsDeviceArrayBase(SpeakerEntryAllocatorPair* e)
	{
		return (SpeakerEntryAllocator*)e;
	}

	internal static unsafe MicrophoneEntryAllocator* AsListArrayBase(MicrophoneEntryAllocatorPair* e)
	{
		return (MicrophoneEntryAllocator*)e;
	}

	internal static unsafe EqSectionAllocator* AsBlockBase(EqSectionAllocatorPair* e)
	{
		return (EqSectionAllocator*)e;
	}

	internal static unsafe bool AreStringsEqual(StdString* _Left, StdString* _Right)
	{
		return StringEquals(_Left, _Right);
	}

	internal static unsafe CMicrophoneDevice* GetMicrophoneDeviceFromEntry(MicrophoneEntry* e)
	{
		return (CMicrophoneDevice*)(*(int*)e);
	}

	internal static unsafe CSpeakerDevice* GetSpeakerDeviceFromEntry(SpeakerEntry* e)
	{
		return (CSpeakerDevice*)(*(int*)e);
	}

	/// <summary>
	/// The tag argument only selects this overload; all three header words are zeroed, giving an
	/// empty array.
	/// </summary>
	internal static unsafe SpeakerEntryAllocatorPair* InitZeroDeviceArray(SpeakerEntryAllocatorPair* e, _Zero_then_variadic_args_t tag)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	internal static unsafe MicrophoneEntryAllocatorPair* InitZeroListArray(MicrophoneEntryAllocatorPair* e, _Zero_then_variadic_args_t tag)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	/// <summary>
	/// Zeroes all three words, so the pair starts with no storage, the same result
	/// ReserveSpeakerEntries produces for a capacity of 0.
	/// </summary>
	internal static unsafe EqSectionAllocatorPair* InitSingleBlock(EqSectionAllocatorPair* e, _One_then_variadic_args_t tag, EqSectionAllocator* _Val1)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	/// <summary>
	/// The vector pointer is reinterpreted as its allocator because both start at the same address;
	/// the result is whatever MoveEqSections returns.
	/// </summary>
	internal static unsafe EqSection* RelocateEqSections(EqSectionVector* e, EqSection* _First, EqSection* _Last, EqSection* _Dest)
	{
		return MoveEqSections(_First, _Last, _Dest, (EqSectionAllocator*)e);
	}

	/// <summary>
	/// Returns whichever of the two pointer slots holds the larger address, comparing as unsigned;
	/// on a tie it returns _Left.
	/// </summary>
	internal static unsafe sbyte** MaxStringPointer(sbyte** _Left, sbyte** _Right)
	{
		sbyte** result;
		if ((uint)(*(int*)_Left) >= (uint)(*(int*)_Right))
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static unsafe StringStreamBuffer* ForwardStreamBuf(StringStreamBuffer* _Val)
	{
		return _Val;
	}

	internal static unsafe sbyte* ForwardChar(sbyte* _Val)
	{
		return _Val;
	}

	internal static unsafe void DestroyEqSectionRange(EqSection* _First, EqSection* _Last, EqSectionAllocator* _Al)
	{
	}

	/// <summary>
	/// Uses the same 8-byte walk as ReleaseSpeakerEntryRange: it starts at byte 4 of _First, skips
	/// zero control blocks and stops when ptr - 4 equals _Last.
	/// </summary>
	internal static unsafe void ReleaseSpeakerEntryBlock(SpeakerEntry* _First, SpeakerEntry* _Last, SpeakerEntryAllocator* _Al)
	{
		if (_First != _Last)
		{
			SpeakerEntry* ptr = (SpeakerEntry*)((byte*)_First + 4);
			do
			{
				uint num = (uint)(*(int*)ptr);
				if (num != 0)
				{
					ReleaseControlBlock(num);
				}
				ptr = (SpeakerEntry*)((byte*)ptr + 8);
			}
			while ((byte*)ptr - 4 != (byte*)_Last);
		}
	}

	/// <summary>
	/// Microphone counterpart of ReleaseSpeakerEntryBlock, with the same layout and the same rule
	/// that an empty range does nothing.
	/// </summary>
	internal static unsafe void ReleaseMicrophoneEntryBlock(MicrophoneEntry* _First, MicrophoneEntry* _Last, MicrophoneEntryAllocator* _Al)
	{
		if (_First != _Last)
		{
			MicrophoneEntry* ptr = (MicrophoneEntry*)((byte*)_First + 4);
			do
			{
				uint num = (uint)(*(int*)ptr);
				if (num != 0)
				{
					ReleaseControlBlock(num);
				}
				ptr = (MicrophoneEntry*)((byte*)ptr + 8);
			}
			while ((byte*)ptr - 4 != (byte*)_Last);
		}
	}

	/// <summary>
	/// Uses the same 268435455 limit as AllocateEqSections so the byte size cannot wrap; for
	/// example, 3 sections give 48 bytes.
	/// </summary>
	internal static uint ComputeByteSize(uint _Count)
	{
		if (_Count > 268435455)
		{
			ThrowLengthError();
		}
		return _Count * 16;
	}

	/// <summary>
	/// Zeroes the three header words, so begin equals end and the storage reads as empty.
	/// </summary>
	internal static unsafe VectorStorage* InitEmptyVector(VectorStorage* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	internal static unsafe SpeakerEntryAllocator* AsSpeakerVectorIdentity(SpeakerEntryAllocator* e)
	{
		return e;
	}

	internal static unsafe BufferStorage* InitEmptyBuffer(BufferStorage* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}

	internal static unsafe MicrophoneEntryAllocator* AsMicrophoneVectorIdentity(MicrophoneEntryAllocator* e)
	{
		return e;
	}

	internal static unsafe ListStorage* InitEmptyList(ListStorage* e)
	{
		*(int*)e = 0;
		((int*)e)[1] = 0;
		((int*)e)[2] = 0;
		return e;
	}
}
