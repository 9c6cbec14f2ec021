// Stand-in for the native Direct3D 11 renderer and frame conversion used by the WPF renderers.
// The renderer draws into a BGRA surface it owns (no device, nothing reaches a screen); the frame
// allocator converts I420 frames to BGRA into the caller's buffer.
using System;
using clientsdk.media;

internal static unsafe partial class NativeMethods
{
    internal static CD3D11Renderer* D3D11RendererCreate()
    {
        return (CD3D11Renderer*)Module1.AllocateNew((uint)sizeof(CD3D11Renderer));
    }

    /// <summary>
    /// Draws the frame into the surface, made anew at the frame's size when it has none or another
    /// size; returns the surface and gives the frame size.
    /// </summary>
    internal static void* D3D11RendererRender(CD3D11Renderer* renderer, IVideoFrame* frame, int* width, int* height)
    {
        *width = (int)VideoFrameWidth(frame, 0);
        *height = (int)VideoFrameHeight(frame, 0);
        if (renderer->surface == 0 || renderer->width != *width || renderer->height != *height)
        {
            D3D11RendererRelease(renderer);
            renderer->surface = (int)Module1.AllocateNew((uint)(*width * *height * 4));
            renderer->width = *width;
            renderer->height = *height;
        }
        ConvertI420ToBgra(frame, (byte*)renderer->surface, *width * 4);
        return (void*)renderer->surface;
    }

    /// <summary>
    /// Releases the renderer's surface (its device resources); the next render makes a new one.
    /// </summary>
    internal static void D3D11RendererRelease(CD3D11Renderer* renderer)
    {
        Module1.FreeBlock((void*)renderer->surface);
        renderer->surface = 0;
    }

    internal static void D3D11RendererDelete(CD3D11Renderer* renderer)
    {
        D3D11RendererRelease(renderer);
        Module1.FreeBlock(renderer);
    }

    internal static galdevia.CVideoFrameAllocator* VideoFrameAllocatorCreate()
    {
        return (galdevia.CVideoFrameAllocator*)Module1.AllocateNew((uint)sizeof(galdevia.CVideoFrameAllocator));
    }

    internal static void VideoFrameAllocatorRelease(galdevia.CVideoFrameAllocator* allocator)
    {
        Module1.FreeBlock(allocator);
    }

    /// <summary>
    /// Converts the frame to BGRA into buffer, whose rows are stride bytes apart.
    /// </summary>
    internal static void VideoFrameAllocatorConvert(galdevia.CVideoFrameAllocator* allocator, IVideoFrame* frame, byte* buffer, int stride)
    {
        ConvertI420ToBgra(frame, buffer, stride);
    }

    /// <summary>
    /// BT.601 studio range YUV to full range BGRA, one chroma sample for each 2x2 block of pixels.
    /// </summary>
    private static void ConvertI420ToBgra(IVideoFrame* frame, byte* buffer, int stride)
    {
        uint width = VideoFrameWidth(frame, 0), height = VideoFrameHeight(frame, 0), chromaWidth = VideoFrameWidth(frame, 1);
        byte* y = VideoFramePlane(frame, 0), u = VideoFramePlane(frame, 1), v = VideoFramePlane(frame, 2);
        for (uint row = 0; row < height; row++)
        {
            byte* pixel = buffer + row * stride;
            for (uint column = 0; column < width; column++, pixel += 4)
            {
                int luma = 298 * (y[row * width + column] - 16) + 128;
                uint chroma = row / 2 * chromaWidth + column / 2;
                int cb = u[chroma] - 128, cr = v[chroma] - 128;
                pixel[0] = Clamp((luma + 516 * cb) >> 8);
                pixel[1] = Clamp((luma - 100 * cb - 208 * cr) >> 8);
                pixel[2] = Clamp((luma + 409 * cr) >> 8);
                pixel[3] = 255;
            }
        }
    }

    private static byte Clamp(int value)
    {
        return (byte)(value < 0 ? 0 : value > 255 ? 255 : value);
    }
}
