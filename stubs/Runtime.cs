// Stand-in for the rest of the native C/C++ runtime that Module1 calls: the C++/CLI module start-up
// state, C++ exception support, COM VARIANT helpers, streams, and the less used std::vector and
// media format members (MSVC x86 layouts).
using System;
using System.Runtime.InteropServices;
using System.Threading;
using clientsdk.media;
using std;

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}

internal static unsafe partial class Module1
{
    // Module start-up state.
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static bool NativeInitialized;
    internal static bool IsInitialized;
    internal static bool ExitCallbackRegistered;
    internal static bool UnloadCallbackRegistered;
    internal static bool CexitPending;
    internal static int ExitFlag;
    internal static int PendingCount;
    internal static int ActiveModuleCount;
    internal static CrtImplementationDetails.Progress RegistrationProgress;
    internal static CrtImplementationDetails.Progress CleanupProgress;
    internal static CrtImplementationDetails.Progress InitProgress;
    internal static CrtImplementationDetails.Progress UnloadProgress;

    [ThreadStatic] private static void** t_currentException;

    /// <summary>
    /// The native runtime needs its exit cleanup once it has started, the default domain its
    /// unload cleanup while it is initialized.
    /// </summary>
    internal static bool NeedsProcessExitCleanup() => NativeInitialized;
    internal static bool NeedsDomainUnloadCleanup() => IsInitialized;
    internal static void UninitializeDefaultDomain() => IsInitialized = false;

    /// <summary>
    /// Each module that initializes the default domain counts itself in; the last one to unload
    /// (OnUnloadEvent) uninitializes it.
    /// </summary>
    internal static void InitializeDefaultAppDomain()
    {
        Interlocked.Increment(ref ActiveModuleCount);
        IsInitialized = true;
    }

    /// <summary>
    /// LanguageSupport keeps the message of the start-up step now running in a gcroot at offset 0.
    /// </summary>
    internal static void SetErrorMessage(ErrorMessageRoot* root, string message)
    {
        if (*(int*)root != 0)
        {
            GCHandle.FromIntPtr(new IntPtr(*(int*)root)).Free();
        }
        *(int*)root = (int)GCHandle.ToIntPtr(GCHandle.Alloc(message));
    }

    /// <summary>
    /// The module registers no onexit functions, so the process and appdomain exit callbacks have
    /// none to run; _cexit ends the native runtime.
    /// </summary>
    internal static void _exit_callback() { }
    internal static void _app_exit_callback() { }
    internal static void _cexit() => NativeInitialized = false;

    internal static void terminate() => Environment.FailFast("std::terminate: unhandled native C++ exception");
    internal static void _invoke_watson(ushort* expression, ushort* function, ushort* file, uint line, uint reserved) => Environment.FailFast("invalid parameter passed to a C runtime function");
    internal static void _invalid_parameter_noinfo_noreturn() => _invoke_watson(null, null, null, 0, 0);

    /// <summary>
    /// The calling thread's current native exception record and its context: one pointer slot each.
    /// </summary>
    internal static void* __current_exception() => t_currentException != null ? t_currentException : t_currentException = (void**)AllocateNew(16);
    internal static void* __current_exception_context() => (void**)__current_exception() + 1;

    /// <summary>
    /// A stand-in exception_ptr holds a GCHandle of its exception in its first word, or 0 when empty.
    /// </summary>
    internal static void __ExceptionPtrDestroy(exception_ptr* pointer)
    {
        if (*(int*)pointer != 0)
        {
            GCHandle.FromIntPtr(new IntPtr(*(int*)pointer)).Free();
            *(int*)pointer = 0;
        }
    }

    /// <summary>
    /// Assignment: left takes a handle of its own to right's exception, then lets its old one go.
    /// </summary>
    internal static void __ExceptionPtrCopy(exception_ptr* left, exception_ptr* right)
    {
        int copy = *(int*)right == 0 ? 0 : (int)GCHandle.ToIntPtr(GCHandle.Alloc(GCHandle.FromIntPtr(new IntPtr(*(int*)right)).Target));
        __ExceptionPtrDestroy(left);
        *(int*)left = copy;
    }

    /// <summary>
    /// Destroys count elements of size bytes each, the last first.
    /// </summary>
    internal static void __ehvec_dtor(void* ptr, uint size, uint count, delegate*<void*, void> destructor)
    {
        while (count-- > 0)
        {
            destructor((byte*)ptr + count * size);
        }
    }

    // Heap.
    internal static void ThrowVectorTooLong() => ThrowLengthError();

    internal static BufferHandle24* AllocateBuffer24Array(BufferHandle24Allocator* allocator, uint count)
    {
        if (count > uint.MaxValue / 24)
        {
            ThrowLengthError();
        }
        return (BufferHandle24*)AllocateOrNull(count * 24);
    }

    // C library and COM: a VARIANT is 16 bytes, its type at 0 and its value from 8.
    internal static void VariantInit(tagVARIANT* variant) => *(ushort*)variant = 0;

    /// <summary>
    /// Copies plain values and references. The stand-in keeps no BSTRs or COM objects, so a string,
    /// interface or array value fails with DISP_E_BADVARTYPE.
    /// </summary>
    internal static int VariantCopy(tagVARIANT* destination, tagVARIANT* source)
    {
        ushort type = *(ushort*)source;
        if ((type & 0x4000) == 0 && (type == 8 || type == 9 || type == 13 || (type & 0x2000) != 0))
        {
            return unchecked((int)0x80020008);
        }
        *destination = *source;
        return 0;
    }

    internal static void _com_issue_error(int hr) => throw new COMException("COM error 0x" + hr.ToString("X8"), hr);

    // Streams. A stand-in output stream's first word is the heap std::string it writes into.
    internal static ostream* InsertCharsToStream(ostream* stream, sbyte* chars, uint count)
    {
        StdString* text = (StdString*)*(int*)stream;
        if (text == null)
        {
            *(int*)stream = (int)(text = (StdString*)AllocateNew(24));
            InitSmallString(text);
        }
        uint length = GetStringLength(text);
        sbyte* joined = (sbyte*)AllocateOrNull(length + count);
        memmove(joined, GetStringChars(text), length);
        memmove(joined + length, chars, count);
        AssignStringChars(text, joined, length + count);
        DeallocateBytes(joined, length + count);
        return stream;
    }

    /// <summary>
    /// The stream's buffer destructor empties its string; the stream's own one then frees it.
    /// </summary>
    internal static void DestroyStreamStringBuffer(ListenerRegistry* stream)
    {
        if (*(int*)stream != 0)
        {
            ReleaseString((StdString*)*(int*)stream);
        }
    }

    internal static void StreamDestroy(ListenerBase* stream)
    {
        FreeBlock((void*)*(int*)stream);
        *(int*)stream = 0;
    }

    // A stream buffer's get area, as MSVC lays it out: first at 4, next at 20, count left at 36.
    internal static sbyte* BufferCursor(StreamBuffer* buffer) => (sbyte*)*(int*)((byte*)buffer + 20);
    internal static sbyte* BufferLast(StreamBuffer* buffer) => (sbyte*)*(int*)((byte*)buffer + 4);

    internal static void BufferResize(StreamBuffer* buffer, int count)
    {
        *(int*)((byte*)buffer + 20) += count;
        *(int*)((byte*)buffer + 36) -= count;
    }

    /// <summary>
    /// A container's value starts empty: its head pointer is null.
    /// </summary>
    internal static void InitRoleTree(RoleTree* pair) => *(int*)pair = 0;

    // std::vector.
    /// <summary>
    /// std::vector of std::string destructor.
    /// </summary>
    internal static void TidyStringVector(StringVector* vector)
    {
        for (StdString* str = (StdString*)*(int*)vector; str != (StdString*)*(int*)((byte*)vector + 4); str++)
        {
            ReleaseString(str);
        }
        FreeVector(vector);
    }

    /// <summary>
    /// std::vector of CKeyInfo (plain data) destructor.
    /// </summary>
    internal static void TidyKeyBuffer(KeyBuffer* vector) => FreeVector(vector);

    /// <summary>
    /// std::vector of CKeyInfo assignment; the storage is replaced only when it is too small.
    /// </summary>
    internal static void AssignKeyBuffer(KeyBuffer* left, KeyBuffer* right)
    {
        if (left == right)
        {
            return;
        }
        CKeyInfo* source = (CKeyInfo*)*(int*)right;
        int count = (int)((CKeyInfo*)*(int*)((byte*)right + 4) - source);
        if (count > (CKeyInfo*)*(int*)((byte*)left + 8) - (CKeyInfo*)*(int*)left)
        {
            TidyKeyBuffer(left);
            *(int*)left = (int)AllocateOrNull((uint)(count * sizeof(CKeyInfo)));
            *(int*)((byte*)left + 8) = (int)((CKeyInfo*)*(int*)left + count);
        }
        CKeyInfo* target = (CKeyInfo*)*(int*)left;
        for (int i = 0; i < count; i++)
        {
            CopyKeyInfo((KeyInfoAllocator*)left, target + i, source + i);
        }
        *(int*)((byte*)left + 4) = (int)(target + count);
    }

    /// <summary>
    /// Moves plain 16-byte sections into new storage; returns the end of the moved range.
    /// </summary>
    internal static EqSection* MoveEqSections(EqSection* first, EqSection* last, EqSection* destination, EqSectionAllocator* allocator)
    {
        memmove(destination, first, (uint)((byte*)last - (byte*)first));
        return destination + (last - first);
    }

    /// <summary>
    /// std::vector&lt;char&gt; storage release, with the pointer slots Module1's ByteVector members read at 0, 4 and 8.
    /// </summary>
    internal static void TidyVector(ByteVector* vector)
    {
        DeallocateBytes(*(sbyte**)vector, VectorCapacityBytes(vector));
        InitVector(vector);
    }

    internal static sbyte* ValueConstructBytes(sbyte* destination, uint count, ByteAllocator* allocator)
    {
        for (uint i = 0; i < count; i++)
        {
            destination[i] = 0;
        }
        return destination + count;
    }

    internal static void ReplaceVectorStorage(ByteVector* vector, sbyte* newVector, uint newSize, uint newCapacity)
    {
        TidyVector(vector);
        *(sbyte**)vector = newVector;
        *(sbyte**)((byte*)vector + 4) = newVector + newSize;
        *(sbyte**)((byte*)vector + 8) = newVector + newCapacity;
    }

    // Media objects. A media format owns one std::string, at offset 8 (CopyMediaFormat assigns
    // it); its payload type is the int at 4.
    internal static void VideoFormatRelease(CVideoFormat* self) => ReleaseString((StdString*)((byte*)self + 8));
    internal static void FecFormatRelease(CFECFormat* self) => ReleaseString((StdString*)((byte*)self + 8));
    internal static void RtxFormatRelease(CRTXFormat* self) => ReleaseString((StdString*)((byte*)self + 8));
    internal static void FecFormatSetPayload(CFECFormat* self, etPayloadCode code) => *(int*)((byte*)self + 4) = (int)code;
    internal static void RtxFormatSetPayload(CRTXFormat* self, etPayloadCode code) => *(int*)((byte*)self + 4) = (int)code;

    // Key infos, operation points and address groups are plain data, copied whole.
    internal static void KeyInfoAssign(CKeyInfo* self, CKeyInfo* source) => *self = *source;
    internal static void OperationPointAssign(COperationPointDescriptor* self, COperationPointDescriptor* source) => *self = *source;
    internal static void MediaAddressGroupAssign(CMediaAddressGroup* self, CMediaAddressGroup* source) => *self = *source;
}
