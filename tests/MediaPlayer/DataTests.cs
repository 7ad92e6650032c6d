using System;
using System.Collections;
using CFMediaPlayerLib;
using CFMediaPlayerManagedDLL;
using Xunit;

namespace Tests.MediaPlayer
{
    public unsafe class DataTests
    {
        private sealed class Unserializable { }

        [Fact]
        public void ImporterUserDataIsMadeFromACameraMetadataBlob()
        {
            byte[] blob = { 9, 8, 7, 6, 1, 2, 3 };
            using (var userData = new CFMediaPlayerImporterUserDataManaged())
            {
                fixed (byte* p = blob)
                {
                    Assert.Equal(5, userData.InitManagedToRalneRioActiveMetadata(p, 0));
                    Assert.False(userData.IsValid());
                    Assert.Equal(0, userData.InitManagedToRalneRioActiveMetadata(p, (ulong)blob.Length));
                    Assert.Equal(8, userData.InitManagedToRalneRioActiveMetadata(p, (ulong)blob.Length));
                }
                Assert.True(userData.IsValid());
            }
        }

        [Fact]
        public void SerializationObjectRoundTripsAnArrayList()
        {
            var list = new ArrayList { "clip.mp4", 42, 2.5, new DateTime(2026, 12, 18) };
            using (var serialized = new CFMediaPlayerSerializationObjectManaged())
            {
                Assert.Equal(0, serialized.InitManaged(list));
                Assert.Equal(8, serialized.InitManaged(list));
                list.Clear();
                ArrayList back = null;
                Assert.Equal(0, serialized.GetArrayList(ref back));
                Assert.Equal(new object[] { "clip.mp4", 42, 2.5, new DateTime(2026, 12, 18) }, back.ToArray());
                Assert.Equal(0, serialized.DebugOutput());
            }
            using (var unserializable = new CFMediaPlayerSerializationObjectManaged())
            {
                Assert.Equal(2, unserializable.InitManaged(new ArrayList { new Unserializable() }));
                ArrayList none = null;
                Assert.Equal(1, unserializable.GetArrayList(ref none));
            }
        }

        [Fact]
        public void ClipboardEntriesAndStoryboardSourcesAreAdoptedAndReleased()
        {
            CFMediaPlayerClipboardRepresentationPlayListEntry* entry = NativeObjects.CreateClipboardPlayListEntry();
            CFMediaPlayerClipboardRepresentationPlayListEntryTransition* transition = NativeObjects.CreateClipboardPlayListEntryTransition();
            var entryClip = new CFMediaPlayerClipboardRepresentationPlayListEntryManaged();
            var transitionClip = new CFMediaPlayerClipboardRepresentationPlayListEntryTransitionManaged();
            Assert.Equal(0, entryClip.InitManaged(&entry));
            Assert.Equal(0, transitionClip.InitManaged(&transition));
            Assert.True(entry == null && transition == null);
            CFMediaPlayerClipboardRepresentationPlayListEntry* lent;
            Assert.Equal(0, entryClip.GetUnmanaged(&lent));
            entryClip.Dispose();
            transitionClip.Dispose();
            Assert.Equal(1, entryClip.GetUnmanaged(&lent));

            var sources = new IDisposable[] {
                new CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleAudioManaged(),
                new CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleSilenceManaged(),
                new CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVideoManaged(),
                new CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleOnStoryboardTrackManaged(),
                new CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualSolidColorManaged(),
                new CFMediaPlayerPlayListAssetEditingStoryboardTransitionVisualManaged(),
            };
            foreach (var source in sources) source.Dispose();
            using (new CFMediaPlayerPlayListDeserializerManaged()) { }
        }
    }
}
