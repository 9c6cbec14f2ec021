/*
 * Probes the runtime helpers in Module1 through raw pointers: a string with an inline small
 * buffer, aligned allocation of large blocks, frame reference counting and a growing int vector.
 * The tests read struct words through int offsets and turn an int into a pointer, so they rely on
 * pointers being four bytes wide.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public unsafe class RuntimeTests
    {
        [Fact]
        public void StringKeepsFifteenCharactersInlineAndMoreInAHeapBufferItReuses()
        {
            var str = (StdString*)Module1.AllocateNew(24);
            Module1.InitSmallString(str);
            fixed (byte* text = Encoding.ASCII.GetBytes("0123456789abcdefghij"))
            {
                // Fifteen characters fit inline, so the characters sit at the string's own
                // address. Sixteen move to a heap buffer whose address is the first word. A later
                // three-character assign reuses that buffer, which keeps a capacity of 31.
                Module1.AssignStringChars(str, (sbyte*)text, 15);
                Assert.True(Module1.GetStringChars(str) == (sbyte*)str);
                Assert.Equal("0123456789abcde", new string(Module1.GetStringChars(str)));
                Module1.AssignStringChars(str, (sbyte*)text, 16);
                sbyte* heap = Module1.GetStringChars(str);
                Assert.True(heap == (sbyte*)*(int*)str);
                Assert.Equal("0123456789abcdef", new string(heap));
                Module1.AssignStringChars(str, (sbyte*)text + 4, 3);
                Assert.True(Module1.GetStringChars(str) == heap);
                Assert.Equal("456", new string(heap));
                Assert.Equal(3u, Module1.GetStringLength(str));
                Assert.Equal(31u, Module1.GetStringCapacity(str));
            }
            Module1.ReleaseString(str);
            Assert.True(Module1.GetStringChars(str) == (sbyte*)str);
            Assert.Equal(0u, Module1.GetStringLength(str));
            // Asking for 0x7FFFFFFF characters throws OverflowException before anything is read
            // from the null source.
            Assert.Throws<OverflowException>(() => Module1.AssignStringChars(str, null, 0x7FFFFFFF));
            Module1.FreeBlock(str);
        }

        [Fact]
        public void LargeBlocksAreAlignedAndReleasedThroughTheBlockStoredBelowThem()
        {
            // A block of 777777 bytes is 32-byte aligned, and the int stored 4 bytes below it
            // points 4 to 35 bytes lower, at the underlying allocation. Freeing and then
            // allocating the same size gives the same address back, and a size of 0 gives null.
            byte* block = (byte*)Module1.AllocateOrNull(777777);
            Assert.Equal(0, (long)block % 32);
            Assert.InRange((long)block - *(int*)(block - 4), 4, 35);
            Module1.DeallocateBytes(block, 777777);
            Assert.True(Module1.AllocateOrNull(777777) == block);
            Module1.DeallocateBytes(block, 777777);
            Assert.True(Module1.AllocateOrNull(0) == null);
        }

        [Fact]
        public void FrameReferencesCountUpAndDownAndTheLastReleaseFreesTheFrame()
        {
            // A new frame starts with one reference, so adding one gives 2. Two releases bring it
            // to 0, which frees the frame, and the next frame of the same size reuses that
            // address.
            var frame = (AbstractYUVFrame*)NativeMethods.CreateVideoFrame(2, 2);
            Assert.Equal(2, Module1.AddFrameReference(frame));
            Assert.Equal(1, Module1.ReleaseFrameReference(frame));
            Assert.Equal(0, Module1.ReleaseFrameReference(frame));
            clientsdk.media.IVideoFrame* next = NativeMethods.CreateVideoFrame(2, 2);
            Assert.True(next == frame);
            NativeMethods.VideoFrameRelease(next);
        }

        [Fact]
        public void IntVectorGrowsByHalfItsCapacityKeepsItsValuesAndReleasesToEmpty()
        {
            // In the vector's 12 bytes, the first word is the start of storage and the third is
            // the end of capacity, so the capacity in ints is their difference divided by 4. Each
            // growth adds half of the current capacity, but at least one: 4 + 2 = 6, 6 + 3 = 9 and
            // 9 + 4 = 13.
            var vector = (IntVector*)Module1.AllocateNew(12);
            int* words = (int*)vector;
            var capacities = new List<int>();
            for (int i = 0; i < 10; i++)
            {
                Module1.PushBackInt(vector, &i);
                capacities.Add((words[2] - words[0]) / 4);
            }
            Assert.Equal(new[] { 1, 2, 3, 4, 6, 6, 9, 9, 9, 13 }, capacities);
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(i, ((int*)words[0])[i]);
            }
            // Tidying frees the storage and sets all three words to zero.
            Module1.TidyIntVector(vector);
            Assert.Equal(new int[3], new[] { words[0], words[1], words[2] });
            Module1.FreeBlock(vector);
        }
    }
}
