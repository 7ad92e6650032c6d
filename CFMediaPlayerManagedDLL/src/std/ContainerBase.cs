using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 28)]
  [MiscellaneousBits(64)]
  [NativeCppClass]
  [DebugInfoInPDB]
  [UnsafeValueType]
  public struct ContainerBase
  {
    [SpecialName]
    public static unsafe void CopyFrom(ContainerBase* self, ContainerBase* other) { Module1.AssignString(self, other); }
    [SpecialName]
    public static unsafe void Release(ContainerBase* self) { Module1.ReleaseString(self); }
  }
}
