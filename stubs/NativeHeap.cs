// Stand-in for the native heap (operator new/delete). Module1 keeps native pointers in 4-byte
// slots, so every block comes from one arena mapped below 2 GiB.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    private const int PROT_READ_WRITE = 3;
    private const int MAP_PRIVATE_ANONYMOUS = 0x22;
    private const int MAP_NORESERVE = 0x4000;
    private const int MAP_32BIT = 0x40;
    private const int MAP_FIXED_NOREPLACE = 0x100000;
    private const long ArenaSize = 1L << 29;
    private const uint HeaderSize = 16;

    [DllImport("libc", EntryPoint = "mmap")]
    private static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    [DllImport("libc", EntryPoint = "munmap")]
    private static extern int munmap(IntPtr address, UIntPtr length);

    private static readonly object s_heapLock = new object();
    private static readonly Dictionary<uint, Stack<IntPtr>> s_freeBlocks = new Dictionary<uint, Stack<IntPtr>>();
    private static byte* s_arenaNext;
    private static byte* s_arenaEnd;

    private static byte* MapArena()
    {
        // The first free hint below 2 GiB; Mono keeps some code near 0x40000000.
        foreach (long hint in new long[] { 0x10000000, 0x50000000 })
        {
            IntPtr arena = mmap(new IntPtr(hint), new UIntPtr((ulong)ArenaSize), PROT_READ_WRITE,
                MAP_PRIVATE_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE, -1, IntPtr.Zero);
            if (arena != new IntPtr(-1) && (long)arena + ArenaSize <= int.MaxValue)
            {
                return (byte*)arena;
            }
            if (arena != new IntPtr(-1))
            {
                munmap(arena, new UIntPtr((ulong)ArenaSize));
            }
        }
        // x86-64 only: the kernel places the mapping in the first 2 GiB.
        IntPtr low = mmap(IntPtr.Zero, new UIntPtr((ulong)ArenaSize), PROT_READ_WRITE,
            MAP_PRIVATE_ANONYMOUS | MAP_NORESERVE | MAP_32BIT, -1, IntPtr.Zero);
        if (low == new IntPtr(-1) || (long)low + ArenaSize > int.MaxValue)
        {
            throw new OutOfMemoryException("No native heap below 2 GiB could be mapped.");
        }
        return (byte*)low;
    }

    /// <summary>
    /// Returns a zeroed block of at least size bytes. Freed blocks are reused for requests of the
    /// same rounded size.
    /// </summary>
    internal static void* AllocateNew(uint size)
    {
        uint rounded = size <= 4096 ? (size + 15) & ~15u : (size + 4095) & ~4095u;
        if (rounded == 0)
        {
            rounded = 16;
        }
        byte* block;
        lock (s_heapLock)
        {
            if (s_arenaNext == null)
            {
                s_arenaNext = MapArena();
                s_arenaEnd = s_arenaNext + ArenaSize;
            }
            if (s_freeBlocks.TryGetValue(rounded, out Stack<IntPtr> free) && free.Count > 0)
            {
                block = (byte*)free.Pop();
            }
            else
            {
                if (s_arenaEnd - s_arenaNext < rounded + HeaderSize)
                {
                    // When the arena is full, this stub throws OutOfMemoryException, where
                    // operator new throws std::bad_alloc.
                    throw new OutOfMemoryException("The native heap is exhausted.");
                }
                block = s_arenaNext + HeaderSize;
                s_arenaNext += rounded + HeaderSize;
            }
        }
        *(uint*)(block - HeaderSize) = rounded;
        // Each block is zeroed before it is returned, unlike operator new, which leaves the
        // contents of a new block indeterminate.
        for (uint offset = 0; offset < rounded; offset += 8)
        {
            *(long*)(block + offset) = 0;
        }
        return block;
    }

    internal static void FreeBlock(void* pointer)
    {
        if (pointer == null)
        {
            return;
        }
        uint rounded = *(uint*)((byte*)pointer - HeaderSize);
        lock (s_heapLock)
        {
            if (!s_freeBlocks.TryGetValue(rounded, out Stack<IntPtr> free))
            {
                s_freeBlocks[rounded] = free = new Stack<IntPtr>();
            }
            free.Push((IntPtr)pointer);
        }
    }

    /// <summary>
    /// Sized operator delete.
    /// </summary>
    internal static void delete(void* pointer, uint size)
    {
        FreeBlock(pointer);
    }

    internal static void* AllocateBlock(uint size)
    {
        return AllocateNew(size);
    }

    internal static void FreeHeapBlock(uint block)
    {
        FreeBlock((void*)block);
    }
}
