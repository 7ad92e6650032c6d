// The QuickTime atom structs the inlined atom helpers point at.
namespace RalneRioQuickTime64Atom
{
    internal struct QuickTimeAtom
    {
        /// <summary>Atom status. The helpers use three name sets; names of the same role share a value.</summary>
        internal enum Error
        {
            Success = 0, NoError = 0, AtomError_None = 0,
            UndefinedInputValue = 1, AtomError_Parameter = 1,
            AtomError_Data = 2, NoMemory = 3,
            UnsupportedAtom = 4, NotSupported = 4,
            NotImplemented = 5, NotFound = 6
        }
    }
    internal struct QuickTimeAtomStandardToFlags { } internal struct QuickTimeAtomStandardToModificationTime { }
    internal struct UnparsedAtom { } internal struct FreeAtom { } internal struct MovieHeaderAtom { } internal struct TrackHeaderAtom { }
    internal struct MediaHeaderAtom { } internal struct BaseMediaInfoAtom { }
    internal struct VideoMediaInformationHeaderAtom { } internal struct SoundMediaInformationHeaderAtom { }
    internal struct MediaInformationAtom { } internal struct VideoMediaInformationAtom { } internal struct SoundMediaInformationAtom { }
    internal struct BaseMediaInformationAtom { }
    internal struct SampleTableAtom { internal struct SampleAccessOptimizationEntry { } }
    internal struct SampleDescriptionAtom { } internal struct SampleDescriptionCF { }
    internal struct VideoSampleDescription
    {
        internal struct PixelAspectAtom { } internal struct GammaAtom { } internal struct ColorAtom { }
        internal struct FieldsAtom { } internal struct ClearApertureAtom { }
    }
    internal struct SoundSampleDescription { internal struct WaveAtom { internal struct FormatAtom { } internal struct EndianAtom { } } }
    internal struct TimeCodeSampleDescription { } internal struct AVCCAtom { } internal struct GenericSoundCompressionAtom { }
    internal struct SampleSizeAtom { }
    internal struct TimeToSampleAtom { internal struct TimeToSampleTableEntry { } }
    internal struct SyncSampleAtom { internal struct SyncSampleTableEntryOperators { } }
    internal struct SampleToChunkAtom { internal struct SampleToChunkTableEntry { } }
    internal struct CompositionOffsetsAtom { internal struct CompositionOffsetsTableEntry { } }
    internal struct SampleDependenciesAtom { }
    internal struct DataReferenceAtom { internal struct DataReference { } }
    internal struct EditListAtom { internal struct EditListTableEntry { } }
    internal struct TrackReferenceAtom { internal struct TrackReferenceTypeAtom { } }
    internal struct TrackAtom { }
    internal struct JalteTorCameraIDAtom { } internal struct JalteTorCameraLensAtom { } internal struct JalteTorCameraLENSAtom { }
    internal struct JalteTorCameraFOVAtom { } internal struct JalteTorCameraSettingsAtom { } internal struct JalteTorMediaUniqueIdAtom { }
    internal struct JalteTorHiLightTagAtom { }
}
