// Stand-in for the native C/C++ runtime and STL code that Module1 calls: operator new/delete over
// the low native heap, std::string, std::vector and shared_ptr helpers, COM VARIANT helpers and the
// module start-up state of the C++/CLI runtime.
using System;
using System.Runtime.InteropServices;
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
    internal static int FirstCount;
    internal static int SecondCount;
    internal static int ActiveModuleCount;
    internal static CrtImplementationDetails.Progress FirstProgress;
    internal static CrtImplementationDetails.Progress SecondProgress;
    internal static CrtImplementationDetails.Progress ThirdProgress;
    internal static CrtImplementationDetails.Progress FourthProgress;

    internal static bool NeedsProcessExitCleanup() { throw new NotImplementedException(); }
    internal static bool NeedsDomainUnloadCleanup() { throw new NotImplementedException(); }
    internal static void UninitializeDefaultDomain() { throw new NotImplementedException(); }
    internal static void InitializeDefaultAppDomain() { throw new NotImplementedException(); }
    internal static void SetErrorMessage(ErrorMessageRoot* root, string message) { throw new NotImplementedException(); }
    internal static void _exit_callback() { throw new NotImplementedException(); }
    internal static void _cexit() { throw new NotImplementedException(); }
    internal static void _app_exit_callback() { throw new NotImplementedException(); }
    internal static void terminate() { throw new NotImplementedException(); }
    internal static void* __current_exception() { throw new NotImplementedException(); }
    internal static void* __current_exception_context() { throw new NotImplementedException(); }
    internal static void _invoke_watson(ushort* expression, ushort* function, ushort* file, uint line, uint reserved) { throw new NotImplementedException(); }
    internal static void _invalid_parameter_noinfo_noreturn() { throw new NotImplementedException(); }
    internal static void __ExceptionPtrDestroy(exception_ptr* pointer) { throw new NotImplementedException(); }
    internal static void __ExceptionPtrCopy(exception_ptr* left, exception_ptr* right) { throw new NotImplementedException(); }
    internal static void __ehvec_dtor(void* ptr, uint size, uint count, delegate*<void*, void> destructor) { throw new NotImplementedException(); }

    // Heap.
    internal static void ThrowVectorTooLong() { throw new NotImplementedException(); }
    internal static BufferHandle24* AllocateBuffer24Array(YyAllocator* allocator, uint count) { throw new NotImplementedException(); }

    // C library and COM.
    internal static void VariantInit(tagVARIANT* variant) { throw new NotImplementedException(); }
    internal static int VariantCopy(tagVARIANT* destination, tagVARIANT* source) { throw new NotImplementedException(); }
    internal static void _com_issue_error(int hr) { throw new NotImplementedException(); }

    // std::string and streams.
    internal static ie* cdj(ie* stream, sbyte* chars, uint count) { throw new NotImplementedException(); }
    internal static sbyte* BufferCursor(iq* buffer) { throw new NotImplementedException(); }
    internal static sbyte* BufferLast(iq* buffer) { throw new NotImplementedException(); }
    internal static void BufferResize(iq* buffer, int count) { throw new NotImplementedException(); }
    internal static void cwq(ListenerRegistry* registry) { throw new NotImplementedException(); }
    internal static void StreamDestroy(ListenerBase* stream) { throw new NotImplementedException(); }
    internal static void ean(iz* pair) { throw new NotImplementedException(); }

    // std::vector.
    internal static void cgs(nt* vector) { throw new NotImplementedException(); }
    internal static void cgw(KeyBuffer* vector) { throw new NotImplementedException(); }
    internal static void cfs(KeyBuffer* left, KeyBuffer* right) { throw new NotImplementedException(); }
    internal static EqSection* czc(EqSection* first, EqSection* last, EqSection* destination, rk* allocator) { throw new NotImplementedException(); }
    internal static void TidyVector(ByteVector* vector) { throw new NotImplementedException(); }
    internal static sbyte* ValueConstructBytes(sbyte* destination, uint count, ByteAllocator* allocator) { throw new NotImplementedException(); }
    internal static void ReplaceVectorStorage(ByteVector* vector, sbyte* newVector, uint newSize, uint newCapacity) { throw new NotImplementedException(); }

    // Media object members.
    internal static void VideoFormatRelease(CVideoFormat* self) { throw new NotImplementedException(); }
    internal static void FecFormatRelease(CFECFormat* self) { throw new NotImplementedException(); }
    internal static void RtxFormatRelease(CRTXFormat* self) { throw new NotImplementedException(); }
    internal static void FecFormatSetPayload(CFECFormat* self, etPayloadCode code) { throw new NotImplementedException(); }
    internal static void RtxFormatSetPayload(CRTXFormat* self, etPayloadCode code) { throw new NotImplementedException(); }
    internal static void KeyInfoAssign(CKeyInfo* self, CKeyInfo* source) { throw new NotImplementedException(); }
    internal static void OperationPointAssign(COperationPointDescriptor* self, COperationPointDescriptor* source) { throw new NotImplementedException(); }
    internal static void MediaAddressGroupAssign(CMediaAddressGroup* self, CMediaAddressGroup* source) { throw new NotImplementedException(); }
}
