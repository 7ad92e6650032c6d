using System;
using System.Runtime.InteropServices;
using std;

// The C runtime and standard-library helpers this assembly calls: operator new and delete, and the
// string assign and destructor behind std.NativeBuffer.
internal unsafe partial class Module1
{
    // A NativeBuffer holds its text as a pointer to a null-terminated copy and its length; a zeroed
    // buffer is the empty string.
    private struct StringRep
    {
        public sbyte* data;
        public int size;
    }

    public static void* @new(uint size)
    {
        return Marshal.AllocHGlobal((int)size).ToPointer();
    }

    public static void delete(void* pointer)
    {
        Marshal.FreeHGlobal((IntPtr)pointer);
    }

    public static void assign(NativeBuffer* s, sbyte* t)
    {
        int size = 0;
        while (t[size] != 0)
            size++;
        var data = (sbyte*)Marshal.AllocHGlobal(size + 1).ToPointer();
        Buffer.MemoryCopy(t, data, size + 1, size + 1);
        destroy(s);
        ((StringRep*)s)->data = data;
        ((StringRep*)s)->size = size;
    }

    public static void assign(NativeBuffer* s, NativeBuffer* t)
    {
        if (s == t)
            return;
        if (((StringRep*)t)->data == null)
            destroy(s);
        else
            assign(s, ((StringRep*)t)->data);
    }

    public static void destroy(NativeBuffer* s)
    {
        Marshal.FreeHGlobal((IntPtr)((StringRep*)s)->data);
        ((StringRep*)s)->data = null;
        ((StringRep*)s)->size = 0;
    }
}
