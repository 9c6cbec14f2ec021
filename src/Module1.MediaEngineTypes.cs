/*
 * Reads and writes native media-engine structures through raw pointers at fixed byte offsets. A
 * port range is a pair of ushorts, low at offset 0 and high at offset 2, kept inside 1024..65535
 * apart from a zeroed 0..0 pair. The format and configuration copy routines copy field by field
 * and skip each structure's first four bytes. The derived formats first run CopyMediaFormat and
 * then copy their own ints from offset 44. Each delete routine calls a release helper and frees a
 * fixed number of bytes only when bit 0 of flags is set. The channel and media-state helpers read
 * and write int and byte fields in place.
 */
using System;
using ac;
using clientsdk.media;
using std;

partial class Module1
{
    /// <summary>
    /// Copies one payload/codec pair through ConstructPayloadPair. The allocator is not used.
    /// </summary>
    internal static unsafe void CopyPayloadPair(PayloadPairAllocator* allocator, CPayloadTypeCodecPair* _Ptr, CPayloadTypeCodecPair* value)
    {
        ConstructPayloadPair(_Ptr, value);
    }

    /// <summary>
    /// Returns its argument unchanged, so the caller gets back the same address it passed in.
    /// </summary>
    internal static unsafe int* AsIntPointer(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The allocator is not used. The int is copied by value.
    /// </summary>
    internal static unsafe void AssignInt(IntAllocator* allocator, int* _Ptr, int* value)
    {
        *_Ptr = *value;
    }

    internal static unsafe CCryptoInfo* AsCryptoInfoPointer(CCryptoInfo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Forwards to AssignCryptoInfo, which copies the four leading ints and the key buffer.
    /// </summary>
    internal static unsafe void CopyCryptoInfo(CryptoInfoAllocator* allocator, CCryptoInfo* _Ptr, CCryptoInfo* value)
    {
        AssignCryptoInfo(_Ptr, value);
    }

    internal static unsafe CKeyInfo* AsKeyInfoPointer(CKeyInfo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Hands the whole copy to KeyInfoAssign; the allocator argument is ignored.
    /// </summary>
    internal static unsafe void CopyKeyInfo(KeyInfoAllocator* allocator, CKeyInfo* _Ptr, CKeyInfo* value)
    {
        KeyInfoAssign(_Ptr, value);
    }

    /// <summary>
    /// Treats the slot that _Where points to as an int and adds _Off times 32, the element stride.
    /// For example, _Off = 3 adds 96 and a negative _Off moves it backward. The multiply is
    /// unchecked, so it wraps instead of throwing.
    /// </summary>
    internal static unsafe void AdvancePayloadPair(CPayloadTypeCodecPair** _Where, int _Off)
    {
        *(int*)_Where += unchecked(_Off * 32);
    }

    /// <summary>
    /// Only reinterprets the pointer type; the address itself is not adjusted.
    /// </summary>
    internal static unsafe void* PayloadPairToVoid(CPayloadTypeCodecPair* _It)
    {
        return (void*)_It;
    }

    internal static unsafe void* CryptoInfoToVoid(CCryptoInfo* _It)
    {
        return (void*)_It;
    }

    internal static unsafe void* KeyInfoToVoid(CKeyInfo* _It)
    {
        return (void*)_It;
    }

    /// <summary>
    /// Returns _Where unchanged and ignores size and placement, so no memory is allocated here; the
    /// caller builds the object in storage it already has.
    /// </summary>
    internal static unsafe void* PlacementNew(uint size, void* _Where, __clr_placement_new_t placement)
    {
        return _Where;
    }

    /// <summary>
    /// Does nothing, so placement storage is never freed through this overload.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, __clr_placement_new_t placement)
    {
    }

    /// <summary>
    /// Both halves are written as short: 1024 to the low half and -1 to the high half, which reads
    /// back as 65535 through the ushort accessors. A fresh range therefore spans 1024..65535, and
    /// IsFullPortRange returns true for it.
    /// </summary>
    internal static unsafe CPortRange* InitPortRange(CPortRange* self)
    {
        *(short*)self = 1024;
        *(short*)((nint)self + 2) = -1;
        return self;
    }

    internal static unsafe CPortRange* SetPortRange(CPortRange* self, ushort nLow, ushort nHigh)
    {
        // Stores nothing directly; ClampPortRange applies the 1024 floor, the 0..0 special case
        // and the ordering of the two bounds.
        ClampPortRange(self, nLow, nHigh);
        return self;
    }

    /// <summary>
    /// Copies both halves raw with no clamping, unlike CopyPortRange. An out-of-range or reversed
    /// source is therefore kept exactly as it is.
    /// </summary>
    internal static unsafe CPortRange* AssignPortRange(CPortRange* self, CPortRange* @in)
    {
        if (self != @in)
        {
            *(ushort*)((nint)self + 2) = *(ushort*)((nint)@in + 2);
            *(ushort*)self = *(ushort*)@in;
        }
        return self;
    }

    internal static unsafe CPortRange* CopyPortRange(CPortRange* self, CPortRange* @in)
    {
        if (self != @in)
        {
            // Re-runs the source values through ClampPortRange. A 0..0 source stays 0..0, and a
            // reversed or sub-1024 source comes out normalized.
            ClampPortRange(self, *(ushort*)@in, *(ushort*)((nint)@in + 2));
        }
        return self;
    }

    internal static unsafe bool PortRangeEquals(CPortRange* self, CPortRange* @in)
    {
        // Non-short-circuit &; the result is true only when both the low and the high halves
        // match.
        return *(ushort*)self == ((ushort*)@in)[0] & *(ushort*)((nint)self + 2) == ((ushort*)@in)[1];
    }

    internal static unsafe bool PortRangeNotEquals(CPortRange* self, CPortRange* @in)
    {
        // Exact negation of PortRangeEquals: true when either half differs.
        return *(ushort*)self != ((ushort*)@in)[0] | *(ushort*)((nint)self + 2) != ((ushort*)@in)[1];
    }

    internal static unsafe CPortRange* IncrementPortRange(CPortRange* self)
    {
        // The low bound goes up by one. The unchecked cast wraps 65535 to 0, so low 65535 / high
        // 65535 becomes 0..65535.
        ushort newLow = unchecked((ushort)(*(ushort*)self + 1U));
        *(ushort*)self = newLow;
        ushort high = *(ushort*)((nint)self + 2);
        // Keeps low <= high after the increment. For example, 100..100 gives a new low of 101,
        // which is above 100, so the halves swap and the range becomes 100..101.
        if (newLow > high)
        {
            ushort swapped = newLow;
            *(ushort*)self = high;
            *(ushort*)((nint)self + 2) = swapped;
        }
        return self;
    }

    internal static unsafe void ClampPortRange(CPortRange* self, ushort nLow, ushort nHigh)
    {
        // Only the exact pair 0,0 bypasses clamping and is stored as 0..0. A pair such as 0,3000
        // still clamps, to 1024..3000.
        if (nLow == 0 && nHigh == 0)
        {
            *(short*)self = 0;
            *(short*)((nint)self + 2) = 0;
            return;
        }
        // Any bound under 1024 is raised to 1024. For example, 80,500 becomes 1024..1024. No upper
        // clamp is needed because a ushort can't exceed 65535.
        if (nLow < 1024)
        {
            nLow = 1024;
        }
        ushort clampedHigh = ((nHigh >= 1024) ? nHigh : (ushort)1024);
        nHigh = clampedHigh;
        // Reversed input is stored swapped. For example, 5000,2000 is stored as low 2000 and high
        // 5000.
        if (nLow > nHigh)
        {
            *(ushort*)((nint)self + 2) = nLow;
            *(ushort*)self = nHigh;
        }
        else
        {
            *(ushort*)((nint)self + 2) = nHigh;
            *(ushort*)self = nLow;
        }
    }

    /// <summary>
    /// Applies only the lower floor, raising 80 to 1024 and leaving 2000 alone. self is not read.
    /// </summary>
    internal static unsafe void ClampPortFloor(CPortRange* self, ushort* nPort)
    {
        if (*nPort < 1024)
        {
            *nPort = 1024;
        }
    }

    /// <summary>
    /// These constant bounds match the floor in ClampPortRange and the values that InitPortRange
    /// writes; self is not read.
    /// </summary>
    internal static unsafe ushort GetMinPort(CPortRange* self)
    {
        return 1024;
    }

    internal static unsafe ushort GetMaxPort(CPortRange* self)
    {
        return ushort.MaxValue;
    }

    /// <summary>
    /// Difference between the bounds, not an inclusive count. 1024..65535 gives 64511, 2000..2000
    /// gives 0, and a reversed pair also yields 0 instead of wrapping.
    /// </summary>
    internal static unsafe ushort GetPortRangeSpan(CPortRange* self)
    {
        ushort high = *(ushort*)((nint)self + 2);
        ushort low = *(ushort*)self;
        return (ushort)((high <= low) ? 0 : (high - low));
    }

    /// <summary>
    /// True only for 1024..65535, the range that InitPortRange sets up.
    /// </summary>
    internal static unsafe bool IsFullPortRange(CPortRange* self)
    {
        return *(ushort*)self == 1024 & *(ushort*)((nint)self + 2) == ushort.MaxValue;
    }

    /// <summary>
    /// Both ends are inclusive. For 2000..3000, both 2000 and 3000 are contained. For 0..0, only
    /// port 0 is contained.
    /// </summary>
    internal static unsafe bool ContainsPort(CPortRange* self, ushort nPort)
    {
        return *(ushort*)self <= nPort & *(ushort*)((nint)self + 2) >= nPort;
    }

    /// <summary>
    /// Bytes 0-3 are not copied, so the destination keeps its own value there. The string at offset
    /// 8 is assigned through AssignString, and the three ints at 32, 36 and 40 are copied raw. The
    /// derived format copies call this first and then copy their own fields from offset 44.
    /// </summary>
    internal static unsafe CMediaFormat* CopyMediaFormat(CMediaFormat* self, CMediaFormat* source)
    {
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        AssignString((StdString*)((nint)self + 8), (StdString*)((nint)source + 8));
        *(int*)((nint)self + 32) = *(int*)((nint)source + 32);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        return self;
    }

    internal static unsafe CAudioFormat* CopyAudioFormat(CAudioFormat* self, CAudioFormat* source)
    {
        // Base fields first, then the four audio ints at offsets 44 through 56.
        CopyMediaFormat((CMediaFormat*)self, (CMediaFormat*)source);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)self + 56) = *(int*)((nint)source + 56);
        return self;
    }

    /// <summary>
    /// The four leading ints are copied directly. The key buffer at offset 16 goes through AssignKeyBuffer, not
    /// a raw copy.
    /// </summary>
    internal static unsafe CCryptoInfo* AssignCryptoInfo(CCryptoInfo* self, CCryptoInfo* source)
    {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        AssignKeyBuffer((KeyBuffer*)((nint)self + 16), (KeyBuffer*)((nint)source + 16));
        return self;
    }

    internal static unsafe CVideoFormat* CopyVideoFormat(CVideoFormat* self, CVideoFormat* source)
    {
        // Base fields plus one extra int at offset 44.
        CopyMediaFormat((CMediaFormat*)self, (CMediaFormat*)source);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        return self;
    }

    /// <summary>
    /// Calls VideoFormatRelease first in every case. Only when bit 0 of flags is set are the 48
    /// bytes freed. The pointer is returned either way, and after a freeing call it must not be
    /// dereferenced.
    /// </summary>
    internal static unsafe void* DeleteVideoFormat(CVideoFormat* self, uint flags)
    {
        VideoFormatRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 48u);
        }
        return self;
    }

    internal static unsafe CFECFormat* CopyFecFormat(CFECFormat* self, CFECFormat* source)
    {
        // Base fields plus five ints at offsets 44 through 60.
        CopyMediaFormat((CMediaFormat*)self, (CMediaFormat*)source);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)self + 56) = *(int*)((nint)source + 56);
        *(int*)((nint)self + 60) = *(int*)((nint)source + 60);
        return self;
    }

    internal static unsafe void SetDefaultFecFormat(CFECFormat* self)
    {
        // Only sets the payload code through FecFormatSetPayload; no other field is written here.
        FecFormatSetPayload(self, etPayloadCode.PAYLOAD_CODE_VIDEO_ULP_FEC_UBER);
    }

    /// <summary>
    /// Same release-then-optionally-free order as DeleteVideoFormat, here with 64 bytes.
    /// </summary>
    internal static unsafe void* DeleteFecFormat(CFECFormat* self, uint flags)
    {
        FecFormatRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 64u);
        }
        return self;
    }

    internal static unsafe CRTXFormat* CopyRtxFormat(CRTXFormat* self, CRTXFormat* source)
    {
        // Base fields plus three ints at offsets 44 through 52.
        CopyMediaFormat((CMediaFormat*)self, (CMediaFormat*)source);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        return self;
    }

    internal static unsafe void SetDefaultRtxFormat(CRTXFormat* self)
    {
        // Sets only the payload code, through RtxFormatSetPayload.
        RtxFormatSetPayload(self, etPayloadCode.PAYLOAD_CODE_VIDEO_RTX);
    }

    /// <summary>
    /// Same pattern as the other delete routines, freeing 56 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteRtxFormat(CRTXFormat* self, uint flags)
    {
        RtxFormatRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 56u);
        }
        return self;
    }

    /// <summary>
    /// Zeroes the three int-sized words that the CodecMappingList helpers read through the same
    /// address.
    /// </summary>
    internal static unsafe CPayloadTypeCodecMapping* InitCodecMapping(CPayloadTypeCodecMapping* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe void ClearCodecMapping(CPayloadTypeCodecMapping* self)
    {
        // The mapping's storage is handed to TidyCodecMappingList as a list; nothing else is
        // touched.
        TidyCodecMappingList((CodecMappingList*)self);
    }

    internal static unsafe CPayloadTypeCodecMapping* AssignCodecMapping(CPayloadTypeCodecMapping* self, CPayloadTypeCodecMapping* source)
    {
        // InitVector runs on self before AssignVector, so self is treated as raw storage. Calling
        // this on a mapping that already holds entries reinitializes it before the assignment.
        AssignVector(InitVector((CodecMappingList*)self), (CodecMappingList*)source);
        return self;
    }

    /// <summary>
    /// This routine and AssignCodecMappingEntries go through the move helpers (MoveConstructVector
    /// and MoveAssignVector). CopyCodecMappingList instead uses AssignVector on a self that is
    /// already initialized.
    /// </summary>
    internal static unsafe CPayloadTypeCodecMapping* AssignCodecMappingList(CPayloadTypeCodecMapping* self, CPayloadTypeCodecMapping* source)
    {
        MoveConstructVector((CodecMappingList*)self, (CodecMappingList*)source);
        return self;
    }

    internal static unsafe CPayloadTypeCodecMapping* CopyCodecMappingList(CPayloadTypeCodecMapping* self, CPayloadTypeCodecMapping* source)
    {
        AssignVector((CodecMappingList*)self, (CodecMappingList*)source);
        return self;
    }

    internal static unsafe CPayloadTypeCodecMapping* AssignCodecMappingEntries(CPayloadTypeCodecMapping* self, CPayloadTypeCodecMapping* source)
    {
        MoveAssignVector((CodecMappingList*)self, (CodecMappingList*)source);
        return self;
    }

    internal static unsafe void ClearMediaCapabilities(CMediaCapabilities* self)
    {
        // The capabilities' codec mapping list lives at offset 48.
        ClearCodecMappingList((CodecMappingList*)((nint)self + 48));
    }

    internal static unsafe void AddCodecMapping(CMediaCapabilities* self, CPayloadTypeCodecMapping* newMapping)
    {
        // Passes newMapping as a whole list to AssignVector on the list at offset 48, rather than
        // inserting it as one element.
        AssignVector((CodecMappingList*)((nint)self + 48), (CodecMappingList*)newMapping);
    }

    internal static unsafe int GetCodecCount(CMediaCapabilities* self)
    {
        // Takes the int at offset 8 minus the int at offset 4, a byte difference, and shifts right
        // by 2 to count 4-byte entries. For example, 0x1000 and 0x1010 give 16 bytes, so the count
        // is 4.
        return unchecked((int)(*(int*)((nint)self + 4 + 4) - *(int*)((nint)self + 4))) >> 2;
    }

    /// <summary>
    /// Copies five ints at offsets 4 through 20 and leaves bytes 0-3 of the destination unchanged.
    /// </summary>
    internal static unsafe CDSCPPrecedenceConfiguration* CopyDscpConfiguration(CDSCPPrecedenceConfiguration* self, CDSCPPrecedenceConfiguration* source)
    {
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        return self;
    }

    /// <summary>
    /// Calls DscpConfigRelease, then frees 24 bytes only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteDscpConfiguration(CDSCPPrecedenceConfiguration* self, uint flags)
    {
        DscpConfigRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 24u);
        }
        return self;
    }

    /// <summary>
    /// Two ints at offsets 4 and 8 and one byte at 12; bytes 0-3 are not copied.
    /// </summary>
    internal static unsafe CAutomaticGainControlConfiguration* CopyAgcConfiguration(CAutomaticGainControlConfiguration* self, CAutomaticGainControlConfiguration* source)
    {
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(byte*)((nint)self + 12) = *(byte*)((nint)source + 12);
        return self;
    }

    /// <summary>
    /// Frees 16 bytes when bit 0 of flags is set, after AgcConfigRelease.
    /// </summary>
    internal static unsafe void* DeleteAgcConfiguration(CAutomaticGainControlConfiguration* self, uint flags)
    {
        AgcConfigRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 16u);
        }
        return self;
    }

    /// <summary>
    /// Copies only the two ints at offsets 4 and 8.
    /// </summary>
    internal static unsafe CPortRangeConfig* CopyPortRangeConfig(CPortRangeConfig* self, CPortRangeConfig* source)
    {
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        return self;
    }

    /// <summary>
    /// Frees 12 bytes when bit 0 of flags is set, after PortRangeConfigRelease.
    /// </summary>
    internal static unsafe void* DeletePortRangeConfig(CPortRangeConfig* self, uint flags)
    {
        PortRangeConfigRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 12u);
        }
        return self;
    }

    /// <summary>
    /// The string at offset 4 goes through AssignString and the scalars are copied raw. The groups
    /// at 28, 164, 180 and 196 copy the same relative offsets as CopyPortRangeConfig,
    /// CopyAgcConfiguration (used twice) and CopyDscpConfiguration, each skipping its own first
    /// four bytes.
    /// </summary>
    internal static unsafe CAudioConfig* CopyAudioConfig(CAudioConfig* self, CAudioConfig* source)
    {
        AssignString((StdString*)((nint)self + 4), (StdString*)((nint)source + 4));
        *(int*)((nint)self + 28 + 4) = *(int*)((nint)source + 28 + 4);
        *(int*)((nint)self + 28 + 8) = *(int*)((nint)source + 28 + 8);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)self + 56) = *(int*)((nint)source + 56);
        *(int*)((nint)self + 60) = *(int*)((nint)source + 60);
        *(int*)((nint)self + 64) = *(int*)((nint)source + 64);
        *(int*)((nint)self + 68) = *(int*)((nint)source + 68);
        *(int*)((nint)self + 72) = *(int*)((nint)source + 72);
        *(byte*)((nint)self + 76) = *(byte*)((nint)source + 76);
        *(byte*)((nint)self + 77) = *(byte*)((nint)source + 77);
        *(int*)((nint)self + 80) = *(int*)((nint)source + 80);
        *(int*)((nint)self + 84) = *(int*)((nint)source + 84);
        *(int*)((nint)self + 88) = *(int*)((nint)source + 88);
        *(int*)((nint)self + 92) = *(int*)((nint)source + 92);
        *(int*)((nint)self + 96) = *(int*)((nint)source + 96);
        *(byte*)((nint)self + 100) = *(byte*)((nint)source + 100);
        // The capabilities block at 104 is not byte-copied. It is passed to
        // MediaCapabilitiesIntersect with self's block first, so the result depends on that helper
        // and on what self already holds there.
        MediaCapabilitiesIntersect((CMediaCapabilities*)((nint)self + 104), (CMediaCapabilities*)((nint)source + 104));
        *(int*)((nint)self + 164 + 4) = *(int*)((nint)source + 164 + 4);
        *(int*)((nint)self + 164 + 8) = *(int*)((nint)source + 164 + 8);
        *(byte*)((nint)self + 164 + 12) = *(byte*)((nint)source + 164 + 12);
        *(int*)((nint)self + 180 + 4) = *(int*)((nint)source + 180 + 4);
        *(int*)((nint)self + 180 + 8) = *(int*)((nint)source + 180 + 8);
        *(byte*)((nint)self + 180 + 12) = *(byte*)((nint)source + 180 + 12);
        *(int*)((nint)self + 196 + 4) = *(int*)((nint)source + 196 + 4);
        *(int*)((nint)self + 196 + 8) = *(int*)((nint)source + 196 + 8);
        *(int*)((nint)self + 196 + 12) = *(int*)((nint)source + 196 + 12);
        *(int*)((nint)self + 196 + 16) = *(int*)((nint)source + 196 + 16);
        *(int*)((nint)self + 196 + 20) = *(int*)((nint)source + 196 + 20);
        *(byte*)((nint)self + 220) = *(byte*)((nint)source + 220);
        *(int*)((nint)self + 224) = *(int*)((nint)source + 224);
        return self;
    }

    internal static unsafe void* DeleteAudioConfig(CAudioConfig* self, uint flags)
    {
        // Calls AudioConfigRelease, then frees 228 bytes only when bit 0 of flags is set.
        AudioConfigRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 228u);
        }
        return self;
    }

    /// <summary>
    /// The group at offset 4 copies offsets 8 and 12, the same layout as CopyPortRangeConfig. The
    /// group at 64 copies 68 through 84, the same layout as CopyDscpConfiguration. Bytes 0-7 of the
    /// destination are left unchanged.
    /// </summary>
    internal static unsafe CVideoConfig* CopyVideoConfig(CVideoConfig* self, CVideoConfig* source)
    {
        *(int*)((nint)self + 4 + 4) = *(int*)((nint)source + 4 + 4);
        *(int*)((nint)self + 4 + 8) = *(int*)((nint)source + 4 + 8);
        *(byte*)((nint)self + 16) = *(byte*)((nint)source + 16);
        *(byte*)((nint)self + 17) = *(byte*)((nint)source + 17);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        *(byte*)((nint)self + 32) = *(byte*)((nint)source + 32);
        *(byte*)((nint)self + 33) = *(byte*)((nint)source + 33);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)self + 56) = *(int*)((nint)source + 56);
        *(byte*)((nint)self + 60) = *(byte*)((nint)source + 60);
        *(int*)((nint)self + 64 + 4) = *(int*)((nint)source + 64 + 4);
        *(int*)((nint)self + 64 + 8) = *(int*)((nint)source + 64 + 8);
        *(int*)((nint)self + 64 + 12) = *(int*)((nint)source + 64 + 12);
        *(int*)((nint)self + 64 + 16) = *(int*)((nint)source + 64 + 16);
        *(int*)((nint)self + 64 + 20) = *(int*)((nint)source + 64 + 20);
        *(byte*)((nint)self + 88) = *(byte*)((nint)source + 88);
        *(int*)((nint)self + 92) = *(int*)((nint)source + 92);
        *(byte*)((nint)self + 96) = *(byte*)((nint)source + 96);
        *(byte*)((nint)self + 97) = *(byte*)((nint)source + 97);
        *(int*)((nint)self + 100) = *(int*)((nint)source + 100);
        return self;
    }

    internal static unsafe void* DeleteVideoConfig(CVideoConfig* self, uint flags)
    {
        // Calls VideoConfigRelease, then frees 104 bytes only when bit 0 of flags is set.
        VideoConfigRelease(self);
        if ((flags & 1) != 0)
        {
            delete(self, 104u);
        }
        return self;
    }

    internal static unsafe void* QueryInterface(IRefCount* self, sbyte* pszInterfaceId)
    {
        return null;
    }

    internal static unsafe void AddReference(IRefCount* self)
    {
    }

    internal static unsafe IRefCount* AssignReference(IRefCount* self, IRefCount* source)
    {
        return self;
    }

    /// <summary>
    /// No release step runs before the optional free, and only 4 bytes are freed when bit 0 of
    /// flags is set.
    /// </summary>
    internal static unsafe void* DestroyRefCount(IRefCount* self, uint flags)
    {
        if ((flags & 1) != 0)
        {
            delete(self, 4u);
        }
        return self;
    }

    internal static unsafe bool TryAttachSessions(IMediaEngine* self, SessionList* sessionList)
    {
        return false;
    }

    internal static unsafe IAudioEngine* GetAudioEngine(IMediaEngine* self)
    {
        return null;
    }

    internal static unsafe IVideoEngine* GetVideoEngine(IMediaEngine* self)
    {
        return null;
    }

    internal static unsafe void SetEngineListener(IMediaEngine* self, IMediaEngineListener* pListener)
    {
    }

    internal static unsafe void ResetEngine(IMediaEngine* self)
    {
    }

    internal static unsafe void StopEngine(IMediaEngine* self)
    {
    }

    internal static unsafe IAudioEngine* CreateAudioEngine(IMediaEngine* self)
    {
        return null;
    }

    internal static unsafe IVideoEngine* CreateVideoEngine(IMediaEngine* self)
    {
        return null;
    }

    internal static unsafe IApplicationServices* GetApplicationServices(IMediaEngine* self)
    {
        return null;
    }

    internal static unsafe bool GetVersion(IMediaEngine* self, sbyte* pVersion, uint nLength)
    {
        return false;
    }

    internal static unsafe bool GetBuild(IMediaEngine* self, sbyte* pBuild, uint nLength)
    {
        return false;
    }

    internal static unsafe bool GetRevision(IMediaEngine* self, sbyte* pRevision, uint nLength)
    {
        return false;
    }

    internal static unsafe void SetTlsVersion(IMediaEngine* self, etTLS_VERSION version)
    {
    }

    internal static unsafe IMediaEngine* AssignMediaEngine(IMediaEngine* self, IMediaEngine* source)
    {
        return self;
    }

    /// <summary>
    /// The registry at offset 104 is passed to DestroyStreamStringBuffer before StreamDestroy tears it down. The order
    /// matters because StreamDestroy runs last on the same storage.
    /// </summary>
    internal static unsafe void DisposeListenerRegistry(ListenerRegistry* self)
    {
        ListenerRegistry* _Myor = (ListenerRegistry*)((nint)self + 104);
        DestroyStreamStringBuffer(_Myor);
        StreamDestroy((ListenerBase*)_Myor);
    }

    /// <summary>
    /// The current state (offset 0) and the target state (offset 4) both start at 1, so they are
    /// equal right after initialization.
    /// </summary>
    internal static unsafe CMediaState* InitMediaState(CMediaState* self)
    {
        *(int*)self = 1;
        *(int*)((nint)self + 4) = 1;
        return self;
    }

    internal static unsafe etMediaState GetCurrentState(CMediaState* self)
    {
        return (etMediaState)(*(int*)self);
    }

    internal static unsafe etMediaState GetTargetState(CMediaState* self)
    {
        return (etMediaState)(*(int*)((nint)self + 4));
    }

    /// <summary>
    /// Copies both the current and the target state, so the pair moves together.
    /// </summary>
    internal static unsafe CMediaState* AssignMediaState(CMediaState* self, CMediaState* source)
    {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        return self;
    }

    /// <summary>
    /// A new channel has id -1, the byte at 4 set to 1 and the enabled flag at 5 set to 1. Send
    /// direction, receive direction, direction type and disabled reason are all 0. The byte at 4 is
    /// read only by the equality and assignment routines.
    /// </summary>
    internal static unsafe CChannel* InitChannel(CChannel* self)
    {
        *(int*)self = -1;
        *(sbyte*)((nint)self + 4) = 1;
        *(sbyte*)((nint)self + 5) = 1;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 0;
        return self;
    }

    internal static unsafe bool ChannelEquals(CChannel* self, CChannel* channel)
    {
        // Short-circuit comparison of all seven fields, including the byte at 4. The two bytes at
        // 6-7 are not compared.
        return *(int*)self == *(int*)channel && *(byte*)((nint)self + 4) == *(byte*)((nint)channel + 4) && *(byte*)((nint)self + 5) == *(byte*)((nint)channel + 5) && *(int*)((nint)self + 8) == *(int*)((nint)channel + 8) && *(int*)((nint)self + 12) == *(int*)((nint)channel + 12) && *(int*)((nint)self + 16) == *(int*)((nint)channel + 16) && *(int*)((nint)self + 20) == *(int*)((nint)channel + 20);
    }

    internal static unsafe bool ChannelNotEquals(CChannel* self, CChannel* channel)
    {
        // Field-for-field negation of ChannelEquals, so the two always give opposite results.
        return *(int*)self != *(int*)channel || *(byte*)((nint)self + 4) != *(byte*)((nint)channel + 4) || *(byte*)((nint)self + 5) != *(byte*)((nint)channel + 5) || *(int*)((nint)self + 8) != *(int*)((nint)channel + 8) || *(int*)((nint)self + 12) != *(int*)((nint)channel + 12) || *(int*)((nint)self + 16) != *(int*)((nint)channel + 16) || *(int*)((nint)self + 20) != *(int*)((nint)channel + 20);
    }

    internal static unsafe etMediaDirection GetChannelSendDirection(CChannel* self)
    {
        return (etMediaDirection)(*(int*)((nint)self + 8));
    }

    internal static unsafe void SetChannelSendDirection(CChannel* self, etMediaDirection eNewDirection)
    {
        *(int*)((nint)self + 8) = (int)eNewDirection;
    }

    internal static unsafe etMediaDirection GetChannelReceiveDirection(CChannel* self)
    {
        return (etMediaDirection)(*(int*)((nint)self + 12));
    }

    internal static unsafe void SetChannelReceiveDirection(CChannel* self, etMediaDirection eNewDirection)
    {
        *(int*)((nint)self + 12) = (int)eNewDirection;
    }

    internal static unsafe int GetChannelId(CChannel* self)
    {
        return *(int*)self;
    }

    internal static unsafe void SetChannelId(CChannel* self, int nChannelId)
    {
        *(int*)self = nChannelId;
    }

    internal static unsafe void SetDirectionType(CChannel* self, CChannel.etDirectionType eDirectionType)
    {
        *(int*)((nint)self + 16) = (int)eDirectionType;
    }

    internal static unsafe CChannel.etDirectionType GetDirectionType(CChannel* self)
    {
        return (CChannel.etDirectionType)(*(int*)((nint)self + 16));
    }

    /// <summary>
    /// Clears the disabled reason together with setting the flag, so a channel enabled here reports
    /// reason 0.
    /// </summary>
    internal static unsafe void EnableChannel(CChannel* self)
    {
        *(int*)((nint)self + 20) = 0;
        *(sbyte*)((nint)self + 5) = 1;
    }

    internal static unsafe bool IsChannelEnabled(CChannel* self)
    {
        // Any nonzero byte at offset 5 counts as enabled, not only 1.
        return *(byte*)((nint)self + 5) != 0;
    }

    internal static unsafe CChannel.etDisabledReason GetDisabledReason(CChannel* self)
    {
        return (CChannel.etDisabledReason)(*(int*)((nint)self + 20));
    }

    /// <summary>
    /// Copies the same seven fields that ChannelEquals compares, so ChannelEquals returns true
    /// right after an assignment.
    /// </summary>
    internal static unsafe CChannel* AssignChannel(CChannel* self, CChannel* source)
    {
        *(int*)self = *(int*)source;
        *(byte*)((nint)self + 4) = *(byte*)((nint)source + 4);
        *(byte*)((nint)self + 5) = *(byte*)((nint)source + 5);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        return self;
    }

    internal static unsafe void InitAudioDevice(IAudioDevice* self)
    {
    }

    internal static unsafe IAudioDevice* AssignAudioDevice(IAudioDevice* self, IAudioDevice* source)
    {
        return self;
    }

    internal static unsafe void* DeleteAudioDevice(IAudioDevice* self, uint flags)
    {
        // Frees 4 bytes when bit 0 of flags is set; no release helper is called first.
        if ((flags & 1) != 0)
        {
            delete(self, 4u);
        }
        return self;
    }

    internal static unsafe bool EnumeratePlaybackDevices(IAudioDeviceServices* self, PlaybackDeviceList* playbackDevices)
    {
        return false;
    }

    internal static unsafe bool EnumerateMicrophoneDevices(IAudioDeviceServices* self, MicrophoneDeviceList* microphoneDevices)
    {
        return false;
    }
}
