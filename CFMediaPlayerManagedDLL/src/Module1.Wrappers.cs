using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>Releases a native object a wrapper holds: the library's destructor, then the memory.</summary>
    internal static void ReleaseNativeObject(void* o) {
        if (o == null) return;
        DestroyObject(o);
        delete(o);
    }

    /// <summary>The SupportsAudio half of the file-writer relays: the target is the stub's GCHandle, as for the others.</summary>
    internal static void InvokeFileWriterSupportsAudio(void* targetOfInvocation, bool* supportsAudio) {
        var handle = (GCHandle)new System.IntPtr(targetOfInvocation);
        ((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallSupportsAudio(supportsAudio);
    }
}
