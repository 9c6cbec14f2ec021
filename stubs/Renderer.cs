// Stand-in for the native Direct3D 11 renderer and frame conversion used by the WPF renderers.
using System;
using clientsdk.media;

internal static unsafe partial class NativeMethods
{
    internal static void D3D11RendererRelease(CD3D11Renderer* renderer) { throw new NotImplementedException(); }
}
