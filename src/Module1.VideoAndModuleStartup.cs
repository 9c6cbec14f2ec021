/*
 * Supports a mixed managed/native media module with pointer casts, field accessors at fixed byte
 * offsets, managed-object handles for native listeners, a pointer-based byte vector and string
 * search, reference-counted YUV frame helpers, and module startup and unload bookkeeping. Native
 * listener structures keep a GCHandle pointer at offset 4; the Get helpers resolve it to the
 * managed target, Store and Clone each allocate a new handle, and Free releases one and zeroes the
 * slot, so every Store or Clone needs its own Free. The byte vector keeps first, last and
 * end-of-capacity pointers at offsets 0, 4 and 8, which ResizeVector, GrowVector and
 * ComputeGrowCapacity all read and update. The unload handlers share PendingCount, ExitFlag and
 * ActiveModuleCount, and update the latter two with Interlocked calls.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using Galdevia.ClientServices.Media;
using clientsdk.media;
using std;

internal partial class Module1
{
	/// <summary>
	/// The allocator argument is not used; the whole copy is done by OperationPointAssign.
	/// </summary>
	internal static unsafe void CopyOperationPoint(OperationPointAllocator* allocator, COperationPointDescriptor* _Ptr, COperationPointDescriptor* storage)
	{
		OperationPointAssign(_Ptr, storage);
	}

	/// <summary>
	/// Identity helpers like this one return their argument unchanged and only fix the pointer type
	/// at the call site.
	/// </summary>
	internal static unsafe sRtcpFbPayloadMode* AsRtcpFbPayloadMode(sRtcpFbPayloadMode* _Arg) => _Arg;

	internal static unsafe void* RtcpFbAttrToVoidPointer(sRTCPFbAttr* _It) => _It;

	internal static unsafe sRTCPFbAttr* AsRtcpFbAttr(sRTCPFbAttr* _Arg) => _Arg;

	internal static unsafe BufferHandle40** AsBufferHandle40PointerRef(BufferHandle40** _Arg) => _Arg;

	internal static unsafe BufferHandle40** IdentityBufferHandle40PointerRef(BufferHandle40** _Arg) => _Arg;

	internal static unsafe CMediaAddressGroup* AsMediaAddressGroup(CMediaAddressGroup* _Arg) => _Arg;

	internal static unsafe void CopyMediaAddressGroup(AddressGroupAllocator* allocator, CMediaAddressGroup* _Ptr, CMediaAddressGroup* storage)
	{
		MediaAddressGroupAssign(_Ptr, storage);
	}

	/// <summary>
	/// Moves the caller's pointer in place by _Off elements, not bytes, because pointer arithmetic
	/// scales by the element size; a negative offset moves it backwards.
	/// </summary>
	internal static unsafe void AdvanceVideoCapability(CMSSReceiveVideoCapability** _Where, int _Off)
	{
		*_Where += _Off;
	}

	internal static unsafe void AdvanceOperationPoint(COperationPointDescriptor** _Where, int _Off)
	{
		*_Where += _Off;
	}

	internal static unsafe void AdvanceRtcpFbPayloadMode(sRtcpFbPayloadMode** _Where, int _Off)
	{
		*_Where += _Off;
	}

	internal static unsafe void AdvanceMediaAddressGroup(CMediaAddressGroup** _Where, int _Off)
	{
		*_Where += _Off;
	}

	internal static unsafe void AdvanceIntPointer(int** _Where, int _Off)
	{
		*_Where += _Off;
	}

	internal static unsafe BufferHandle24** AsBufferHandle24PointerRef(BufferHandle24** _Val) => _Val;

	internal static unsafe void* BufferHandle24PointerRefToVoidPointer(BufferHandle24** _It) => _It;

	internal static unsafe BufferHandle24** AsBufferHandle24PointerRefCopy(BufferHandle24** _Arg) => _Arg;

	internal static unsafe void* VideoCapabilityToVoidPointer(CMSSReceiveVideoCapability* _It) => _It;

	internal static unsafe void* OperationPointToVoidPointer(COperationPointDescriptor* _It) => _It;

	internal static unsafe void* RtcpFbPayloadModeToVoidPointer(sRtcpFbPayloadMode* _It) => _It;

	internal static unsafe void* MediaAddressGroupToVoidPointer(CMediaAddressGroup* _It) => _It;

	internal static unsafe ManagedBlock* AsManagedBlockPointer(ManagedBlock* _Arg) => _Arg;

	/// <summary>
	/// BufferHolder keeps its allocator pointer at offset 0 and its buffer pointer at offset 4; the
	/// buffer is freed with a size of 24 bytes, and a null slot is skipped.
	/// </summary>
	internal static unsafe void ReleaseBuffer(BufferHolder* e)
	{
		void* pointer = *(void**)((byte*)e + 4);
		if (pointer != null)
		{
			delete(pointer, 24u);
		}
	}

	/// <summary>
	/// The slot is nulled before allocating, so if AllocateBuffer24Array throws, the slot holds
	/// null instead of the old pointer; then one element is allocated through the allocator at
	/// offset 0.
	/// </summary>
	internal static unsafe void ResetBuffer(BufferHolder* e)
	{
		*(void**)((byte*)e + 4) = null;
		*(BufferHandle24**)((byte*)e + 4) = AllocateBuffer24Array(*(BufferHandle24Allocator**)e, 1u);
	}

	/// <summary>
	/// Hands ownership to the caller: the slot is nulled, so a later ReleaseBuffer on this holder
	/// will not free the returned pointer.
	/// </summary>
	internal static unsafe BufferHandle24* TakeBufferPointer(BufferHolder* e)
	{
		BufferHandle24* _Ptr = *(BufferHandle24**)((byte*)e + 4);
		*(void**)((byte*)e + 4) = null;
		return _Ptr;
	}

	/// <summary>
	/// Sets up the layout the three methods above depend on: allocator at offset 0 and an empty
	/// buffer slot at offset 4.
	/// </summary>
	internal static unsafe BufferHolder* InitBufferWithAllocator(BufferHolder* e, BufferHandle24Allocator* _Al_)
	{
		*(BufferHandle24Allocator**)e = _Al_;
		*(void**)((byte*)e + 4) = null;
		return e;
	}

	internal static unsafe void AssignBufferHandle24Pointer(BufferHandle24** _Obj, BufferHandle24** e)
	{
		*_Obj = *e;
	}

	/// <summary>
	/// Returns the previous pointer, so the caller takes over whatever it referenced.
	/// </summary>
	internal static unsafe BufferHandle24* ExchangeBufferHandle24Pointer(BufferHandle24** _Val, void** _New_val)
	{
		BufferHandle24* _Old_Val = *_Val;
		*_Val = (BufferHandle24*)*_New_val;
		return _Old_Val;
	}

	/// <summary>
	/// Zeroes the two 4-byte words of the block.
	/// </summary>
	internal static unsafe ManagedBlockBase* ResetManagedBlockBase(ManagedBlockBase* e)
	{
		*(int*)e = 0;
		*(int*)((byte*)e + 4) = 0;
		return e;
	}

	internal static unsafe void* ManagedBlockToVoidPointer(ManagedBlock* _It) => _It;

	internal static unsafe BufferHandle24** IdentityBufferHandle24PointerRef(BufferHandle24** _Arg) => _Arg;

	/// <summary>
	/// Allocates a second, independent handle to the same target, so freeing one handle leaves the
	/// other valid, and each must be freed separately.
	/// </summary>
	[SpecialName]
	internal static unsafe MediaServicesRoot* CloneGcHandle(MediaServicesRoot* e, MediaServicesRoot* h)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
		IntPtr clone = GCHandle.ToIntPtr(GCHandle.Alloc(handle.Target));
		*(void**)e = clone.ToPointer();
		return e;
	}

	/// <summary>
	/// Handles both string layouts: when the capacity at offset 20 is 16 or more, the characters
	/// live in a heap buffer whose pointer is stored at offset 0; otherwise they sit inline.
	/// Example: capacity 15 reads inline, capacity 31 follows the pointer.
	/// </summary>
	internal static unsafe sbyte* GetStringBuffer(StdString* e)
	{
		sbyte* _Ptr = (sbyte*)e;
		if (*(uint*)((byte*)e + 20) >= 16U)
		{
			_Ptr = *(sbyte**)e;
		}
		return _Ptr;
	}

	internal static unsafe HandlePair* ResetHandlePair(HandlePair* e)
	{
		*(int*)e = 0;
		*(int*)((byte*)e + 4) = 0;
		return e;
	}

	internal static unsafe CountedPointer* ResetCountedPointer(CountedPointer* e)
	{
		*(int*)e = 0;
		*(int*)((byte*)e + 4) = 0;
		return e;
	}

	/// <summary>
	/// The listener stores its handle root at offset 4, so the call goes to the managed instance
	/// that root points to.
	/// </summary>
	internal static unsafe void NotifyCallbacksPending(ApplicationCallbackHandler* e, IMediaEngine* pEngine)
	{
		GetMediaServicesInstance((MediaServicesRoot*)((byte*)e + 4)).OnCallbacksPending(pEngine);
	}

	/// <summary>
	/// If the handle's target is not a MediaServicesInstance, the cast throws InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe MediaServicesInstance GetMediaServicesInstance(MediaServicesRoot* h)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
		return (MediaServicesInstance)handle.Target;
	}

	/// <summary>
	/// After the handle is freed, the first word is zeroed; a later Get on this root then fails,
	/// because GCHandle.FromIntPtr rejects a zero pointer.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeGcHandle(MediaServicesRoot* disposable)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)disposable));
		handle.Free();
		*(int*)disposable = 0;
	}

	/// <summary>
	/// A normal GCHandle keeps h reachable by the garbage collector until FreeGcHandle releases it.
	/// </summary>
	internal static unsafe MediaServicesRoot* StoreMediaServicesHandle(MediaServicesRoot* e, MediaServicesInstance h)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(h));
		*(void**)e = handle.ToPointer();
		return e;
	}

	/// <summary>
	/// Reads the same capacity field whose value of 16 or more selects the heap layout in
	/// GetStringBuffer.
	/// </summary>
	internal static unsafe uint GetStringCapacity(StdString* e) => *(uint*)((byte*)e + 20);

	/// <summary>
	/// Resolves the video interface from the handle root at offset 4 of the listener, then forwards
	/// the channel id.
	/// </summary>
	internal static unsafe void NotifyVideoInactive(CVideoChannelListenerImpl* e, int nChannelId)
	{
		GetVideoInterface((VideoInterfaceRoot*)((byte*)e + 4)).OnVideoInactive(nChannelId);
	}

	internal static unsafe void NotifyVideoResumed(CVideoChannelListenerImpl* e, int nChannelId)
	{
		GetVideoInterface((VideoInterfaceRoot*)((byte*)e + 4)).OnVideoResumed(nChannelId);
	}

	[SecuritySafeCritical]
	internal static unsafe VideoInterfaceWin GetVideoInterface(VideoInterfaceRoot* h)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
		return (VideoInterfaceWin)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeVideoInterfaceHandle(VideoInterfaceRoot* e)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)e));
		handle.Free();
		*(int*)e = 0;
	}

	[SpecialName]
	internal static unsafe VideoInterfaceRoot* CloneVideoInterfaceHandle(VideoInterfaceRoot* e, VideoInterfaceRoot* h)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
		IntPtr clone = GCHandle.ToIntPtr(GCHandle.Alloc(handle.Target));
		*(void**)e = clone.ToPointer();
		return e;
	}

	/// <summary>
	/// Writes a sentinel to the first word and zeroes the next three words before base
	/// construction; IsVideoDeviceListenerValid checks for this sentinel.
	/// </summary>
	internal static unsafe CVideoDeviceListener* InitVideoDeviceListener(CVideoDeviceListener* e)
	{
		*(int*)e = 1129598802;
		*(int*)((byte*)e + 4) = 0;
		*(int*)((byte*)e + 8) = 0;
		*(int*)((byte*)e + 12) = 0;
		ConstructVideoDeviceListenerBase(e);
		return e;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsVideoDeviceListenerValid(uint sanity)
		=> sanity == 1129598802U;

	/// <summary>
	/// After base destruction, the sentinel is replaced with a different value, so a destroyed
	/// listener fails IsVideoDeviceListenerValid.
	/// </summary>
	internal static unsafe void DestroyVideoDeviceListener(CVideoDeviceListener* p)
	{
		DestructVideoDeviceListenerBase(p);
		*(int*)p = 1146376018;
	}

	internal static unsafe VideoInterfaceRoot* StoreVideoInterfaceHandle(VideoInterfaceRoot* e, VideoInterfaceWin h)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(h));
		*(void**)e = handle.ToPointer();
		return e;
	}

	/// <summary>
	/// The vector holds bytes, so last minus first is both its element count and its byte count.
	/// </summary>
	internal static unsafe uint VectorByteCount(ByteVector* e)
	{
		return (uint)(*(sbyte**)((byte*)e + 4) - *(sbyte**)e);
	}

	internal static unsafe ByteVectorIterator* GetVectorEndIterator(ByteVector* e, ByteVectorIterator* r)
	{
		*(sbyte**)r = *(sbyte**)((byte*)e + 4);
		return r;
	}

	internal static unsafe ByteVectorIterator* GetVectorBeginIterator(ByteVector* e, ByteVectorIterator* r)
	{
		*(sbyte**)r = *(sbyte**)e;
		return r;
	}

	internal static unsafe sbyte* GetVectorData(ByteVector* e)
	{
		return *(sbyte**)e;
	}

	internal static unsafe void ReleaseVectorStorage(ByteVector* e)
	{
		TidyVector(e);
	}

	/// <summary>
	/// All three pointers set to zero give an empty vector with no storage, so both size and
	/// capacity read as 0.
	/// </summary>
	internal static unsafe ByteVector* InitVector(ByteVector* e)
	{
		*(int*)e = 0;
		*(int*)((byte*)e + 4) = 0;
		*(int*)((byte*)e + 8) = 0;
		return e;
	}

	/// <summary>
	/// The container argument is ignored; an iterator is just the raw byte pointer.
	/// </summary>
	internal static unsafe ByteVectorIterator* InitIterator(ByteVectorIterator* e, sbyte* _Parg, _Container_base0* _Pvector)
	{
		*(sbyte**)e = _Parg;
		return e;
	}

	internal static unsafe ByteVectorConstIterator* InitVectorIterator(ByteVectorConstIterator* e, sbyte* _Parg, _Container_base0* _Pvector)
	{
		*(sbyte**)e = _Parg;
		return e;
	}

	internal static unsafe ByteAllocator* VectorAsAllocatorBase(ByteVector* e)
	{
		return (ByteAllocator*)e;
	}

	internal static unsafe void ConstructRange(ByteVector* e, sbyte* _First, sbyte* _Last)
	{
	}

	internal static unsafe ByteAllocator* StringAsAllocatorBase(ByteStringStorage* e)
	{
		return (ByteAllocator*)e;
	}

	internal static unsafe sbyte* IteratorDereference(ByteVectorIterator* _It)
	{
		return *(sbyte**)_It;
	}

	internal static unsafe ByteVectorData* IdentityAltPointer(ByteVectorData* _Val) => _Val;

	internal static unsafe sbyte* IdentityBytePointer(sbyte* _Ptr) => _Ptr;

	/// <summary>
	/// Shrinking only moves the last pointer back. Growing within capacity value-initializes the
	/// new tail in place. Growing past capacity reallocates through GrowVector. Example with size
	/// 10 and capacity 15: resizing to 12 fills 2 bytes in place, while resizing to 20 reallocates.
	/// An equal size does nothing.
	/// </summary>
	internal static unsafe void ResizeVector(ByteVector* e, uint _Newsize, _Value_init_tag* _Val)
	{
		sbyte* _Oldlast = *(sbyte**)((byte*)e + 4);
		sbyte* _Oldfirst = *(sbyte**)e;
		uint _Oldsize = (uint)(_Oldlast - _Oldfirst);
		if (_Newsize < _Oldsize)
		{
			*(sbyte**)((byte*)e + 4) = _Oldfirst + _Newsize;
		}
		else if (_Newsize > _Oldsize)
		{
			if (_Newsize > (uint)(*(sbyte**)((byte*)e + 8) - _Oldfirst))
			{
				GrowVector(e, _Newsize, _Val);
			}
			else
			{
				*(sbyte**)((byte*)e + 4) = ValueConstructBytes(_Oldlast, _Newsize - _Oldsize, (ByteAllocator*)e);
			}
		}
	}

	internal static unsafe ByteStringStorage* InitStringZero(ByteStringStorage* e, _Zero_then_variadic_args_t _)
	{
		*(int*)e = 0;
		*(int*)((byte*)e + 4) = 0;
		*(int*)((byte*)e + 8) = 0;
		return e;
	}

	internal static unsafe void DestroyRange(sbyte* _First, sbyte* _Last, ByteAllocator* _Al)
	{
	}

	internal static unsafe sbyte* IteratorToPointer(ByteVectorIterator* e)
	{
		return *(sbyte**)e;
	}

	internal static unsafe ByteVectorData* InitAltZero(ByteVectorData* e)
	{
		*(int*)e = 0;
		*(int*)((byte*)e + 4) = 0;
		*(int*)((byte*)e + 8) = 0;
		return e;
	}

	internal static unsafe void DeallocateRange(ByteVector* e, sbyte* _First, sbyte* _Last)
	{
	}

	/// <summary>
	/// The tag argument is not used; the count bytes at _Dest are value-initialized through
	/// ValueConstructBytes.
	/// </summary>
	internal static unsafe sbyte* FillUninitialized(ByteVector* e, sbyte* _Dest, uint _Count, _Value_init_tag tag)
	{
		return ValueConstructBytes(_Dest, _Count, (ByteAllocator*)e);
	}

	internal static unsafe void DestroyIteratorRange(ByteVectorIterator* _First, ByteVectorIterator* _Last)
	{
	}

	internal static unsafe sbyte* DerefBytePointer(sbyte** _Val)
	{
		return *_Val;
	}

	/// <summary>
	/// Sizes above 0x7FFFFFFF are rejected, matching MaxVectorSize. Capacities of 4096 bytes or
	/// more go through AllocateAligned, smaller non-zero ones through AllocateNew, and zero
	/// allocates nothing.
	/// </summary>
	internal static unsafe void GrowVector(ByteVector* e, uint _Newsize, _Value_init_tag* _Val)
	{
		if (_Newsize > 0x7FFFFFFFu)
		{
			ThrowVectorTooLong();
		}

		uint _Oldsize = (uint)(*(sbyte**)((byte*)e + 4) - *(sbyte**)e);

		uint _Capacity = ComputeGrowCapacity(e, _Newsize);
		void* _Newvec;
		if (_Capacity >= 4096)
		{
			_Newvec = AllocateAligned(_Capacity);
		}
		else if (_Capacity != 0)
		{
			_Newvec = AllocateNew(_Capacity);
		}
		else
		{
			_Newvec = null;
		}

		// The new tail is built at offset _Oldsize first, then the old bytes are moved to the
		// front. Example: growing from 10 to 20 bytes initializes bytes 10 to 19, then copies
		// bytes 0 to 9.
		ValueConstructBytes((sbyte*)_Newvec + _Oldsize, _Newsize - _Oldsize, (ByteAllocator*)e);

		MoveRange(*(sbyte**)e, *(sbyte**)((byte*)e + 4), (sbyte*)_Newvec, (ByteAllocator*)e);

		// The storage is swapped only after both the tail and the old contents are in place in the
		// new block.
		ReplaceVectorStorage(e, (sbyte*)_Newvec, _Newsize, _Capacity);
	}

	/// <summary>
	/// Sets the first pointer at offset 0 equal to the current position at offset 4, and returns
	/// that position.
	/// </summary>
	internal static unsafe sbyte* InitStringIterator(UninitializedBackout* e)
	{
		sbyte* _Result = *(sbyte**)((byte*)e + 4);
		*(sbyte**)e = _Result;
		return _Result;
	}

	internal static unsafe void DestroyStringIterator(UninitializedBackout* e)
	{
	}

	/// <summary>
	/// The layout is start pointer at 0, current pointer at 4 and allocator at 8; both pointers
	/// begin at _Dest, so the range starts empty.
	/// </summary>
	internal static unsafe UninitializedBackout* InitStringIteratorRange(UninitializedBackout* e, sbyte* _Dest, ByteAllocator* _Al_)
	{
		*(sbyte**)e = _Dest;
		*(sbyte**)((byte*)e + 4) = _Dest;
		*(ByteAllocator**)((byte*)e + 8) = _Al_;
		return e;
	}

	/// <summary>
	/// Capacity grows by half again, or to the requested size if that is larger. Example: capacity
	/// 10 with a request of 12 gives 15, and a request of 20 gives 20. A capacity of 0 gives the
	/// requested size. If the 1.5x result would pass 0x7FFFFFFF, the maximum is returned instead.
	/// </summary>
	internal static unsafe uint ComputeGrowCapacity(ByteVector* e, uint _Newsize)
	{
		uint _Oldcapacity = (uint)(*(sbyte**)((byte*)e + 8) - *(sbyte**)e);

		if (_Oldcapacity > 0x7FFFFFFFu - (_Oldcapacity >> 1))
		{
			return 2147483647;
		}
		else
		{
			uint _Geometric = _Oldcapacity + (_Oldcapacity >> 1);
			return (_Geometric < _Newsize) ? _Newsize : _Geometric;
		}
	}

	internal static unsafe void CopyRangeToDestination(ByteVector* e, sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		MoveRange(_First, _Last, _Dest, (ByteAllocator*)e);
	}

	internal static unsafe uint MaxVectorSize(ByteVector* e)
	{
		return 2147483647;
	}

	internal static unsafe ByteAllocator* VectorAsBase(ByteVector* e)
	{
		return (ByteAllocator*)e;
	}

	internal static unsafe void CopyRangeUnchecked(ByteVector* e, sbyte* _First, sbyte* _Last, sbyte* _Dest, GeneralPointerIteratorTag tag)
	{
		MoveRange(_First, _Last, _Dest, (ByteAllocator*)e);
	}

	internal static unsafe uint VectorCapacityBytes(ByteVector* e)
	{
		return (uint)(*(sbyte**)((byte*)e + 8) - *(sbyte**)e);
	}

	internal static unsafe ByteAllocator* StringAsBase(ByteStringStorage* e)
	{
		return (ByteAllocator*)e;
	}

	/// <summary>
	/// memmove allows the source and destination to overlap. The result points one past the last
	/// byte written, and the allocator is not used.
	/// </summary>
	internal static unsafe sbyte* MoveRange(sbyte* _First, sbyte* _Last, sbyte* _Dest, ByteAllocator* _Al)
	{
		uint _Count = (uint)(_Last - _First);
		memmove(_Dest, _First, _Count);
		return _Dest + _Count;
	}

	internal static unsafe sbyte* DerefIteratorPointer(sbyte** _It)
	{
		return *_It;
	}

	internal static unsafe sbyte* IdentityBytePointerArg(sbyte* _Arg) => _Arg;

	internal static unsafe sbyte* MoveBytes(sbyte* _First, sbyte* _Last, sbyte* _Dest)
	{
		uint _Count = (uint)(_Last - _First);
		memmove(_Dest, _First, _Count);
		return _Dest + _Count;
	}

	internal static unsafe void* BytePointerToVoidPointer(sbyte* _It) => _It;

	internal static unsafe sbyte* IdentityBytePointerCopy(sbyte* _Arg) => _Arg;

	internal static unsafe void AssignByte(ByteAllocator* allocator, sbyte* _Ptr, sbyte* value)
	{
		*_Ptr = *value;
	}

	/// <summary>
	/// Always returns 0 and never reads the frame.
	/// </summary>
	internal static unsafe ulong GetFrameTimestampZero(IVideoFrame* e) => 0;

	/// <summary>
	/// The reference count lives at offset 4 of the frame.
	/// </summary>
	internal static unsafe int AddFrameReference(AbstractYUVFrame* e)
	{
		return RefCountIncrement((galdevia.CRefCount*)((byte*)e + 4));
	}

	/// <summary>
	/// The last reference destroys the frame and frees it.
	/// </summary>
	internal static unsafe int ReleaseFrameReference(AbstractYUVFrame* e)
	{
		// Once the count reaches 0, YuvFrameRelease runs before FreeBlock returns the memory, so
		// callers must not touch e after seeing 0.
		int count = RefCountDecrement((galdevia.CRefCount*)((byte*)e + 4));
		if (count == 0)
		{
			YuvFrameRelease(e);
			FreeBlock(e);
		}
		return count;
	}

	internal static unsafe ulong GetFrameZeroValue(AbstractYUVFrame* e) => 0;

	internal static unsafe void DestroyYuv444Frame(YUV444Prog* e)
	{
		YuvFrameRelease((AbstractYUVFrame*)e);
	}

	internal static unsafe uint GetYuv422PlaneStride(YUV422Prog* e, uint uPlane)
	{
		// The width field is at offset 40. Any non-zero plane index returns half of it, so 1280
		// gives 640, and odd widths round down.
		if (uPlane != 0U)
		{
			return *(uint*)((byte*)e + 40) >> 1; // U/V planes scale down by 2
		}

		return *(uint*)((byte*)e + 40);
	}

	internal static unsafe void DestroyYuv422Frame(YUV422Prog* e)
	{
		YuvFrameRelease((AbstractYUVFrame*)e);
	}

	/// <summary>
	/// Width is read from offset 40 and height from offset 44. Non-zero planes halve both, so
	/// 1920x1080 gives 960x540 and a height of 1081 gives 540.
	/// </summary>
	internal static unsafe uint GetYuv420PlaneWidth(YUV420Prog* e, uint uPlane)
	{
		if (uPlane != 0U)
		{
			return *(uint*)((byte*)e + 40) >> 1; // U/V planes scale down by 2
		}

		return *(uint*)((byte*)e + 40);
	}

	internal static unsafe uint GetYuv420PlaneHeight(YUV420Prog* e, uint uPlane)
	{
		if (uPlane != 0U)
		{
			return *(uint*)((byte*)e + 44) >> 1;
		}

		return *(uint*)((byte*)e + 44);
	}

	internal static unsafe void DestroyYuv420Frame(YUV420Prog* e)
	{
		YuvFrameRelease((AbstractYUVFrame*)e);
	}

	/// <summary>
	/// Always reports two planes.
	/// </summary>
	internal static unsafe uint GetNv12PlaneCount(NV12Frame* e)
	{
		return 2U;
	}

	/// <summary>
	/// Returns the same value from offset 40 for every plane index.
	/// </summary>
	internal static unsafe uint GetNv12PlaneStride(NV12Frame* e, uint uPlane)
	{
		return *(uint*)((byte*)e + 40);
	}

	internal static unsafe void DestroyNv12Frame(NV12Frame* e)
	{
		YuvFrameRelease((AbstractYUVFrame*)e);
	}

	/// <summary>
	/// The needle length is found by scanning to its terminating zero byte. The haystack buffer is
	/// chosen with the same capacity test as GetStringBuffer, and its size is read from offset 16.
	/// The result is an index, or uint.MaxValue when there is no match.
	/// </summary>
	internal static unsafe uint FindInString(StdString* e, sbyte* _Ptr, uint _Off)
	{
		sbyte* _End = _Ptr;
		if (*_Ptr != 0)
		{
			do
			{
				++_End;
			}
			while (*_End != 0);
		}

		uint _Count = (uint)(_End - _Ptr);
		sbyte* s = (sbyte*)e;
		if (*(uint*)((byte*)e + 20) >= 16U)
		{
			s = *(sbyte**)e;
		}
		return SearchBytes(s, *(uint*)((byte*)e + 16), _Off, _Ptr, _Count);
	}

	/// <summary>
	/// Returns uint.MaxValue when the needle is longer than the haystack or cannot fit after
	/// _Start_at, and returns _Start_at for an empty needle. Candidate starts stop at the last
	/// position where the needle still fits.
	/// </summary>
	internal static unsafe uint SearchBytes(sbyte* _Haystack, uint _Hay_size, uint _Start_at, sbyte* _Needle, uint _Needle_size)
	{
		if (_Needle_size <= _Hay_size && _Start_at <= _Hay_size - _Needle_size)
		{
			if (_Needle_size == 0U)
			{
				return _Start_at;
			}

			sbyte* _Last_start = _Haystack + (_Hay_size - _Needle_size) + 1;
			sbyte* _Hay_ptr = _Haystack + _Start_at;
			sbyte _First_b = *_Needle;
			while (true)
			{
				// Jumps to the next occurrence of the needle's first byte and only compares the
				// full needle there. Example: finding "abd" in "abcabd" from index 0 first tries
				// index 0, fails at 'c', then tries index 3 and returns 3.
				_Hay_ptr = FindByteInRange(_Hay_ptr, (uint)(_Last_start - _Hay_ptr), &_First_b);
				if (_Hay_ptr == null)
				{
					return uint.MaxValue;
				}

				uint _Remaining = _Needle_size;
				sbyte* _Matcher = _Needle;
				// Adding this offset to the needle cursor addresses the matching haystack byte, so
				// one pointer walks both sequences together.
				long _Offset = _Hay_ptr - _Needle;
				while (*(byte*)(_Matcher + _Offset) == *(byte*)_Matcher)
				{
					if (_Remaining == 1U)
					{
						return (uint)(_Hay_ptr - _Haystack);
					}
					--_Remaining;
					++_Matcher;
				}

				++_Hay_ptr;
			}
		}

		return uint.MaxValue;
	}

	/// <summary>
	/// Returns null for a zero count or when the byte does not occur within _Count positions;
	/// otherwise it returns a pointer to the first match.
	/// </summary>
	internal static unsafe sbyte* FindByteInRange(sbyte* _First, uint _Count, sbyte* _Ch)
	{
		sbyte* _Marker = null;
		if (_Count != 0U)
		{
			sbyte _Const = *_Ch;
			sbyte* _Current = _First;
			uint _Count_local = _Count;
			while (*_Current != _Const)
			{
				if (_Count_local == 1U)
				{
					return null;
				}
				--_Count_local;
				++_Current;
			}
			_Marker = _Current;
		}
		return _Marker;
	}

	/// <summary>
	/// Returns e without copying anything from source.
	/// </summary>
	internal static unsafe Cscpmediadll* AssignMediaDll(Cscpmediadll* e, Cscpmediadll* source) => e;

	internal static unsafe Cscpmediadll* MoveMediaDll(Cscpmediadll* e, Cscpmediadll* source) => e;

	#region Purecall, Security cookie, Reverse P/Invokes

	/// <summary>
	/// Any other exception code returns 0, so the exception passes on to other handlers. For the
	/// matching code, the exception record and its context pointer are stored as the current
	/// exception, and then the process terminates.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
	internal static unsafe int HandleNativeException(_EXCEPTION_POINTERS* pExPtrs)
	{
		EHExceptionRecord* record = *(EHExceptionRecord**)pExPtrs;
		if (*(int*)record != -529697949)
		{
			return 0;
		}
		else
		{
			*(EHExceptionRecord**)__current_exception() = record;
			*(void**)__current_exception_context() = *(void**)((byte*)pExPtrs + 4);
			terminate();
			return 0;
		}
	}

	/// <summary>
	/// Converts count to uint and calls the overload that takes an unsigned count.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void __ehvec_dtor(void* ptr, uint size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (uint)count, destructor);
	}

	#endregion
	#region Module load exceptions

	/// <summary>
	/// Wraps both the exception that stopped loading and the one raised afterwards, so neither is
	/// lost.
	/// </summary>
	internal static void ThrowNestedModuleException(Exception innerException, Exception nestedException)
	{
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException(
			"A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",
			innerException,
			nestedException
		);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	#endregion

	internal static void RegisterUninitializeHandler(EventHandler handler)
	{
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	// Converts a platform-dependent guid to a Guid object
	[SecuritySafeCritical]
	internal static unsafe Guid ConvertGuid(_GUID* guid)
	{
		return new Guid(
			*(uint*)guid,
			*(ushort*)((byte*)guid + 4),
			*(ushort*)((byte*)guid + 6),
			*((byte*)guid + 8),
			*((byte*)guid + 9),
			*((byte*)guid + 10),
			*((byte*)guid + 11),
			*((byte*)guid + 12),
			*((byte*)guid + 13),
			*((byte*)guid + 14),
			*((byte*)guid + 15));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Reasons 0 and 1 return false; any other reason returns true.
		switch (__scrt_native_dllmain_reason)
		{
			case 0U:
			case 1U:
				return false;
		}
		return true;
	}

	#region Post-managed-initialization work

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	#endregion

	#region Managed app wildcard exit support

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupPending()
	{
		// Because && binds tighter than ||, the uninitialized-state check applies only to the
		// domain-unload clause. Either a needed but unregistered exit callback, or a needed but
		// unregistered unload callback while native startup is uninitialized, makes this true.
		if (NeedsProcessExitCleanup() && !ExitCallbackRegistered ||
			NeedsDomainUnloadCleanup() && !UnloadCallbackRegistered && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeInitialized()
	{
		return NativeInitialized;
	}

	/// <summary>
	/// Setting PendingCount to 0 makes OnUnloadEvent skip its work, while ResetExitFlag below lets
	/// the next unload event pass the exchange again.
	/// </summary>
	internal static void ResetPendingCount()
	{
		PendingCount = 0;
	}

	internal static void ResetExitFlag()
	{
		ExitFlag = 0;
	}

	internal static void ClearShutdownFlag()
	{
		IsInitialized = false;
	}

	internal static void ResetUnloadProgress()
	{
		UnloadProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetInitProgress()
	{
		InitProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetRegistrationProgress()
	{
		RegistrationProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetCleanupProgress()
	{
		CleanupProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	[SecuritySafeCritical]
	internal static unsafe void ReportAppDomainInitFailure(CrtImplementationDetails.LanguageSupport* p)
	{
		// Records this stage's message before starting the default appdomain initialization.
		SetErrorMessage((ErrorMessageRoot*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomain();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* p)
	{
		// Records this stage's message, then subscribes OnUnloadEvent to module uninitialization.
		SetErrorMessage((ErrorMessageRoot*)p, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializeHandler(new EventHandler(OnUnloadEvent));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	#region Exit Module Handlers

	[SecurityCritical]
	internal static unsafe int RunExitCleanup(void* cookie)
	{
		// Clears ExitCallbackRegistered after the exit callback. It runs _cexit and returns the
		// native state to uninitialized only when CexitPending is set, and it clears
		// UnloadCallbackRegistered in every case.
		_exit_callback();
		ExitCallbackRegistered = false;
		if (CexitPending)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			CexitPending = false;
		}

		UnloadCallbackRegistered = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void OnUnloadEvent(object sender, EventArgs e)
	{
		// Runs only when PendingCount is set, and the Interlocked.Exchange on ExitFlag lets just
		// the first of several unload events through.
		if (PendingCount != 0 && Interlocked.Exchange(ref ExitFlag, 1) == 0)
		{
			// The decrement happens before the callback, so only the module that brings
			// ActiveModuleCount to zero uninitializes the default domain; every other module still
			// runs the app exit callback.
			bool lastModuleExit = Interlocked.Decrement(ref ActiveModuleCount) == 0;
			RunAppExitCallback();
			if (lastModuleExit)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void HandleUnloadFailure(CrtImplementationDetails.LanguageSupport* p, Exception innerException)
	{
		try
		{
			// Runs the same sequence as OnUnloadEvent, but without the PendingCount or ExitFlag
			// checks.
			bool lastModuleExit = Interlocked.Decrement(ref ActiveModuleCount) == 0;
			RunAppExitCallback();
			if (lastModuleExit)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception nestedException)
		{
			// Any failure during this cleanup is thrown together with the original exception as a
			// nested module exception.
			ThrowNestedModuleException(innerException, nestedException);
		}
		catch
		{
			// A thrown object that is not an Exception is reported with a null nested exception.
			ThrowNestedModuleException(innerException, null);
		}
	}

	#endregion
	#endregion
}
