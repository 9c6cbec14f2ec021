/*
 * Low-level helpers that read and write raw memory as 32-bit words at fixed offsets. The shapes
 * are: strings with a 16-byte inline buffer and their length and capacity at offsets 16 and 20;
 * three-word vectors of first, last and end-of-storage pointers; one-word iterators; and holders
 * and guards whose words point at blocks they own. AllocateArray, AllocateOrNull and
 * AllocateRoleNodes share one rule: zero bytes gives null, requests under 4096 bytes go to
 * AllocateNew, and larger ones go to AllocateAligned. Managed objects reached from native memory
 * are kept as GCHandle values in 32-bit slots, resolved on each call and freed explicitly. A
 * listener proxy uses these handles to pass start and stop events to a managed listener. Many of
 * the other methods only return their argument or have empty bodies.
 */
using System;

    internal partial class Module1
    {
        /// <summary>
        /// Returns _Where unchanged and allocates nothing; size and tag are ignored, so the object
        /// is built in storage the caller already holds.
        /// </summary>
        internal static unsafe void* PlacementNew(uint @size, void* @_Where, p.__clr_placement_new_t @tag)
        {
            return @_Where;
        }

        internal static unsafe void* PlacementNew(uint @_Size, void* @_Where)
        {
            return @_Where;
        }

        /// <summary>
        /// Reports int.MaxValue as the largest size; this method checks no request against it.
        /// </summary>
        internal static int GetMaxSize()
        {
            return int.MaxValue;
        }

        /// <summary>
        /// The body is empty, so releasing an exception object here frees nothing.
        /// </summary>
        internal static unsafe void ReleaseException(stdext.exception* @exception)
        {
        }

        internal static unsafe void ThrowBadAlloc(stdext.bad_alloc* @exception)
        {
            _invoke_watson(null, null, null, 0, 0);
        }

        internal static unsafe void DestroyExceptionPtr(std.exception_ptr* @pointer)
        {
            __ExceptionPtrDestroy(@pointer);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* @_This, std.exception_ptr* @_Rhs)
        {
            // __ExceptionPtrCopy does the copy, and _This is returned so the call works as an
            // assignment whose result can be used again.
            __ExceptionPtrCopy(@_This, @_Rhs);
            return @_This;
        }

        internal static unsafe void* AllocateBytes(uint @_Bytes)
        {
            // Every byte count goes straight to AllocateNew, without the split at 4096 bytes that
            // AllocateOrNull and AllocateArray apply.
            return AllocateNew(@_Bytes);
        }

        /// <summary>
        /// The container-base operations below have empty bodies, so constructing, copying or
        /// destroying this base keeps no bookkeeping.
        /// </summary>
        internal static unsafe void DestroyContainerBase(std._Container_base0* @container)
        {
        }

        internal static unsafe void AssignContainerBase(std._Container_base0* @container, 
            std._Container_base0* @other)
        {
        }

        internal static unsafe void InitContainerBase(std._Container_base0* @container, std._Fake_allocator* @allocator)
        {
        }

        /// <summary>
        /// The copy shares the first word of _Right and clears the word at offset 4 of _This.
        /// AssignIteratorBase below copies only the first word and leaves offset 4 as it was.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe std._Iterator_base12* CopyIteratorBase(std._Iterator_base12* @_This,
            std._Iterator_base12* @_Right)
        {
            *(int*)((nint)@_This + 4) = 0;
            *((int*)@_This) = *((int*)@_Right);
            return @_This;
        }

        internal static unsafe std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* @_Left,
            std._Iterator_base12* @_Right)
        {
            *((int*)@_Left) = *((int*)@_Right);
            return @_Left;
        }

        internal static unsafe std._Fake_proxy_ptr_impl* InitFakeProxyPtr(std._Fake_proxy_ptr_impl* @_This,
            std._Fake_allocator* @allocator, std._Container_base0* @container)
        {
            return @_This;
        }

        internal static unsafe void DestroyFakeProxyPtr(std._Fake_proxy_ptr_impl* @proxy)
        {
        }

        /// <summary>
        /// A negative code counts as failure, following the HRESULT rule. For example, -5 goes to
        /// _com_issue_error, while 0 and 1 return quietly.
        /// </summary>
        internal static void ThrowIfFailed(int @hr)
        {
            if ((@hr < 0))
            {
                _com_issue_error(@hr);
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe _variant_t* CopyVariant(_variant_t* @_This, _variant_t* @varSrc)
        {
            // VariantCopy clears its destination before copying, so the destination is first made
            // an empty variant; otherwise leftover bytes in _This could be treated as a live
            // value.
            VariantInit(((tagVARIANT*)@_This));
            int @result = VariantCopy(((tagVARIANT*)@_This), ((tagVARIANT*)@varSrc));
            // Only negative results are errors, the same test ThrowIfFailed uses.
            if ((@result < 0))
            {
                _com_issue_error(@result);
            }
            return @_This;
        }

        /// <summary>
        /// The slot is read and then set to zero, so the caller now owns the block. A later
        /// FreeHandle on this buffer passes zero to FreeBlock rather than the detached pointer.
        /// </summary>
        internal static unsafe sbyte* DetachHandle(msclr.interop.details.char_buffer* @handle)
        {
            var @value = *(int*)@handle;
            *(int*)@handle = 0;
            return (sbyte*)@value;
        }

        /// <summary>
        /// Returns the stored pointer without clearing the slot, so the buffer still owns the
        /// block.
        /// </summary>
        internal static unsafe sbyte* GetHandleValue(msclr.interop.details.char_buffer* @handle)
        {
            return (sbyte*)*(int*)@handle;
        }

        internal static unsafe void FreeHandle(msclr.interop.details.char_buffer* @handle)
        {
            FreeBlock((void*)*(int*)@handle);
        }

        /// <summary>
        /// The block from AllocateBlock is stored as a 32-bit word in the first slot.
        /// GetHandleValue, DetachHandle and FreeHandle all read that same slot.
        /// </summary>
        internal static unsafe msclr.interop.details.char_buffer* AllocateHandle(msclr.interop.details.char_buffer* @_This, uint @_size)
        {
            *(int*)@_This = (int)AllocateBlock(@_size);
            return @_This;
        }

        internal static unsafe void ResetStreamBuffer(std.CharAllocatorPair* @_This)
        {
        }

        internal static unsafe void ResetStringBuffer(std.StringValue* @_This)
        {
        }

        /// <summary>
        /// The string and stream casts below return the same address, so the allocator object is
        /// treated as starting at offset 0 of its owner.
        /// </summary>
        internal static unsafe std.CharAllocator* CastStringToBase(StdString* @_This)
        {
            return ((std.CharAllocator*)@_This);
        }

        internal static unsafe std.CharAllocator* CastStringToBaseView(StdString* @_This)
        {
            return ((std.CharAllocator*)@_This);
        }

        /// <summary>
        /// Sets up an empty string held inline: length 0 at offset 16, capacity 15 at offset 20,
        /// and a zero terminator in the first inline byte. Capacity 15 stays below the threshold of
        /// 16, so GetStringData returns the inline buffer for it.
        /// </summary>
        internal static unsafe void InitSmallString(StdString* @_This)
        {
            *(int*)((nint)@_This + 16) = 0;
            *(int*)((nint)@_This + 20) = 15;
            *(sbyte*)@_This = 0;
        }

        internal static unsafe void ResetBuffer(std.StringValue._Bxty* @_Al)
        {
        }

        /// <summary>
        /// The capacity at offset 20 decides where the characters live. At 16 or more, the first
        /// word is a pointer to a separate block; below 16, the characters start at _This itself.
        /// So capacity 15 returns the inline address and capacity 31 returns the stored pointer.
        /// </summary>
        internal static unsafe sbyte* GetStringData(std.StringValue* @_This)
        {
            return 16 <= (uint)(*(int*)((nint)@_This + 20)) ? (sbyte*)*(int*)@_This : (sbyte*)((nint)@_This);
        }

        internal static unsafe std.CharAllocator* CopyAllocatorRef(std.CharAllocator* @_Left,
            std.CharAllocator* @_Al)
        {
            return @_Left;
        }

        /// <summary>
        /// Ties return _Left: with both values 7, the test 7 &lt; 7 is false.
        /// </summary>
        internal static unsafe uint* MaxOfUint(uint* @_Left, uint* @_Right)
        {
            return *@_Left < *@_Right ? @_Right : @_Left;
        }

        internal static unsafe std.CharAllocator* CastStreamToBase(std.CharAllocatorPair* @_This)
        {
            return ((std.CharAllocator*)@_This);
        }

        internal static unsafe std.CharAllocator* CastStreamToBaseView(std.CharAllocatorPair* @_This)
        {
            return ((std.CharAllocator*)@_This);
        }

        internal static unsafe void CopyStringState(StdString* @_Left, StdString* @_Right)
        {
        }

        /// <summary>
        /// The string limit is 2147483647, while GetMaxAllocSize reports the full uint range,
        /// 4294967295.
        /// </summary>
        internal static unsafe uint GetMaxStringSize(StdString* @_This)
        {
            return 2147483647u;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool IsBufferAllocated(std.StringValue* @_This)
        {
            // Uses the same capacity threshold of 16 as GetStringData, so the two agree on whether
            // the first word is a pointer to a block.
            return 16 <= (uint)(*(int*)((nint)@_This + 20));
        }

        /// <summary>
        /// Counts here are bytes. Zero yields null, 1 to 4095 go to AllocateNew, and 4096 or more
        /// go to AllocateAligned. For example, a count of 5000 makes AllocateAligned ask
        /// AllocateNew for 5035 bytes.
        /// </summary>
        internal static unsafe sbyte* AllocateArray(std.CharAllocator* @_Al, uint @_Count)
        {
            return (sbyte*)((_Count < 4096) ? (_Count == 0 ? null : AllocateNew(@_Count)) : AllocateAligned(@_Count));
        }

        internal static unsafe void CopyChar(sbyte* @_Left, sbyte* @_Right)
        {
            *@_Left = *@_Right;
        }

        internal static unsafe uint GetMaxAllocSize(std.CharAllocator* @allocator)
        {
            return 4294967295u;
        }

        /// <summary>
        /// This and the other Forward methods return their argument unchanged and do no other work.
        /// </summary>
        internal static unsafe std.CharAllocator* ForwardAllocator(std.CharAllocator* @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe void ReleasePointerSlot(sbyte** @_Obj)
        {
        }

        /// <summary>
        /// Ties also return _Left here, because the swapped test 7 &lt; 7 is false as well.
        /// </summary>
        internal static unsafe uint* MinOfUint(uint* @_Left, uint* @_Right)
        {
            return *@_Right < *@_Left ? @_Right : @_Left;
        }

        internal static unsafe void AssignPointer(sbyte** @_Left, sbyte** @_Right)
        {
            *@_Left = *@_Right;
        }

        internal static unsafe sbyte* ForwardPointer(sbyte* @_Ptr)
        {
            return @_Ptr;
        }

        internal static unsafe void AssignPointerCopy(sbyte** @_Left, sbyte** @_Right)
        {
            *@_Left = *@_Right;
        }

        internal static unsafe std.StringValue* ForwardStringBuffer(std.StringValue* @_Val)
        {
            return @_Val;
        }

        internal static unsafe std.StringValue* ForwardStringBufferAlt(std.StringValue* @_Val)
        {
            return @_Val;
        }

        internal static uint ForwardCount(uint @_Count)
        {
            return @_Count;
        }

        /// <summary>
        /// The same split as AllocateArray with the test written the other way round: exactly 4096
        /// bytes goes to AllocateAligned and 4095 goes to AllocateNew.
        /// </summary>
        internal static unsafe void* AllocateOrNull(uint @_Bytes)
        {
            return ((_Bytes >= 4096) ? AllocateAligned(@_Bytes) : (_Bytes == 0 ? null : AllocateNew(@_Bytes)));
        }

        /// <summary>
        /// Clears only the first word of the buffer; the bytes after it keep whatever they held.
        /// </summary>
        internal static unsafe std.StringValue._Bxty* ZeroBxty(std.StringValue._Bxty* @_Ptr)
        {
            *(int*)@_Ptr = 0;
            return @_Ptr;
        }

        internal static unsafe std.CharAllocator* ForwardAllocatorAlt(std.CharAllocator* @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe sbyte** ForwardPointerSlot(sbyte** @_Val)
        {
            return @_Val;
        }

        internal static unsafe void* PointerSlotToVoid(sbyte** @_It)
        {
            return @_It;
        }

        internal static unsafe sbyte** ForwardPointerArg(sbyte** @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe sbyte** ForwardPointerArgAlt(sbyte** @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe void* AllocateAligned(uint @_Bytes)
        {
            // If adding 35 wraps past the top of uint, the sum is no larger than the request. That
            // case goes to ThrowLengthError instead of allocating a block that is too small.
            var @_Ptr = @_Bytes + 35;
            if (@_Ptr <= @_Bytes) @ThrowLengthError();
            // The 35 extra bytes cover up to 31 bytes of padding to reach a 32-byte boundary, plus
            // 4 bytes for storing the original pointer.
            var @_Ptr_container = AllocateNew(@_Ptr);
            if (@_Ptr_container != null)
            {
                // Adding 35 and clearing the low five bits gives the first 32-byte boundary at
                // least 4 bytes past the block start. With the block at 0x1000, 0x1023 rounds down
                // to 0x1020 and the original pointer goes to 0x101C. A request of 5000 bytes then
                // ends at 0x23A8, inside the allocated block, which ends at 0x23AB.
                var @_Ptr_user = (void*)(((nint)@_Ptr_container + 35) & ~31);
                *(int*)((nint)@_Ptr_user - 4) = ((int)@_Ptr_container);
                // The word just below the returned address holds the pointer AllocateNew gave, so
                // that pointer can be recovered from the returned address alone.
                return @_Ptr_user;
            }
            // A null block from AllocateNew goes to _invalid_parameter_noinfo_noreturn; the null
            // return after it is reached only if that call returns.
            _invalid_parameter_noinfo_noreturn();
            return null;
        }

        internal static unsafe void* PlacementNew(uint @size,
            void* @_Where, g.__clr_placement_new_t @tag)
        {
            return @_Where;
        }

        /// <summary>
        /// Walks all 16 bytes in order. It returns 0 at the first byte that differs and 1 only when
        /// every byte matches.
        /// </summary>
        internal static unsafe int IsEqualGUID(_GUID* @rguid1, _GUID* @rguid2)
        {
            var @first = (byte*)@rguid1;
            var @second = (byte*)@rguid2;

            for (uint count = 16u; count > 0U; count--)
            {
                if (*@first != *@second) return 0;
                @first++;
                @second++;
            }

            return 1;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool AreGuidsEqual(_GUID* @guidOne, _GUID* @guidOther)
        {
            return IsEqualGUID(@guidOne, @guidOther) != 0;
        }

        internal static unsafe sbyte* GetNameAfterColon(sbyte* @pszName)
        {
            // strrchr finds the last colon, so "a::b" gives a pointer to "b", and a name with no
            // colon comes back whole.
            sbyte* @ptr = strrchr(@pszName, ':');
            return @ptr != null ? @ptr + 1 : @pszName;
        }

        internal static unsafe std.LogMessageBody* GetLogMessageBody(galdevia.CLogMessage* @_This)
        {
            // The body is taken to start 40 bytes into the message; this method reads none of the
            // bytes before it.
            return ((std.LogMessageBody*)((nint)@_This + 40));
        }

        internal static unsafe uint GetStringLength(StdString* @_This)
        {
            return ((uint)(*(int*)((nint)@_This + 16)));
        }

        internal static unsafe sbyte* GetStringChars(StdString* @_This)
        {
            return 16 <= (uint)(*(int*)((nint)@_This + 20)) ? (sbyte*)*(int*)@_This : (sbyte*)((nint)@_This);
        }

        /// <summary>
        /// Self-assignment is skipped because copying a string onto itself through AssignStringChars could read
        /// from a buffer that is being overwritten.
        /// </summary>
        internal static unsafe StdString* AssignString(StdString* @_This,
            StdString* @_Right)
        {
            if (((nint)@_This != (nint)@_Right))
            {
                // Characters and length are both read from _Right before AssignStringChars runs,
                // using the same capacity threshold as GetStringData to find the characters.
                var @chars =
                    16 <= (uint)(*(int*)((nint)@_Right + 20)) ? (sbyte*)*(int*)@_Right : (sbyte*)((nint)@_Right);
                var @length = ((uint)(*(int*)((nint)@_Right + 16)));
                AssignStringChars(@_This, @chars, @length);
            }
            return @_This;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool IsSentryOk(std.ostream.sentry* @_This)
        {
            // Reports whether the byte at offset 4 of the sentry is nonzero.
            return *(byte*)((nint)@_This + 4) != 0;
        }

        internal static unsafe void AssignStringTagged(StdString* @_This,
            StdString* @_Right, std.false_type @tag)
        {
            // Unlike AssignString, this has no self-assignment check, so the copy always goes
            // through AssignStringChars.
            var @chars =
                16 <= (uint)(*(int*)((nint)@_Right + 20)) ? (sbyte*)*(int*)@_Right : (sbyte*)((nint)@_Right);
            var @length = ((uint)(*(int*)((nint)@_Right + 16)));
            AssignStringChars(@_This, @chars, @length);
        }

        internal static unsafe sbyte* GetBufferChars(std.StringValue* @_This)
        {
            return 16 <= (uint)(*(int*)((nint)@_This + 20)) ? (sbyte*)*(int*)@_This : (sbyte*)((nint)@_This);
        }

        /// <summary>
        /// Read as a uint, -1 is 4294967295, the largest size value.
        /// </summary>
        internal static int ReturnNpos()
        {
            return -1;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool AreIntsEqual(int* @_Left, int* @_Right)
        {
            return *@_Left == *@_Right;
        }

        /// <summary>
        /// Counts bytes up to the first zero, so "abc" gives 3. The leading test lets an empty
        /// string return 0 without stepping past its terminator, which the do-while alone would do.
        /// </summary>
        internal static unsafe uint CountStringChars(sbyte* @_First)
        {
            var @_Next = @_First;
            if (*@_First != 0)
            {
                do
                {
                    @_Next++;
                } while (*@_Next != 0);
            }
            return ((uint)((int)((nint)@_Next - (nint)@_First)));
        }

        internal static unsafe sbyte* CopyChars(sbyte* @_First1, sbyte* @_First2,
            uint @_Count)
        {
            // memmove copies correctly even when the source and destination ranges overlap;
            // _First1 is returned so calls can be chained.
            memmove(@_First1, @_First2, _Count);
            return @_First1;
        }

        /// <summary>
        /// This and the other pair getters reinterpret the pair's own address, so the allocator or
        /// comparator sits at offset 0 of its pair.
        /// </summary>
        internal static unsafe std.RoleNodeAllocator* GetRoleNodeAllocator(std.RoleNodeAllocatorPair* @_This)
        {
            return ((std.RoleNodeAllocator*)@_This);
        }

        internal static unsafe std.CharAllocator* ReturnAllocatorArg(std.CharAllocator* @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe std.RoleComparator* GetRoleComparator(std.RoleComparatorPair* @_This)
        {
            return ((std.RoleComparator*)@_This);
        }

        internal static unsafe std.RoleComparator* GetRoleComparatorView(std.RoleComparatorPair* @_This)
        {
            return ((std.RoleComparator*)@_This);
        }

        internal static unsafe std.RoleNodeAllocator* GetRoleNodeAllocatorView(std.RoleNodeAllocatorPair* @_This)
        {
            return ((std.RoleNodeAllocator*)@_This);
        }

        internal static unsafe std.ostream* InsertStringToStream(std.ostream* @_Ostr, StdString* @_Str)
        {
            // The length comes from the field at offset 16, not from a search for a zero byte, so
            // every stored byte reaches the stream, including any embedded zeros.
            var @chars =
                16 <= (uint)(*(int*)((nint)@_Str + 20)) ? (sbyte*)*(int*)@_Str : (sbyte*)((nint)@_Str);
            var @length = ((uint)(*(int*)((nint)@_Str + 16)));
            return InsertCharsToStream(@_Ostr, @chars, @length);
        }

        internal static unsafe StdString* ForwardString(StdString* @_Val)
        {
            return @_Val;
        }

        internal static unsafe std.RoleTree* ForwardRoleTree(std.RoleTree* @_Val)
        {
            return @_Val;
        }

        internal static unsafe std.RoleTree* ForwardRoleTreeAlt(std.RoleTree* @_Val)
        {
            return @_Val;
        }

        internal static unsafe std.hp* ForwardHp(std.hp* @_Val)
        {
            return @_Val;
        }

        internal static unsafe std.RoleComparatorPair* ConstructWithValue(std.RoleComparatorPair* @_This,
            std._One_then_variadic_args_t @tag, std.RoleComparator* @_Val1, std._Zero_then_variadic_args_t* @zeroArgs)
        {
            // Only _This is used: the pair is set up by InitRoleTree, the same call
            // ConstructRoleNodeAllocatorPair makes.
            InitRoleTree((std.RoleTree*)@_This);
            return @_This;
        }

        internal static unsafe void ReleaseAllocatorPair(std.CharAllocator* @_Left, std.CharAllocator* @_Right)
        {
        }

        internal static unsafe void ReleaseRoleNodeAllocators(std.RoleNodeAllocator* @_Left, std.RoleNodeAllocator* @_Right)
        {
        }

        /// <summary>
        /// Elements are 20 bytes each. The limit 214748364 is the largest count whose byte size,
        /// 4294967280, still fits in a uint, so larger counts go to ThrowLengthError instead of wrapping to a
        /// small size.
        /// </summary>
        internal static unsafe std.RoleNode* AllocateRoleNodes(std.RoleNodeAllocator* @allocator, uint @_Count)
        {
            if (@_Count > 214748364u)
            {
                @ThrowLengthError();
            }
            // For example, 3 nodes are 60 bytes and go to AllocateNew, while 300 nodes are 6000
            // bytes and go to AllocateAligned; a count of 0 returns null.
            var @_Size = @_Count * 20u;
            return (std.RoleNode*)(@_Size < 4096
                ? (@_Size == 0 ? null : AllocateNew(@_Size))
                : AllocateAligned(@_Size));
        }

        internal static unsafe std.RoleNodeAllocatorPair* ConstructRoleNodeAllocatorPair(std.RoleNodeAllocatorPair* @_This, std._Zero_then_variadic_args_t @tag)
        {
            InitRoleTree((std.RoleTree*)@_This);
            return @_This;
        }

        internal static unsafe std.RoleComparator* ForwardRoleComparator(std.RoleComparator* @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe std._Zero_then_variadic_args_t* ForwardZeroArgs(std._Zero_then_variadic_args_t* @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe void AssignRoleNodePointer(std.RoleNode** @_Left, std.RoleNode** @_Right)
        {
            *(int*)@_Left = *(int*)@_Right;
        }

        /// <summary>
        /// Stores the new pointer and returns the old one, so the caller takes over whatever the
        /// slot held before.
        /// </summary>
        internal static unsafe std.RoleNode* ExchangeRoleNodePointer(std.RoleNode** @_Val, std.RoleNode** @_New_val)
        {
            var @_Result = *((int*)@_Val);
            *(int*)@_Val = *((int*)@_New_val);
            return (std.RoleNode*)@_Result;
        }

        internal static unsafe __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* ForwardMidl(__MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* @_Val)
        {
            return @_Val;
        }

        internal static unsafe void ReleaseMidl(std.RoleNodeAllocator* @allocator, __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* @_Ptr)
        {
        }

        /// <summary>
        /// Uses the same 20-byte element size and overflow limit as AllocateRoleNodes, so the size
        /// passed to free matches the size that was allocated.
        /// </summary>
        internal static uint ComputeRoleNodeByteCount(uint @_Count)
        {
            if (@_Count > 214748364u)
            {
                @ThrowLengthError();
            }
            // For example, 214748365 would need 4294967300 bytes, which is past the uint limit, so
            // it stops at the check above instead of reaching this multiply.
            return @_Count * 20u;
        }

        /// <summary>
        /// Hands ownership of the element at offset 4 to the caller and leaves the slot empty, so
        /// FreeRoleNodeHolder then frees nothing.
        /// </summary>
        internal static unsafe std.RoleNode* TakeRoleNodePointer(std.RoleNodeHolder* @_This)
        {
            var @_Result = *(int*)((nint)@_This + 4);
            *(int*)((nint)@_This + 4) = 0;
            return (std.RoleNode*)@_Result;
        }

        internal static unsafe std.RoleNodeAllocator* ForwardRoleNodeAllocator(std.RoleNodeAllocator* @_This)
        {
            return @_This;
        }

        internal static unsafe void FreeRoleNodeHolder(std.RoleNodeHolder* @_This)
        {
            // Only a nonzero slot is freed. The size given to delete is 20, one node, which
            // matches the single node ResetRoleNodeHolder allocates.
            var @_Ptr = (uint)*(int*)((nint)@_This + 4);
            if (@_Ptr != 0)
            {
                var @_Size = 20u;
                @delete((void*)@_Ptr, @_Size);
            }
        }

        internal static unsafe std.RoleNode** ForwardRoleNodePointer(std.RoleNode** @_Arg)
        {
            return @_Arg;
        }

        internal static unsafe void ReleaseRoleNodePointer(std.RoleNode** @_Obj)
        {
        }

        internal static unsafe std.RoleNode** ForwardRoleNodePointerAlt(std.RoleNode** @_Val)
        {
            return @_Val;
        }

        internal static unsafe void* RoleNodePointerToVoid(std.RoleNode** @_It)
        {
            return @_It;
        }

        internal static unsafe std.RoleNode** ForwardRoleNodePointerArg(std.RoleNode** @_Arg)
        {
            return @_Arg;
        }

        /// <summary>
        /// The same exchange as ExchangeRoleNodePointer, with the new value taken from an untyped
        /// slot.
        /// </summary>
        internal static unsafe std.RoleNode* ExchangeRoleNodeVoid(std.RoleNode** @_Val, void** @_New_val)
        {
            var @_Result = *((int*)@_Val);
            *(int*)@_Val = *((int*)@_New_val);
            return (std.RoleNode*)@_Result;
        }

        /// <summary>
        /// The slot is cleared first, so it reads zero until AllocateRoleNodes returns and stores
        /// the new node. The allocator comes from word 0, which InitRoleNodeHolder set.
        /// </summary>
        internal static unsafe void ResetRoleNodeHolder(std.RoleNodeHolder* @_This)
        {
            *(int*)((nint)@_This + 4) = 0;
            *(int*)((nint)@_This + 4) = (int)AllocateRoleNodes((std.RoleNodeAllocator*)*((int*)@_This), 1u);
        }

        /// <summary>
        /// Word 0 keeps the allocator that ResetRoleNodeHolder reads later, and the node slot at
        /// word 4 starts empty, so FreeRoleNodeHolder frees nothing until a node is stored.
        /// </summary>
        internal static unsafe std.RoleNodeHolder* InitRoleNodeHolder(std.RoleNodeHolder* @_This,
            std.RoleNodeAllocator* @_Al_)
        {
            *(int*)@_This = ((int)@_Al_);
            *(int*)((nint)@_This + 4) = 0;
            return @_This;
        }

        internal static unsafe void AssignRoleNodePointerCopy(std.RoleNode** @_Left, std.RoleNode** @_Right)
        {
            *(int*)@_Left = *(int*)@_Right;
        }

        internal static unsafe void* MidlToVoid(__MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* @_It)
        {
            return @_It;
        }

        internal static unsafe __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* ForwardMidlArg(__MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* @_Arg)
        {
            return @_Arg;
        }

        /// <summary>
        /// Copies one 32-bit word from _Val into _Ptr; the allocator takes no part.
        /// </summary>
        internal static unsafe void AssignMidl(std.RoleNodeAllocator* @allocator, 
            __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* @_Ptr, __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002* @_Val)
        {
            *(int*)@_Ptr = *(int*)@_Val;
        }

        internal static unsafe void* PlacementNew(uint @size, void* @_Where,
            u.__clr_placement_new_t @tag)
        {
            return @_Where;
        }

        internal static unsafe void @delete(void* @pointer, void* @where, u.__clr_placement_new_t @tag)
        {
        }

        internal static unsafe void ReleaseIteratorBase(std._Iterator_base0* @iterator, void* @pointer)
        {
        }

        /// <summary>
        /// The reference count sits at offset 0 of the proxy, so the proxy's own address is used as
        /// the count's address; Release below uses the same layout.
        /// </summary>
        internal static unsafe int AddRefListener(Galdevia.ClientServices.Media.CAudioFilePlayerListenerProxy* @_This)
        {
            var @refCount = (galdevia.CRefCount*)((nint)@_This);
            return RefCountIncrement(@refCount);
        }

        internal static unsafe int ReleaseListener(Galdevia.ClientServices.Media.CAudioFilePlayerListenerProxy* @_This)
        {
            var @refCount = (galdevia.CRefCount*)((nint)@_This);
            return RefCountDecrement(@refCount);
        }

        internal static unsafe void NotifyAudioFileStarted(Galdevia.ClientServices.Media.CAudioFilePlayerListenerProxy* @_This, 
            int @nToken,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool @bSpeaker,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool @bStream)
        {
            // The proxy keeps the player handle at offset 4 and the listener handle at offset 8.
            // The listener is resolved once to test for null and again for the call, and the
            // resolved player is passed to it.
            var @listener = (PlayerListenerRoot*)((nint)@_This + 8);
            if (ResolveListenerView(@listener) != null)
            {
                ResolveListener(@listener).@onAudioFileDidStartPlaying(ResolvePlayerView((PlayerRoot*)((nint)@_This + 4)));
            }
        }

        internal static unsafe void NotifyAudioFileStopped(Galdevia.ClientServices.Media.CAudioFilePlayerListenerProxy* @_This, int @nToken, 
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool @bSpeaker,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool @bStream)
        {
            var @listener = (PlayerListenerRoot*)((nint)@_This + 8);
            // The listener is told first and the player is stopped after. Each step runs only when
            // its handle resolves to a non-null target, so a missing listener does not prevent the
            // player from being stopped.
            if (ResolveListenerView(@listener) != null)
            {
                ResolveListener(@listener).@onAudioFileDidStopPlaying(ResolvePlayerView((PlayerRoot*)((nint)@_This + 4)));
            }
            var @pPlayer = (PlayerRoot*)((nint)@_This + 4);
            if (ResolvePlayerView(@pPlayer) != null)
            {
                ResolvePlayer(@pPlayer).@stopPlaying();
            }
        }

        [System.Security.SecuritySafeCritical]
        internal static unsafe Galdevia.ClientServices.Media.AudioFilePlayerListener ResolveListener(PlayerListenerRoot* @_This)
        {
            // The 32-bit slot is widened to an IntPtr and turned back into the GCHandle it was
            // made from. Target gives the listener, which may be null; NotifyAudioFileStarted
            // tests for that.
            var @handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_This));
            return (Galdevia.ClientServices.Media.AudioFilePlayerListener)@handle.Target;
        }

        [System.Security.SecuritySafeCritical]
        internal static unsafe Galdevia.ClientServices.Media.AudioFilePlayerListener ResolveListenerView(PlayerListenerRoot* @_This)
        {
            var @handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_This));
            return (Galdevia.ClientServices.Media.AudioFilePlayerListener)@handle.Target;
        }

        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void FreeListenerHandle(PlayerListenerRoot* @_This)
        {
            // Frees the handle and zeroes the slot, so later reads of the slot see zero rather
            // than the value of a freed handle.
            System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_This)).Free();
            *(int*)@_This = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe PlayerListenerRoot* AssignListenerHandle(PlayerListenerRoot* @_This, PlayerListenerRoot* @_Right)
        {
            // A new handle is allocated for the same target instead of the handle value being
            // copied. Each slot then owns its own handle, and freeing one leaves the other usable.
            var @source = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_Right));
            var @copy = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(@source.Target);
            *(int*)@_This = (int)@copy.ToPointer();
            return @_This;
        }

        internal static unsafe PlayerListenerRoot* AllocateListenerHandle(PlayerListenerRoot* @_This, 
            Galdevia.ClientServices.Media.AudioFilePlayerListener @_Obj)
        {
            // GCHandle.Alloc with no handle type gives a normal handle, which keeps the listener
            // from being collected until FreeListenerHandle frees it.
            var @handle = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(
                    @_Obj); *(int*)@_This = (int)@handle.ToPointer(); return @_This;
        }

        [System.Security.SecuritySafeCritical]
        internal static unsafe Galdevia.ClientServices.Media.AudioFilePlayer ResolvePlayer(PlayerRoot* @_This)
        {
            // Works like ResolveListener, except that the target is cast to the player type.
            var @handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_This));
            return (Galdevia.ClientServices.Media.AudioFilePlayer)@handle.Target;
        }

        [System.Security.SecuritySafeCritical]
        internal static unsafe Galdevia.ClientServices.Media.AudioFilePlayer ResolvePlayerView(PlayerRoot* @_This)
        {
            var @handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_This));
            return (Galdevia.ClientServices.Media.AudioFilePlayer)@handle.Target;
        }

        [System.Diagnostics.DebuggerStepThrough]
        [System.Security.SecurityCritical]
        internal static unsafe void FreePlayerHandle(PlayerRoot* @_This)
        {
            System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_This)).Free();
            *(int*)@_This = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe PlayerRoot* AssignPlayerHandle(PlayerRoot* @_This, PlayerRoot* @_Right)
        {
            var @source = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)@_Right));
            var @copy = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(@source.Target);
            *(int*)@_This = (int)@copy.ToPointer();
            return @_This;
        }

        internal static unsafe PlayerRoot* AllocatePlayerHandle(PlayerRoot* @_This, 
            Galdevia.ClientServices.Media.AudioFilePlayer @_Obj)
        {
            var @handle = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(
                    @_Obj); *(int*)@_This = (int)@handle.ToPointer(); return @_This;
        }

        /// <summary>
        /// Moves forward 4 bytes, one element pointer, so three calls move the iterator 12 bytes.
        /// </summary>
        internal static unsafe std.MediaFormatVectorIterator* IncrementPointer(std.MediaFormatVectorIterator* @saved_iter)
        {
            *(int*)@saved_iter = *((int*)@saved_iter) + 4;
            return @saved_iter;
        }

        internal static unsafe clientsdk.media.CMediaFormat** DereferenceMediaFormatIterator(std.MediaFormatVectorIterator* @_This)
        {
            return (clientsdk.media.CMediaFormat**)*(int*)@_This;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool AreIteratorsNotEqual(std.MediaFormatVectorConstIterator* @_Left, std.MediaFormatVectorConstIterator* @_Right)
        {
            // Iterators compare equal exactly when they hold the same element address; no
            // container is checked.
            return *(int*)@_Left != *(int*)@_Right;
        }

        internal static unsafe clientsdk.media.CMediaFormat** GetElementAt(std.MediaFormatVector* @_This, uint @_Pos)
        {
            // The position times 4 is added to the first pointer, so position 3 lands 12 bytes
            // past the start. The position is not compared with GetElementCount.
            return (clientsdk.media.CMediaFormat**)((int)(@_Pos * 4u) + *(int*)@_This);
        }

        internal static unsafe clientsdk.media.CMediaFormat** GetElementAtView(std.MediaFormatVector* @_This, uint @_Pos)
        {
            return (clientsdk.media.CMediaFormat**)((int)(@_Pos * 4u) + *(int*)@_This);
        }

        internal static unsafe uint GetElementCount(std.MediaFormatVector* @_This)
        {
            // The count is the byte distance from first to last, shifted right by 2. First 0x2000
            // and last 0x2010 give 16 >> 2 = 4 elements.
            return ((uint)((*(int*)((nint)@_This + 4) - *(int*)@_This) >> 2));
        }

        /// <summary>
        /// The end and begin iterators copy the last and first words of the vector. Neither method
        /// reads the third word, the end of storage.
        /// </summary>
        internal static unsafe std.MediaFormatVectorIterator* GetEndIterator(std.MediaFormatVector* @_This,
            std.MediaFormatVectorIterator* @saved_iter)
        {
            *(int*)@saved_iter = *(int*)((nint)@_This + 4);
            return @saved_iter;
        }

        internal static unsafe std.MediaFormatVectorIterator* GetBeginIterator(std.MediaFormatVector* @_This,
            std.MediaFormatVectorIterator* @saved_iter)
        {
            *(int*)@saved_iter = *(int*)@_This;
            return @saved_iter;
        }

        /// <summary>
        /// Self-assignment is skipped. Otherwise the source's first-to-last range is copied in with
        /// AssignPayloadPairRange.
        /// </summary>
        internal static unsafe CodecMappingList* AssignVector(CodecMappingList* @_This, 
            CodecMappingList* @_Right)
        {
            if (((nint)@_This != (nint)@_Right))
            {
                std.forward_iterator_tag @tag = default(std.forward_iterator_tag);
                @AssignPayloadPairRange(@_This, *(int*)@_Right, *(int*)((nint)@_Right + 4), @tag);
            }
            return @_This;
        }

        internal static unsafe void ReleaseVector(CodecMappingList* @_This)
        {
            @TidyCodecMappingList(@_This);
        }

        internal static unsafe CodecMappingList* MoveAssignVector(CodecMappingList* @_This, 
            CodecMappingList* @_Right)
        {
            if (((nint)@_This != (nint)@_Right))
            {
                // The destination's storage is tidied before its words are replaced. The source's
                // three words are then zeroed, so only _This refers to the moved block.
                @TidyCodecMappingList(@_This);
                (*(int*)@_This) = *(int*)@_Right;
                (*(int*)((nint)@_This + 4)) = *(int*)((nint)@_Right + 4);
                (*(int*)((nint)@_This + 8)) = *(int*)((nint)@_Right + 8);
                (*(int*)@_Right) = 0;
                (*(int*)((nint)@_Right + 4)) = 0;
                (*(int*)((nint)@_Right + 8)) = 0;
            }
            return @_This;
        }

        internal static unsafe CodecMappingList* MoveConstructVector(CodecMappingList* @_This, CodecMappingList* @_Right)
        {
            // All three words are read into locals and cleared in the source before any is written
            // to _This. Passing the same vector as both arguments therefore leaves it as it was.
            var @_Tmp = *(int*)((nint)@_Right + 8);
            (*(int*)((nint)@_Right + 8)) = 0;
            var @_Tmp2 = *(int*)((nint)@_Right + 4);
            (*(int*)((nint)@_Right + 4)) = 0;
            var @_Tmp3 = *(int*)@_Right;
            (*(int*)@_Right) = 0;
            (*(int*)@_This) = @_Tmp3;
            (*(int*)((nint)@_This + 4)) = @_Tmp2;
            (*(int*)((nint)@_This + 8)) = @_Tmp;
            return @_This;
        }

        /// <summary>
        /// All three words zero is the empty state with no storage, the same state the move methods
        /// leave in their source.
        /// </summary>
        internal static unsafe CodecMappingList* InitVector(CodecMappingList* @_This)
        {
            (*(int*)@_This) = 0;
            (*(int*)((nint)@_This + 4)) = 0;
            (*(int*)((nint)@_This + 8)) = 0;
            return @_This;
        }

        internal static unsafe void AppendInt(IntVector* @_This, int* @_Val)
        {
            @PushBackInt(@_This, @_Val);
        }

        internal static unsafe void ReleaseIntVector(IntVector* @_This)
        {
            @TidyIntVector(@_This);
        }

        internal static unsafe IntVector* MoveAssignIntVector(IntVector* @_This,
            IntVector* @_Right)
        {
            // Same read-all-then-write order as MoveConstructVector. Unlike MoveAssignVector, no
            // tidy call is made on _This first.
            var @_Tmp = *(int*)((nint)@_Right + 8);
            (*(int*)((nint)@_Right + 8)) = 0;
            var @_Tmp2 = *(int*)((nint)@_Right + 4);
            (*(int*)((nint)@_Right + 4)) = 0;
            var @_Tmp3 = *(int*)@_Right;
            (*(int*)@_Right) = 0;
            (*(int*)@_This) = @_Tmp3;
            (*(int*)((nint)@_This + 4)) = @_Tmp2;
            (*(int*)((nint)@_This + 8)) = @_Tmp;
            return @_This;
        }

        internal static unsafe IntVector* InitIntVector(IntVector* @_This)
        {
            (*(int*)@_This) = 0;
            (*(int*)((nint)@_This + 4)) = 0;
            (*(int*)((nint)@_This + 8)) = 0;
            return @_This;
        }

        internal static unsafe void ReleaseStringVector(std.StringVector* @_This)
        {
            @TidyStringVector(@_This);
        }

        internal static unsafe void ReleaseKeyBuffer(KeyBuffer* @_This)
        {
            @TidyKeyBuffer(@_This);
        }

        internal static unsafe std.MediaFormatVectorIterator* InitIterator(std.MediaFormatVectorIterator* @_This, clientsdk.media.CMediaFormat** @_Parg, 
            std._Container_base0* @container)
        {
            *(int*)@_This = ((int)@_Parg);
            return @_This;
        }

        internal static unsafe void ReleaseKeyBufferGuard(std.KeyBufferGuard* @_This)
        {
            // The guard's first word points at the container it protects. Zero means the guard was
            // released, and nothing is tidied. The other guard releases below follow the same
            // pattern.
            var @_Ptr = (uint)*(int*)@_This;
            if (@_Ptr != 0)
            {
                @TidyKeyBuffer((KeyBuffer*)@_Ptr);
            }
        }

        internal static unsafe void ReleaseStringVectorGuard(std.StringVectorGuard* @_This)
        {
            var @_Ptr = (uint)*(int*)@_This;
            if (@_Ptr != 0)
            {
                @TidyStringVector((std.StringVector*)@_Ptr);
            }
        }

        internal static unsafe void ReleaseIntVectorGuard(std.IntVectorGuard* @_This)
        {
            var @_Ptr = (uint)*(int*)@_This;
            if (@_Ptr != 0)
            {
                @TidyIntVector((IntVector*)@_Ptr);
            }
        }

        internal static unsafe void ReleaseCodecMappingListGuard(std.CodecMappingListGuard* @_This)
        {
            var @_Ptr = (uint)*(int*)@_This;
            if (@_Ptr != 0)
            {
                @TidyCodecMappingList((CodecMappingList*)@_Ptr);
            }
        }

        /// <summary>
        /// The offset counts elements: shifting left by 2 multiplies by 4 bytes, so an offset of -2
        /// moves back 8 bytes.
        /// </summary>
        internal static unsafe std.MediaFormatVectorIterator* OffsetIterator(std.MediaFormatVectorIterator* @_This, 
            int @_Off)
        {
            *(int*)@_This = *(int*)@_This + (@_Off << 2);
            return @_This;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool AreIteratorsEqual(std.MediaFormatVectorConstIterator* @_Left, std.MediaFormatVectorConstIterator* @_Right)
        {
            return *(int*)@_Left == *(int*)@_Right;
        }

        /// <summary>
        /// Steps one 4-byte element forward, matching IncrementPointer on the non-const iterator.
        /// </summary>
        internal static unsafe std.MediaFormatVectorConstIterator* AdvanceIterator(std.MediaFormatVectorConstIterator* @_This)
        {
            *(int*)@_This = *(int*)@_This + 4;
            return @_This;
        }

        internal static unsafe clientsdk.media.CMediaFormat** DereferenceMediaFormatConstIterator(std.MediaFormatVectorConstIterator* @_This)
        {
            return (clientsdk.media.CMediaFormat**)*(int*)@_This;
        }

        internal static unsafe std.MediaFormatVectorConstIterator* InitMediaFormatConstIterator(std.MediaFormatVectorConstIterator* @_This, 
            clientsdk.media.CMediaFormat** @_Parg, std._Container_base0* @_Pvector)
        {
            *(int*)@_This = ((int)@_Parg);
            return @_This;
        }

        internal static unsafe std.MediaFormatAllocator* GetMediaFormatAllocator(std.MediaFormatVector* @_This)
        {
            return ((std.MediaFormatAllocator*)@_This);
        }

        internal static unsafe void ReleaseFormatRange(std.MediaFormatVector* @_This, clientsdk.media.CMediaFormat** @first,
            clientsdk.media.CMediaFormat** @last)
        {
        }

        internal static unsafe PayloadPairAllocator* GetPayloadPairAllocator(CodecMappingList* @_This)
        {
            return ((PayloadPairAllocator*)@_This);
        }

        internal static unsafe PayloadPairAllocator* GetPayloadPairAllocatorView(CodecMappingList* @_This)
        {
            return ((PayloadPairAllocator*)@_This);
        }

        internal static unsafe void ReserveVector(CodecMappingList* @_This, uint @_Newcapacity)
        {
            // The new block becomes both first and last, so the vector is empty with room for the
            // requested count. Elements are 32 bytes, so a capacity of 4 puts the end of storage
            // 128 bytes past the start. The previous three words are overwritten without being
            // read.
            var @_Newvec = @AllocatePayloadPairs((PayloadPairAllocator*)@_This, @_Newcapacity);
            (*(int*)@_This) = ((int)@_Newvec);
            (*(int*)((nint)@_This + 4)) = ((int)@_Newvec);
            (*(int*)((nint)@_This + 8)) = ((int)((nint)@_Newvec + (@_Newcapacity << 5)));
        }

        internal static unsafe void AssignVectorTagged(CodecMappingList* @_This,
            CodecMappingList* @_Right, std.false_type @tag)
        {
            std.forward_iterator_tag @iteratorTag = default(std.forward_iterator_tag);
            // Copies _Right's first-to-last range into _This through AssignPayloadPairRange;
            // unlike AssignVector, there is no self-assignment check before it.
            @AssignPayloadPairRange(@_This, *((int*)@_Right), *(int*)((nint)@_Right + 4), @iteratorTag);
        }

        internal static unsafe void MoveAssignVectorWithAllocator(CodecMappingList* @_This,
            CodecMappingList* @_Right, std._Equal_allocators @tag)
        {
            // Tidies _This, takes _Right's three words, and then zeroes them in _Right, the same
            // steal MoveAssignVector performs inside its check.
            @TidyCodecMappingList(@_This);
            *(int*)@_This = *(int*)@_Right;
            *(int*)((nint)@_This + 4) = *(int*)((nint)@_Right + 4);
            *(int*)((nint)@_This + 8) = *(int*)((nint)@_Right + 8);
            *(int*)@_Right = 0;
            *(int*)((nint)@_Right + 4) = 0;
            *(int*)((nint)@_Right + 8) = 0;
        }

        internal static unsafe PayloadPairAllocator* ReturnPayloadPairAllocator(PayloadPairAllocator* @_Left, PayloadPairAllocator* @_Al)
        {
            return @_Left;
        }

        internal static unsafe IntAllocator* GetIntAllocator(IntVector* @_This)
        {
            return ((IntAllocator*)@_This);
        }

        internal static unsafe IntAllocator* GetIntAllocatorView(IntVector* @_This)
        {
            return ((IntAllocator*)@_This);
        }

        internal static unsafe void ReleaseIntRange(IntVector* @_This,
            int* @first, int* @last)
        {
        }

        internal static unsafe void ReserveIntVector(IntVector* @_This, uint @_Newcapacity)
        {
            // Ints are 4 bytes, so a capacity of 10 puts the end of storage 40 bytes past the new
            // block, which also becomes both first and last.
            var @_Newvec = @AllocateInts((IntAllocator*)@_This, @_Newcapacity);
            (*(int*)@_This) = ((int)@_Newvec);
            (*(int*)((nint)@_This + 4)) = ((int)@_Newvec);
            (*(int*)((nint)@_This + 8)) = ((int)((nint)@_Newvec + (@_Newcapacity << 2)));
        }
    }
