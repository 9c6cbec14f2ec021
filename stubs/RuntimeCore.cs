// Stand-in for the C library, std::string, std::vector and shared_ptr code that the library's
// configuration, device list and playback paths run through (MSVC x86 layouts).
using System;
using System.Runtime.InteropServices;
using clientsdk.media;
using std;

internal static unsafe partial class Module1
{
    [DllImport("libc", EntryPoint = "memmove")]
    private static extern void* libc_memmove(void* destination, void* source, UIntPtr count);

    [DllImport("libc", EntryPoint = "strrchr")]
    private static extern sbyte* libc_strrchr(sbyte* text, int character);

    internal static void* memmove(void* destination, void* source, uint count)
    {
        return libc_memmove(destination, source, new UIntPtr(count));
    }

    internal static sbyte* strrchr(sbyte* text, int character)
    {
        return libc_strrchr(text, character);
    }

    /// <summary>
    /// std::_Xlength_error: a size past what a container can hold.
    /// </summary>
    internal static void ThrowLengthError()
    {
        throw new OverflowException("string or vector too long");
    }

    /// <summary>
    /// Frees storage from AllocateOrNull: blocks of 4096 bytes or more went through
    /// AllocateAligned, which keeps the block it really took just below the pointer it returned.
    /// </summary>
    internal static void DeallocateBytes(void* storage, uint bytes)
    {
        if (storage != null)
        {
            FreeBlock(bytes >= 4096 ? (void*)*(int*)((byte*)storage - 4) : storage);
        }
    }

    /// <summary>
    /// std::string::assign(chars, count): up to 15 characters stay inline, more go to a heap
    /// buffer whose pointer is at offset 0; the size is at 16 and the capacity at 20.
    /// </summary>
    internal static StdString* AssignStringChars(StdString* str, sbyte* chars, uint count)
    {
        if (count > 0x7FFFFFFEu)
        {
            ThrowLengthError();
        }
        uint capacity = *(uint*)((byte*)str + 20);
        if (count > 15 && count > capacity)
        {
            uint newCapacity = Math.Max(count | 15, capacity + capacity / 2);
            sbyte* buffer = (sbyte*)AllocateOrNull(newCapacity + 1);
            memmove(buffer, chars, count);
            if (capacity >= 16)
            {
                DeallocateBytes((void*)*(int*)str, capacity + 1);
            }
            *(int*)str = (int)buffer;
            *(uint*)((byte*)str + 20) = newCapacity;
        }
        else if (capacity < 15)
        {
            *(uint*)((byte*)str + 20) = capacity = 15;
        }
        sbyte* data = GetStringChars(str);
        memmove(data, chars, count);
        data[count] = 0;
        *(uint*)((byte*)str + 16) = count;
        return str;
    }

    internal static bool StringEquals(StdString* left, StdString* right)
    {
        uint length = GetStringLength(left);
        if (length != GetStringLength(right))
        {
            return false;
        }
        sbyte* leftChars = GetStringChars(left);
        sbyte* rightChars = GetStringChars(right);
        for (uint i = 0; i < length; i++)
        {
            if (leftChars[i] != rightChars[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// std::string destructor: frees a heap buffer and leaves the string empty.
    /// </summary>
    internal static void ReleaseString(StdString* str)
    {
        uint capacity = *(uint*)((byte*)str + 20);
        if (capacity >= 16)
        {
            DeallocateBytes((void*)*(int*)str, capacity + 1);
        }
        InitSmallString(str);
    }

    internal static int* AllocateInts(IntAllocator* allocator, uint count)
    {
        if (count > 0x3FFFFFFFu)
        {
            ThrowLengthError();
        }
        return (int*)AllocateOrNull(count * 4);
    }

    /// <summary>
    /// std::vector&lt;int&gt;::push_back; the storage grows by half its capacity.
    /// </summary>
    internal static void PushBackInt(IntVector* vector, int* value)
    {
        int* first = (int*)*(int*)vector;
        int* last = (int*)*(int*)((byte*)vector + 4);
        int* end = (int*)*(int*)((byte*)vector + 8);
        if (last == end)
        {
            uint size = (uint)(last - first);
            uint capacity = Math.Max(size + 1, size + size / 2);
            int* storage = AllocateInts((IntAllocator*)vector, capacity);
            memmove(storage, first, size * 4);
            DeallocateBytes(first, size * 4);
            *(int*)vector = (int)storage;
            *(int*)((byte*)vector + 8) = (int)(storage + capacity);
            last = storage + size;
        }
        *last = *value;
        *(int*)((byte*)vector + 4) = (int)(last + 1);
    }

    /// <summary>
    /// Frees a vector's storage (first at 0, end of storage at 8); it ends empty, with no storage.
    /// </summary>
    private static void FreeVector(void* vector)
    {
        int* words = (int*)vector;
        DeallocateBytes((void*)words[0], (uint)(words[2] - words[0]));
        words[0] = words[1] = words[2] = 0;
    }

    internal static void TidyIntVector(IntVector* vector)
    {
        FreeVector(vector);
    }

    internal static CPayloadTypeCodecPair* AllocatePayloadPairs(PayloadPairAllocator* allocator, uint count)
    {
        if (count > 0x7FFFFFFu)
        {
            ThrowLengthError();
        }
        return (CPayloadTypeCodecPair*)AllocateOrNull(count * 32);
    }

    /// <summary>
    /// A payload type and codec pair is plain data, copied whole.
    /// </summary>
    internal static void ConstructPayloadPair(CPayloadTypeCodecPair* left, CPayloadTypeCodecPair* right)
    {
        *left = *right;
    }

    /// <summary>
    /// std::vector of 32-byte pairs: assign(first, last).
    /// </summary>
    internal static void AssignPayloadPairRange(CodecMappingList* vector, int first, int last, forward_iterator_tag tag)
    {
        uint count = (uint)(last - first) / 32;
        uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector) / 32;
        if (count > capacity)
        {
            TidyCodecMappingList(vector);
            ReserveVector(vector, count);
        }
        CPayloadTypeCodecPair* target = (CPayloadTypeCodecPair*)*(int*)vector;
        for (uint i = 0; i < count; i++)
        {
            CopyPayloadPair((PayloadPairAllocator*)vector, target + i, (CPayloadTypeCodecPair*)first + i);
        }
        *(int*)((byte*)vector + 4) = (int)(target + count);
    }

    /// <summary>
    /// std::vector of pairs: clear(); the storage stays.
    /// </summary>
    internal static void ClearCodecMappingList(CodecMappingList* vector)
    {
        *(int*)((byte*)vector + 4) = *(int*)vector;
    }

    internal static void TidyCodecMappingList(CodecMappingList* vector)
    {
        FreeVector(vector);
    }

    /// <summary>
    /// shared_ptr control block release. The stand-in's control blocks are native objects whose
    /// state destroys the shared object; the use count is at offset 4.
    /// </summary>
    internal static void ReleaseControlBlock(uint controlBlock)
    {
        if (System.Threading.Interlocked.Decrement(ref *(int*)((byte*)controlBlock + 4)) == 0)
        {
            Action destroy = NativeObject.Get<Action>((void*)controlBlock);
            NativeObject.Delete((void*)controlBlock);
            destroy();
        }
    }

    /// <summary>
    /// Makes a shared_ptr control block with one use; the last release runs destroy.
    /// </summary>
    internal static uint NewControlBlock(Action destroy)
    {
        int* block = NativeObject.New<int>(destroy, 8);
        block[1] = 1;
        return (uint)block;
    }

    /// <summary>
    /// std::vector of shared_ptr&lt;CSpeakerDevice&gt; destructor.
    /// </summary>
    internal static void DestroySpeakerList(PlaybackDeviceList* list)
    {
        ReleaseSpeakerEntryRange(list, (SpeakerEntry*)*(int*)list, (SpeakerEntry*)*(int*)((byte*)list + 4));
        FreeVector(list);
    }

    /// <summary>
    /// std::vector of shared_ptr&lt;CMicrophoneDevice&gt; destructor.
    /// </summary>
    internal static void DestroyMicrophoneList(MicrophoneDeviceList* list)
    {
        ReleaseMicrophoneEntryRange(list, (MicrophoneEntry*)*(int*)list, (MicrophoneEntry*)*(int*)((byte*)list + 4));
        FreeVector(list);
    }

    internal static int RefCountIncrement(galdevia.CRefCount* refCount)
    {
        return System.Threading.Interlocked.Increment(ref *(int*)refCount);
    }

    internal static int RefCountDecrement(galdevia.CRefCount* refCount)
    {
        return System.Threading.Interlocked.Decrement(ref *(int*)refCount);
    }

    /// <summary>
    /// CMediaCapabilities assignment: the codec id list at offset 4, the plain fields up to 48 and
    /// the payload mapping list at 48.
    /// </summary>
    internal static void MediaCapabilitiesIntersect(CMediaCapabilities* self, CMediaCapabilities* source)
    {
        IntVector* codecs = (IntVector*)((byte*)self + 4);
        TidyIntVector(codecs);
        for (int* codec = (int*)*(int*)((byte*)source + 4); codec != (int*)*(int*)((byte*)source + 8); codec++)
        {
            PushBackInt(codecs, codec);
        }
        memmove((byte*)self + 16, (byte*)source + 16, 32);
        AssignVector((CodecMappingList*)((byte*)self + 48), (CodecMappingList*)((byte*)source + 48));
    }

    internal static void AudioConfigRelease(CAudioConfig* self)
    {
        ReleaseString((StdString*)((byte*)self + 4));
        TidyIntVector((IntVector*)((byte*)self + 104 + 4));
        TidyCodecMappingList((CodecMappingList*)((byte*)self + 104 + 48));
    }

    /// <summary>
    /// The video, DSCP, AGC and port range configurations hold plain data only.
    /// </summary>
    internal static void VideoConfigRelease(CVideoConfig* self)
    {
    }

    internal static void DscpConfigRelease(CDSCPPrecedenceConfiguration* self)
    {
    }

    internal static void AgcConfigRelease(CAutomaticGainControlConfiguration* self)
    {
    }

    internal static void PortRangeConfigRelease(CPortRangeConfig* self)
    {
    }
}
