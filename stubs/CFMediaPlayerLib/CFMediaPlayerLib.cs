// Stand-in for the maker's native media-player library (CFMediaPlayerLibCS), compiled into CFMediaPlayerManagedDLL's
// assembly. A plain stand-in: it decodes, renders and encodes nothing. Each native object lives in
// unmanaged memory (the block a wrapper allocates, or one allocated here for the objects the library
// hands out), setters store, getters return what was stored or what follows from it, create and
// destroy pair up, counts follow adds and removes. Status codes are CFMediaPlayerError.Type values:
// 0 ok, 2 a bad argument, 6 nothing to work on. Each function here does what the wrapper method that
// calls it does, and is named for it (SetPlaySpeed calls SetPlayerPlaySpeed, for instance).
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

internal unsafe partial class Module1
{
    internal const int KindPlayer = 1, KindImage = 2, KindStoryboard = 3, KindEntryVisual = 4, KindEntryAudible = 5,
        KindTransition = 6, KindStringAttribute = 7, KindStoryboardControl = 8, KindExporter = 9, KindWriter = 10,
        KindWriterStub = 11, KindAudiblizer = 12, KindUserData = 13, KindSerialization = 14, KindClipboard = 15;

    private const CFMediaPlayerError.Type Ok = CFMediaPlayerError.Type.NoError, BadArgument = CFMediaPlayerError.Type.ArgBadOrNull,
        Nothing = CFMediaPlayerError.Type.NotInitialized;

    // Every object starts with its kind; the state of each kind follows it.
    [StructLayout(LayoutKind.Sequential)]
    private struct PlayerState {
        public int Kind, PlaySpeed; public double PlayHead; public uint FrameIndex; public int LoopType, Resolution;
        public uint QueueDepth, CancelThreshold, TargetImages, MaxTitles, PreparedTitles, VideoRefreshes, AudioRefreshes;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct RampNode { public double Position, Value; }

    /// <summary>A play-list entry, visual or audible: ramp nodes (opacity or gain), fades and the media's own figures.</summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct EntryState {
        public int Kind, AutoFit; public double X, Y, Opacity, FadeIn, FadeOut, Parallax, ScaleH, ScaleV;
        public uint Frames, Rate, Scale, Streams, SampleRate, Duration;
        public RampNode* Nodes; public uint NodeCount, NodeCapacity;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct StringAttributeState { public int Kind, Outlined; public float Height, OutlineWidth, Kerning, Baseline; }

    [StructLayout(LayoutKind.Sequential)]
    private struct WriterState {
        public int Kind, Format, PixelFormat, EncodedFormat; public uint Flags; public int Quality, AudioBitDepth;
        public uint AudioChannels, AudioTracks; public int AudioEndian; public uint Bitrate, GopLength; public int Resolution, SwapChannels;
    }

    private const int ExporterExportAudioOffset = 1146;
    private const int StoryboardControlStateOffset = 128;

    private static int KindOf(void* o) { return *(int*)o; }

    private static T* Construct<T>(void* block, int size, int kind) where T : unmanaged {
        if (block == null) return null;
        for (int i = 0; i < size; i++) ((byte*)block)[i] = 0;
        *(int*)block = kind;
        return (T*)block;
    }

    /// <summary>The native destructor: releases what the object owns (ramp nodes, copied data); the block itself stays for delete.</summary>
    internal static void DestroyObject(void* o) {
        if (o == null) return;
        switch (KindOf(o)) {
            case KindEntryVisual:
            case KindEntryAudible:
                if (((EntryState*)o)->Nodes != null) delete(((EntryState*)o)->Nodes);
                ((EntryState*)o)->Nodes = null;
                break;
            case KindUserData:
            case KindSerialization:
                if (*(void**)((byte*)o + 8) != null) delete(*(void**)((byte*)o + 8));
                *(void**)((byte*)o + 8) = null;
                break;
        }
        *(int*)o = 0;
    }

    internal static void DestroyPlayer(CFMediaPlayer* p) { DestroyObject(p); }
    internal static void DestroyStringAttribute(CFMediaPlayerStringAttribute* a) { DestroyObject(a); }
    internal static void DestroySerializationObject(CFMediaPlayerSerializationObject* o) { DestroyObject(o); }
    internal static void DestroyRalneRioMetadata(CFMediaPlayerClipboardRepresentationRalneRioMetadata* c) { DestroyObject(c); }
    internal static void DestroyPlayListEntry(CFMediaPlayerClipboardRepresentationPlayListEntry* c) { DestroyObject(c); }
    internal static void DestroyPlayListEntryTransition(CFMediaPlayerClipboardRepresentationPlayListEntryTransition* c) { DestroyObject(c); }

    // ---- Player --------------------------------------------------------------------------------
    private static int rendererUsers;

    internal static CFMediaPlayer* CreatePlayer(CFMediaPlayer* block) {
        PlayerState* p = Construct<PlayerState>(block, 1424, KindPlayer);
        p->PlaySpeed = 1;
        return (CFMediaPlayer*)p;
    }

    private static PlayerState* P(CFMediaPlayer* p) { return (PlayerState*)p; }

    internal static CFMediaPlayerError.Type SetPlayerPlaySpeed(CFMediaPlayer* p, int speed) { P(p)->PlaySpeed = speed; return Ok; }
    internal static CFMediaPlayerError.Type GetPlayerPlaySpeed(CFMediaPlayer* p, int* speed) { if (speed == null) return BadArgument; *speed = P(p)->PlaySpeed; return Ok; }

    // The player has no play list attached, so there is no rate, size or frame to report.
    internal static CFMediaPlayerError.Type GetPlayerPlayListRateAndScale(CFMediaPlayer* p, uint* rate, uint* scale) { return Nothing; }
    internal static CFMediaPlayerError.Type GetPlayerPlayListFrameDimensions(CFMediaPlayer* p, uint* width, uint* height) { return Nothing; }
    internal static CFMediaPlayerError.Type RenderPlayerFrame(CFMediaPlayer* p, double x, double y, uint side, CFMediaPlayerEnums.RenderRequirements rr, double* r, double* g, double* b, bool linear) { return Nothing; }

    internal static CFMediaPlayerError.Type SetPlayerNormalizedPlayHeadLocation(CFMediaPlayer* p, double location, bool notify) {
        if (!(location >= 0.0 && location <= 1.0)) return BadArgument;
        P(p)->PlayHead = location;
        return Ok;
    }

    internal static CFMediaPlayerError.Type GetPlayerNormalizedPlayHeadLocation(CFMediaPlayer* p, double* location) { if (location == null) return BadArgument; *location = P(p)->PlayHead; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerFrameIndexPlayHeadLocation(CFMediaPlayer* p, uint frameIndex, bool notify) { P(p)->FrameIndex = frameIndex; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerLoopType(CFMediaPlayer* p, CFMediaPlayer.CFMediaPlayerLoopType loopType) { P(p)->LoopType = (int)loopType; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerResolution(CFMediaPlayer* p, CFMediaPlayerEnums.Resolution resolution) { P(p)->Resolution = (int)resolution; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerAsyncRenderPipelineQueueDepth(CFMediaPlayer* p, uint queueDepth) { P(p)->QueueDepth = queueDepth; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerAsyncFailureCancelThreshold(CFMediaPlayer* p, uint threshold) { P(p)->CancelThreshold = threshold; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerTargetImageQuantity(CFMediaPlayer* p, uint quantity) { P(p)->TargetImages = quantity; return Ok; }

    /// <summary>Nothing is decoded, so no images are held to flush.</summary>
    internal static CFMediaPlayerError.Type FlushPlayerAvailableImages(CFMediaPlayer* p) { return Ok; }

    /// <summary>The image manager should hold one image for each render the pipeline has in flight, plus the one shown.</summary>
    internal static CFMediaPlayerError.Type GetPlayerRecommendedTargetImageQuantity(CFMediaPlayer* p, uint* quantity) { if (quantity == null) return BadArgument; *quantity = P(p)->QueueDepth + 1; return Ok; }

    internal static CFMediaPlayerError.Type PreparePlayerTitles(CFMediaPlayer* p) { P(p)->PreparedTitles = P(p)->MaxTitles; return Ok; }
    internal static CFMediaPlayerError.Type ClearPlayerTitles(CFMediaPlayer* p) { P(p)->PreparedTitles = 0; return Ok; }
    internal static CFMediaPlayerError.Type SetPlayerMaxPrerenderedTitles(CFMediaPlayer* p, uint maxTitles) {
        P(p)->MaxTitles = maxTitles;
        if (P(p)->PreparedTitles > maxTitles) P(p)->PreparedTitles = maxTitles;
        return Ok;
    }
    internal static CFMediaPlayerError.Type GetPlayerMaxPrerenderedTitles(CFMediaPlayer* p, uint* maxTitles) { if (maxTitles == null) return BadArgument; *maxTitles = P(p)->MaxTitles; return Ok; }
    internal static CFMediaPlayerError.Type RefreshPlayerVideo(CFMediaPlayer* p, bool refresh) { P(p)->VideoRefreshes++; return Ok; }
    internal static CFMediaPlayerError.Type RefreshPlayerAudio(CFMediaPlayer* p, bool refresh) { P(p)->AudioRefreshes++; return Ok; }
    internal static CFMediaPlayerError.Type ClearPlayerVideo(CFMediaPlayer* p) { P(p)->VideoRefreshes = 0; return Ok; }
    internal static CFMediaPlayerError.Type ClosePlayerFiles(CFMediaPlayer* p) { return Ok; }

    // No notification request can be added through the wrappers, so removing them all leaves none.
    internal static CFMediaPlayerError.Type RemoveAllPlayerNormalizedPlayHeadLocationNotificationRequests(CFMediaPlayer* p) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllPlayerFrameIndexPlayHeadLocationNotificationRequests(CFMediaPlayer* p) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllPlayerPlaybackStoppedInternallyNotificationRequests(CFMediaPlayer* p) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllPlayerPlayListUIControls(CFMediaPlayer* p) { return Ok; }
    internal static CFMediaPlayerError.Type CallPlayerPlayHeadLocationCallbacks(CFMediaPlayer* p) { return Ok; }

    internal static CFMediaPlayerError.Type InitializeRenderer() { System.Threading.Interlocked.Increment(ref rendererUsers); return Ok; }
    internal static CFMediaPlayerError.Type ShutdownRenderer() {
        if (System.Threading.Interlocked.Decrement(ref rendererUsers) >= 0) return Ok;
        System.Threading.Interlocked.Increment(ref rendererUsers);
        return Nothing;
    }

    /// <summary>White-balance gains that make the sampled colour neutral, relative to green.</summary>
    internal static CFMediaPlayerError.Type ConvertColorComponents(double r, double g, double b, double* wr, double* wg, double* wb) {
        if (wr == null || wg == null || wb == null || !(r > 0.0) || !(g > 0.0) || !(b > 0.0)) return BadArgument;
        *wr = g / r; *wg = 1.0; *wb = g / b;
        return Ok;
    }

    // ---- Platform support ------------------------------------------------------------------------
    private static bool playbackReady, openGLReady;

    internal static void InitializeMediaFoundationSupport() { playbackReady = true; }
    internal static void TerminateMediaFoundationSupport() { playbackReady = false; }
    internal static bool IsMediaFoundationSupportPresentAndInitialized() { return playbackReady; }
    internal static void InitializeQuickTimeSupport() { openGLReady = true; }
    internal static void TerminateQuickTimeSupport() { openGLReady = false; }
    internal static bool IsQuickTimeSupportPresentAndInitialized() { return openGLReady; }

    // ---- Images and play lists ---------------------------------------------------------------------
    internal static CFMediaPlayerImage* CreateImage(CFMediaPlayerImage* block) { return (CFMediaPlayerImage*)Construct<byte>(block, 136, KindImage); }

    /// <summary>Records what was asked for (file, frame, size, format) in the image; nothing is decoded.</summary>
    internal static CFMediaPlayerError.Type ImportImage(std.ContainerBase* fileName, uint frameIndex, uint width, uint height, CFMediaPlayerEnums.ColorSpace cs, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerImage* img) {
        if (fileName == null || img == null) return BadArgument;
        if (!File.Exists(new string(GetStringData(fileName)))) return Nothing;
        uint* f = (uint*)img;
        f[1] = width; f[2] = height; f[3] = (uint)cs; f[4] = (uint)bd; f[5] = frameIndex;
        return Ok;
    }

    internal static CFMediaPlayerError.Type ImportImageWithUserData(std.ContainerBase* fileName, uint frameIndex, uint width, uint height, CFMediaPlayerEnums.ColorSpace cs, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerImporterUserData* userData, CFMediaPlayerImage* img) {
        return ImportImage(fileName, frameIndex, width, height, cs, bd, img);
    }

    // Rendering is not stood in for.
    internal static CFMediaPlayerError.Type RenderPlayListFrame2(CFMediaPlayerPlayList* pl, uint frame, CFMediaPlayerEnums.ColorSpace cs, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerEnums.RenderRequirements rr, CFMediaPlayerImage* img) { return CFMediaPlayerError.Type.FeatureNotYetImplemented; }
    internal static CFMediaPlayerError.Type RenderPlayListTime(CFMediaPlayerPlayList* pl, double location, CFMediaPlayerEnums.ColorSpace cs, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerEnums.RenderRequirements rr, CFMediaPlayerImage* img) { return CFMediaPlayerError.Type.FeatureNotYetImplemented; }

    /// <summary>A storyboard play list of the given frame size, rate/scale, audio rate and pixel aspect; none without a size or rate.</summary>
    internal static CFMediaPlayerPlayListStoryboard* CreateStoryboardFromParameters(uint width, uint height, uint rate, uint scale, uint audioRate, double pixelAspect) {
        if (width == 0 || height == 0 || rate == 0 || scale == 0 || !(pixelAspect > 0.0)) return null;
        uint* s = (uint*)Construct<byte>(AllocateMemory(32), 32, KindStoryboard);
        s[1] = width; s[2] = height; s[3] = rate; s[4] = scale; s[5] = audioRate;
        *(double*)(s + 6) = pixelAspect;
        return (CFMediaPlayerPlayListStoryboard*)s;
    }

    // ---- Play-list entries -------------------------------------------------------------------------
    private static EntryState* E(void* e) { return (EntryState*)e; }

    private static bool IsUnit(double v) { return v >= 0.0 && v <= 1.0; }

    private static CFMediaPlayerError.Type AddNode(EntryState* e, double position, double value) {
        if (!IsUnit(position) || !IsUnit(value)) return BadArgument;
        if (e->NodeCount == e->NodeCapacity) {
            uint capacity = e->NodeCapacity == 0 ? 4 : e->NodeCapacity * 2;
            RampNode* grown = (RampNode*)AllocateMemory(capacity * (uint)sizeof(RampNode));
            for (uint i = 0; i < e->NodeCount; i++) grown[i] = e->Nodes[i];
            if (e->Nodes != null) delete(e->Nodes);
            e->Nodes = grown; e->NodeCapacity = capacity;
        }
        // Nodes are kept in position order.
        uint at = e->NodeCount;
        while (at > 0 && e->Nodes[at - 1].Position > position) { e->Nodes[at] = e->Nodes[at - 1]; at--; }
        e->Nodes[at].Position = position; e->Nodes[at].Value = value;
        e->NodeCount++;
        return Ok;
    }

    private static CFMediaPlayerError.Type SetNode(EntryState* e, uint index, double position, double value, bool setPosition) {
        if (index >= e->NodeCount || !IsUnit(value) || setPosition && !IsUnit(position)) return BadArgument;
        if (setPosition) {
            RemoveNode(e, index);
            return AddNode(e, position, value);
        }
        e->Nodes[index].Value = value;
        return Ok;
    }

    private static CFMediaPlayerError.Type GetNode(EntryState* e, uint index, double* position, double* value) {
        if (index >= e->NodeCount || position == null || value == null) return BadArgument;
        *position = e->Nodes[index].Position; *value = e->Nodes[index].Value;
        return Ok;
    }

    private static CFMediaPlayerError.Type RemoveNode(EntryState* e, uint index) {
        if (index >= e->NodeCount) return BadArgument;
        for (uint i = index; i + 1 < e->NodeCount; i++) e->Nodes[i] = e->Nodes[i + 1];
        e->NodeCount--;
        return Ok;
    }

    private static CFMediaPlayerError.Type NodeCount(EntryState* e, uint* count) { if (count == null) return BadArgument; *count = e->NodeCount; return Ok; }

    /// <summary>The ramp's value at a position: linear between nodes, held flat outside them, 1 without nodes.</summary>
    private static CFMediaPlayerError.Type RampValue(EntryState* e, double position, double* value) {
        if (value == null || !IsUnit(position)) return BadArgument;
        RampNode* n = e->Nodes;
        uint c = e->NodeCount;
        if (c == 0) *value = 1.0;
        else if (position <= n[0].Position) *value = n[0].Value;
        else if (position >= n[c - 1].Position) *value = n[c - 1].Value;
        else {
            uint i = 1;
            while (n[i].Position < position) i++;
            double span = n[i].Position - n[i - 1].Position;
            *value = span == 0.0 ? n[i].Value : n[i - 1].Value + (n[i].Value - n[i - 1].Value) * (position - n[i - 1].Position) / span;
        }
        return Ok;
    }

    private static CFMediaPlayerError.Type ClearNodes(EntryState* e) { e->NodeCount = 0; return Ok; }

    private static CFMediaPlayerError.Type SetFades(EntryState* e, double fadeIn, double fadeOut) {
        if (!(fadeIn >= 0.0) || !(fadeOut >= 0.0)) return BadArgument;
        e->FadeIn = fadeIn; e->FadeOut = fadeOut;
        return Ok;
    }

    private static CFMediaPlayerError.Type GetFades(EntryState* e, double* fadeIn, double* fadeOut) {
        if (fadeIn == null || fadeOut == null) return BadArgument;
        *fadeIn = e->FadeIn; *fadeOut = e->FadeOut;
        return Ok;
    }

    /// <summary>The fade factor at a position of an entry lasting <paramref name="seconds"/>: rising over the fade-in, falling over the fade-out.</summary>
    private static CFMediaPlayerError.Type FadeValue(EntryState* e, double seconds, double position, double* fade) {
        if (fade == null || !IsUnit(position) || !(seconds > 0.0)) return BadArgument;
        double t = position * seconds, f = 1.0;
        if (e->FadeIn > 0.0) f = Math.Min(f, t / e->FadeIn);
        if (e->FadeOut > 0.0) f = Math.Min(f, (seconds - t) / e->FadeOut);
        *fade = Math.Max(0.0, f);
        return Ok;
    }

    private static CFMediaPlayerError.Type ClearFades(EntryState* e) { e->FadeIn = 0.0; e->FadeOut = 0.0; return Ok; }

    // Visual entry.
    internal static CFMediaPlayerError.Type SetVisualEntryOrigin(CFMediaPlayerPlayListEntryVisual* e, double x, double y) { E(e)->X = x; E(e)->Y = y; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryOrigin(CFMediaPlayerPlayListEntryVisual* e, double* x, double* y) { if (x == null || y == null) return BadArgument; *x = E(e)->X; *y = E(e)->Y; return Ok; }
    internal static CFMediaPlayerError.Type SetVisualEntryOpacity(CFMediaPlayerPlayListEntryVisual* e, double opacity) { if (!IsUnit(opacity)) return BadArgument; E(e)->Opacity = opacity; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryOpacity(CFMediaPlayerPlayListEntryVisual* e, double* opacity) { if (opacity == null) return BadArgument; *opacity = E(e)->Opacity; return Ok; }
    internal static CFMediaPlayerError.Type SetVisualEntryAutoFit(CFMediaPlayerPlayListEntryVisual* e, CFMediaPlayerPlayListEntryVisual.AutoFit autoFit) { E(e)->AutoFit = (int)autoFit; return Ok; }
    internal static CFMediaPlayerError.Type AddVisualEntryRampedOpacityNodeValue(CFMediaPlayerPlayListEntryVisual* e, double position, double value) { return AddNode(E(e), position, value); }
    internal static CFMediaPlayerError.Type SetVisualEntryRampedOpacityNodeValue(CFMediaPlayerPlayListEntryVisual* e, uint index, double position, double value, bool move) { return SetNode(E(e), index, position, value, true); }
    internal static CFMediaPlayerError.Type SetVisualEntryRampedOpacityNodeValue(CFMediaPlayerPlayListEntryVisual* e, uint index, double value) { return SetNode(E(e), index, 0.0, value, false); }
    internal static CFMediaPlayerError.Type GetVisualEntryRampedOpacityNodeValue(CFMediaPlayerPlayListEntryVisual* e, uint index, double* position, double* value) { return GetNode(E(e), index, position, value); }
    internal static CFMediaPlayerError.Type RemoveVisualEntryRampedOpacityNode(CFMediaPlayerPlayListEntryVisual* e, uint index) { return RemoveNode(E(e), index); }
    internal static CFMediaPlayerError.Type GetVisualEntryRampedOpacityNodeCount(CFMediaPlayerPlayListEntryVisual* e, uint* count) { return NodeCount(E(e), count); }
    internal static CFMediaPlayerError.Type GetVisualEntryRampedOpacityValue(CFMediaPlayerPlayListEntryVisual* e, double position, double* value) { return RampValue(E(e), position, value); }
    internal static CFMediaPlayerError.Type ClearVisualEntryRampedOpacity(CFMediaPlayerPlayListEntryVisual* e) { return ClearNodes(E(e)); }
    internal static CFMediaPlayerError.Type SetVisualEntryFadeDuration(CFMediaPlayerPlayListEntryVisual* e, double fadeIn, double fadeOut) { return SetFades(E(e), fadeIn, fadeOut); }
    internal static CFMediaPlayerError.Type GetVisualEntryFadeDuration(CFMediaPlayerPlayListEntryVisual* e, double* fadeIn, double* fadeOut) { return GetFades(E(e), fadeIn, fadeOut); }
    internal static CFMediaPlayerError.Type ClearVisualEntryFade(CFMediaPlayerPlayListEntryVisual* e) { return ClearFades(E(e)); }

    /// <summary>The fade at a position; the entry lasts its frame count at the given play rate and scale.</summary>
    internal static CFMediaPlayerError.Type GetVisualEntryFadeValue(CFMediaPlayerPlayListEntryVisual* e, uint playRate, uint playScale, double position, double* fade) {
        if (playRate == 0) return BadArgument;
        return FadeValue(E(e), (double)E(e)->Frames * playScale / playRate, position, fade);
    }

    internal static CFMediaPlayerError.Type SetVisualEntryParallax(CFMediaPlayerPlayListEntryVisual* e, double parallax) { E(e)->Parallax = parallax; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryParallax(CFMediaPlayerPlayListEntryVisual* e, double* parallax) { if (parallax == null) return BadArgument; *parallax = E(e)->Parallax; return Ok; }
    internal static CFMediaPlayerError.Type SetVisualEntryScale(CFMediaPlayerPlayListEntryVisual* e, double h, double v) { if (!(h > 0.0) || !(v > 0.0)) return BadArgument; E(e)->ScaleH = h; E(e)->ScaleV = v; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryScale(CFMediaPlayerPlayListEntryVisual* e, double* h, double* v) { if (h == null || v == null) return BadArgument; *h = E(e)->ScaleH; *v = E(e)->ScaleV; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryFrameCount(CFMediaPlayerPlayListEntryVisual* e, uint* frames) { if (frames == null) return BadArgument; *frames = E(e)->Frames; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryFrameRateAndScale(CFMediaPlayerPlayListEntryVisual* e, uint* rate, uint* scale) { if (rate == null || scale == null) return BadArgument; *rate = E(e)->Rate; *scale = E(e)->Scale; return Ok; }
    internal static CFMediaPlayerError.Type GetVisualEntryFrameRate(CFMediaPlayerPlayListEntryVisual* e, double* frameRate) {
        if (frameRate == null || E(e)->Scale == 0) return BadArgument;
        *frameRate = (double)E(e)->Rate / E(e)->Scale;
        return Ok;
    }
    internal static CFMediaPlayerError.Type GetVisualEntryNumberOfStreams(CFMediaPlayerPlayListEntryVisual* e, uint* streams) { if (streams == null) return BadArgument; *streams = E(e)->Streams; return Ok; }

    // Audible entry.
    internal static CFMediaPlayerError.Type AddAudibleEntryRampedGainNodeValue(CFMediaPlayerPlayListEntryAudible* e, double position, double value) { return AddNode(E(e), position, value); }
    internal static CFMediaPlayerError.Type SetAudibleEntryRampedGainNodeValue(CFMediaPlayerPlayListEntryAudible* e, uint index, double position, double value, bool move) { return SetNode(E(e), index, position, value, true); }
    internal static CFMediaPlayerError.Type SetAudibleEntryRampedGainNodeValue(CFMediaPlayerPlayListEntryAudible* e, uint index, double value) { return SetNode(E(e), index, 0.0, value, false); }
    internal static CFMediaPlayerError.Type GetAudibleEntryRampedGainNodeValue(CFMediaPlayerPlayListEntryAudible* e, uint index, double* position, double* value) { return GetNode(E(e), index, position, value); }
    internal static CFMediaPlayerError.Type RemoveAudibleEntryRampedGainNode(CFMediaPlayerPlayListEntryAudible* e, uint index) { return RemoveNode(E(e), index); }
    internal static CFMediaPlayerError.Type GetAudibleEntryRampedGainNodeCount(CFMediaPlayerPlayListEntryAudible* e, uint* count) { return NodeCount(E(e), count); }
    internal static CFMediaPlayerError.Type GetAudibleEntryRampedGainValue(CFMediaPlayerPlayListEntryAudible* e, double position, double* value) { return RampValue(E(e), position, value); }
    internal static CFMediaPlayerError.Type ClearAudibleEntryRampedGain(CFMediaPlayerPlayListEntryAudible* e) { return ClearNodes(E(e)); }
    internal static CFMediaPlayerError.Type SetAudibleEntryFadeDuration(CFMediaPlayerPlayListEntryAudible* e, double fadeIn, double fadeOut) { return SetFades(E(e), fadeIn, fadeOut); }
    internal static CFMediaPlayerError.Type GetAudibleEntryFadeDuration(CFMediaPlayerPlayListEntryAudible* e, double* fadeIn, double* fadeOut) { return GetFades(E(e), fadeIn, fadeOut); }
    internal static CFMediaPlayerError.Type ClearAudibleEntryFade(CFMediaPlayerPlayListEntryAudible* e) { return ClearFades(E(e)); }

    /// <summary>The fade at a position; the entry lasts its duration in samples at its sample rate.</summary>
    internal static CFMediaPlayerError.Type GetAudibleEntryFadeValue(CFMediaPlayerPlayListEntryAudible* e, uint playRate, uint playScale, double position, double* fade) {
        if (E(e)->SampleRate == 0) return BadArgument;
        return FadeValue(E(e), (double)E(e)->Duration / E(e)->SampleRate, position, fade);
    }

    internal static CFMediaPlayerError.Type GetAudibleEntryAudioSampleRate(CFMediaPlayerPlayListEntryAudible* e, uint* sampleRate) { if (sampleRate == null) return BadArgument; *sampleRate = E(e)->SampleRate; return Ok; }
    internal static CFMediaPlayerError.Type GetAudibleEntryAudioDuration(CFMediaPlayerPlayListEntryAudible* e, uint* duration) { if (duration == null) return BadArgument; *duration = E(e)->Duration; return Ok; }

    // Transitions: a duration in seconds.
    internal static CFMediaPlayerError.Type SetTransitionDuration(CFMediaPlayerPlayListEntryTransition* t, double seconds) { if (!(seconds >= 0.0)) return BadArgument; *(double*)((byte*)t + 8) = seconds; return Ok; }
    internal static CFMediaPlayerError.Type GetTransitionDuration(CFMediaPlayerPlayListEntryTransition* t, double* seconds) { if (seconds == null) return BadArgument; *seconds = *(double*)((byte*)t + 8); return Ok; }

    // ---- Title text style --------------------------------------------------------------------------
    private static StringAttributeState* S(CFMediaPlayerStringAttribute* a) { return (StringAttributeState*)a; }

    internal static CFMediaPlayerError.Type SetStringAttributePixelHeight(CFMediaPlayerStringAttribute* a, float height) { if (!(height > 0f)) return BadArgument; S(a)->Height = height; return Ok; }
    internal static CFMediaPlayerError.Type GetStringAttributePixelHeight(CFMediaPlayerStringAttribute* a, float* height) { if (height == null) return BadArgument; *height = S(a)->Height; return Ok; }
    internal static CFMediaPlayerError.Type SetStringAttributePixelWidthOutline(CFMediaPlayerStringAttribute* a, float width) { if (!(width >= 0f)) return BadArgument; S(a)->OutlineWidth = width; return Ok; }
    internal static CFMediaPlayerError.Type GetStringAttributePixelWidthOutline(CFMediaPlayerStringAttribute* a, float* width) { if (width == null) return BadArgument; *width = S(a)->OutlineWidth; return Ok; }
    internal static CFMediaPlayerError.Type SetStringAttributeKerning(CFMediaPlayerStringAttribute* a, float kerning) { S(a)->Kerning = kerning; return Ok; }
    internal static CFMediaPlayerError.Type GetStringAttributeKerning(CFMediaPlayerStringAttribute* a, float* kerning) { if (kerning == null) return BadArgument; *kerning = S(a)->Kerning; return Ok; }
    internal static CFMediaPlayerError.Type SetStringAttributeBaselineOffset(CFMediaPlayerStringAttribute* a, float baseline) { S(a)->Baseline = baseline; return Ok; }
    internal static CFMediaPlayerError.Type GetStringAttributeBaselineOffset(CFMediaPlayerStringAttribute* a, float* baseline) { if (baseline == null) return BadArgument; *baseline = S(a)->Baseline; return Ok; }

    /// <summary>The default baseline offset puts the baseline at the bottom of the text's pixel height.</summary>
    internal static CFMediaPlayerError.Type SetStringAttributeBaselineOffsetToDefault(CFMediaPlayerStringAttribute* a) { S(a)->Baseline = S(a)->Height; return Ok; }
    internal static CFMediaPlayerError.Type SetStringAttributeIsIndividuallyOutlined(CFMediaPlayerStringAttribute* a, bool outlined) { S(a)->Outlined = outlined ? 1 : 0; return Ok; }
    internal static CFMediaPlayerError.Type GetStringAttributeIsIndividuallyOutlined(CFMediaPlayerStringAttribute* a, bool* outlined) { if (outlined == null) return BadArgument; *outlined = S(a)->Outlined != 0; return Ok; }

    // ---- Audio output, importer user data, serialization -------------------------------------------
    internal static CFMediaPlayerAudiblizerOpenAL* CreateAudiblizerOpenAL(uint buffers) {
        if (buffers == 0) return null;
        uint* a = (uint*)Construct<byte>(AllocateMemory(16), 16, KindAudiblizer);
        a[1] = buffers;
        return (CFMediaPlayerAudiblizerOpenAL*)a;
    }

    /// <summary>Keeps a copy of the camera-metadata blob (data +8, length +16); none without data.</summary>
    internal static CFMediaPlayerImporterUserDataCFHD* CreateImporterUserData(void* data, ulong length) {
        if (data == null || length == 0) return null;
        byte* o = Construct<byte>(AllocateMemory(24), 24, KindUserData);
        void* copy = AllocateMemory((uint)length);
        Buffer.MemoryCopy(data, copy, (long)length, (long)length);
        *(void**)(o + 8) = copy;
        *(ulong*)(o + 16) = length;
        return (CFMediaPlayerImporterUserDataCFHD*)o;
    }

    /// <summary>A serialization object: version +4, serialized bytes +8, their length +16.</summary>
    internal static CFMediaPlayerSerializationObject* CreateSerializationObject() {
        return (CFMediaPlayerSerializationObject*)Construct<byte>(AllocateMemory(24), 24, KindSerialization);
    }

    internal static CFMediaPlayerError.Type ArrayListToSerializationObject(ArrayList list, CFMediaPlayerSerializationObject* o) {
        if (list == null || o == null) return BadArgument;
        byte[] bytes;
        using (MemoryStream stream = new MemoryStream()) {
            try { new BinaryFormatter().Serialize(stream, list); }
            catch (System.Runtime.Serialization.SerializationException) { return BadArgument; }
            bytes = stream.ToArray();
        }
        byte* data = (byte*)AllocateMemory((uint)bytes.Length);
        Marshal.Copy(bytes, 0, (IntPtr)data, bytes.Length);
        if (*(void**)((byte*)o + 8) != null) delete(*(void**)((byte*)o + 8));
        *(void**)((byte*)o + 8) = data;
        *(long*)((byte*)o + 16) = bytes.Length;
        return Ok;
    }

    internal static ArrayList SerializationObjectToArrayList(CFMediaPlayerSerializationObject* o) {
        byte* data = *(byte**)((byte*)o + 8);
        if (data == null) return null;
        byte[] bytes = new byte[*(long*)((byte*)o + 16)];
        Marshal.Copy((IntPtr)data, bytes, 0, bytes.Length);
        using (MemoryStream stream = new MemoryStream(bytes)) return (ArrayList)new BinaryFormatter().Deserialize(stream);
    }

    internal static void SetSerializationVersion(CFMediaPlayerSerializationObject* o, uint version) { *(uint*)((byte*)o + 4) = version; }

    // ---- Exporter and file writers -------------------------------------------------------------------
    // Exporter: state +4 (0 idle, 1 exporting, 2 cancelled), queue depth +8, export-audio flag at +1146.
    internal static CFMediaPlayerExporter* CreateExporter(CFMediaPlayerExporter* block) { return (CFMediaPlayerExporter*)Construct<byte>(block, 1152, KindExporter); }

    internal static CFMediaPlayerError.Type StartExport(CFMediaPlayerExporter* x) {
        if (*(int*)((byte*)x + 4) == 1) return CFMediaPlayerError.Type.AlreadyCreated;
        *(int*)((byte*)x + 4) = 1;
        return Ok;
    }

    internal static CFMediaPlayerError.Type CancelExport(CFMediaPlayerExporter* x) {
        if (*(int*)((byte*)x + 4) != 1) return Nothing;
        *(int*)((byte*)x + 4) = 2;
        return Ok;
    }

    internal static CFMediaPlayerError.Type SetExporterExportAudio(CFMediaPlayerExporter* x, bool exportAudio) { *((byte*)x + ExporterExportAudioOffset) = exportAudio ? (byte)1 : (byte)0; return Ok; }
    internal static CFMediaPlayerError.Type SetExporterAsyncRenderPipelineQueueDepth(CFMediaPlayerExporter* x, uint queueDepth) { *(uint*)((byte*)x + 8) = queueDepth; return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllExporterNormalizedExportProgressNotificationRequests(CFMediaPlayerExporter* x) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllExporterFrameIndexExportProgressNotificationRequests(CFMediaPlayerExporter* x) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllExporterExportFinishedNotificationRequests(CFMediaPlayerExporter* x) { return Ok; }

    private static WriterState* ConstructWriter(void* block, int format, int audioBitDepth, uint channels, uint tracks, int endian) {
        if (block == null || channels == 0 || tracks == 0) return null;
        WriterState* w = Construct<WriterState>(block, 88, KindWriter);
        w->Format = format; w->AudioBitDepth = audioBitDepth; w->AudioChannels = channels; w->AudioTracks = tracks; w->AudioEndian = endian;
        return w;
    }

    internal static CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV* CreateCFHDIntermediateMovWriter(CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV* block, CFHD_PixelFormat pixel, CFHD_EncodedFormat encoded, uint flags, CFHD_EncodingQuality quality, CFMediaPlayerEnums.BitDepth bd, uint channels, uint tracks, CFMediaPlayerEnums.Endian endian) {
        WriterState* w = ConstructWriter(block, 1, (int)bd, channels, tracks, (int)endian);
        if (w != null) { w->PixelFormat = (int)pixel; w->EncodedFormat = (int)encoded; w->Flags = flags; w->Quality = (int)quality; }
        return (CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV*)w;
    }

    internal static CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI* CreateCFHDIntermediateAviWriter(CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI* block, CFHD_PixelFormat pixel, CFHD_EncodedFormat encoded, uint flags, CFHD_EncodingQuality quality, CFMediaPlayerEnums.BitDepth bd, uint channels, uint tracks, CFMediaPlayerEnums.Endian endian) {
        WriterState* w = ConstructWriter(block, 2, (int)bd, channels, tracks, (int)endian);
        if (w != null) { w->PixelFormat = (int)pixel; w->EncodedFormat = (int)encoded; w->Flags = flags; w->Quality = (int)quality; }
        return (CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI*)w;
    }

    internal static CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents* CreateH264DirectComponentsWriter(CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents* block, uint bitrate, uint gopLength, CFMediaPlayerEnums.BitDepth bd, uint channels, uint tracks, CFMediaPlayerEnums.Endian endian) {
        if (bitrate == 0 || gopLength == 0) return null;
        WriterState* w = ConstructWriter(block, 3, (int)bd, channels, tracks, (int)endian);
        if (w != null) { w->Bitrate = bitrate; w->GopLength = gopLength; }
        return (CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents*)w;
    }

    internal static CFMediaPlayerError.Type SetWriterResolution(CFMediaPlayerExporterEncoderFileWriter* w, CFMediaPlayerEnums.Resolution resolution) { ((WriterState*)w)->Resolution = (int)resolution; return Ok; }
    internal static CFMediaPlayerError.Type SetWriterSwapChannels(CFMediaPlayerExporterEncoderFileWriter* w, bool swapChannels) { ((WriterState*)w)->SwapChannels = swapChannels ? 1 : 0; return Ok; }

    internal static CFMediaPlayerExporterEncoderFileWriterDotNetStub* CreateFileWriterStub(CFMediaPlayerExporterEncoderFileWriterDotNetStub* block) {
        return (CFMediaPlayerExporterEncoderFileWriterDotNetStub*)Construct<byte>(block, 408, KindWriterStub);
    }

    // ---- The OpenGL storyboard control (its state sits past the flags the wrapper writes at +97) -----
    private static uint* G(void* c) { return (uint*)((byte*)c + StoryboardControlStateOffset); }

    private static CFMediaPlayerError.Type Store2(uint* slot, uint a, uint b) { slot[0] = a; slot[1] = b; return Ok; }
    private static CFMediaPlayerError.Type Load2(uint* slot, uint* a, uint* b) { if (a == null || b == null) return BadArgument; *a = slot[0]; *b = slot[1]; return Ok; }
    private static CFMediaPlayerError.Type StoreColor(float* slot, float* color) { if (color == null) return BadArgument; for (int i = 0; i < 4; i++) slot[i] = color[i]; return Ok; }

    // uint slots: 0-1 aspect ratio, 2-3 video size, 4 video width, 5 secondary height, 6 transition height,
    // 7 track separation, 8 tray width, 9 monitor state, 10 sync requests, 11 modifier keys, 12 locked, 13 refreshes;
    // float colours from slot 16, four components each.
    private static float* Colour(void* c, int n) { return (float*)(G(c) + 16 + 4 * n); }

    internal static CFMediaPlayerError.Type SetOpenGLStoryboardPlayListFrameAspectRatio(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint num, uint den) { return den == 0 ? BadArgument : Store2(G(c), num, den); }
    internal static CFMediaPlayerError.Type GetOpenGLStoryboardPlayListFrameAspectRatio(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint* num, uint* den) { return Load2(G(c), num, den); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardEntryVisualVideoSize(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint w, uint h) { return Store2(G(c) + 2, w, h); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardEntryVisualVideoWidth(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint w) { G(c)[4] = w; return Ok; }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardSecondaryEntryHeight(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint h) { G(c)[5] = h; return Ok; }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardTransitionHeight(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint h) { G(c)[6] = h; return Ok; }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardTrackSeparation(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint s) { G(c)[7] = s; return Ok; }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardTrackHeaderTrayWidth(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint w) { G(c)[8] = w; return Ok; }
    internal static CFMediaPlayerError.Type GetOpenGLStoryboardTrackHeaderTrayWidth(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint* w) { if (w == null) return BadArgument; *w = G(c)[8]; return Ok; }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardBackgroundColors(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, float* top, float* bottom) { CFMediaPlayerError.Type r = StoreColor(Colour(c, 0), top); return r != Ok ? r : StoreColor(Colour(c, 1), bottom); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardStandaloneAudioColors(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, float* fill, float* stroke) { CFMediaPlayerError.Type r = StoreColor(Colour(c, 2), fill); return r != Ok ? r : StoreColor(Colour(c, 3), stroke); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardTitleColors(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, float* fill, float* stroke) { CFMediaPlayerError.Type r = StoreColor(Colour(c, 4), fill); return r != Ok ? r : StoreColor(Colour(c, 5), stroke); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardTrackColor(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, float* fill) { return StoreColor(Colour(c, 6), fill); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardPlayHeadColor(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, float* fill) { return StoreColor(Colour(c, 7), fill); }

    /// <summary>The full visualization's size follows from the play list shown, and the control is given none.</summary>
    private static CFMediaPlayerError.Type VisualizationSize(uint* w, uint* h) { return w == null || h == null ? BadArgument : Nothing; }

    internal static CFMediaPlayerError.Type GetOpenGLStoryboardFullPlayListVisualizationSize(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint* w, uint* h, bool b) { return VisualizationSize(w, h); }
    internal static CFMediaPlayerError.Type GetOpenGLStoryboardFullPlayListVisualizationSizeForScroll(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, uint* w, uint* h, bool b) { return VisualizationSize(w, h); }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardMonitorState(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, CFMediaPlayerEnums.MonitorState state) { G(c)[9] = (uint)state; return Ok; }
    internal static CFMediaPlayerError.Type VisualizeOpenGLStoryboardSync(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, bool a, bool b) { G(c)[10]++; return Ok; }
    internal static CFMediaPlayerError.Type VisualizeOpenGLStoryboardSyncWithBackPlateRefresh(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, bool a, bool b) { G(c)[10]++; G(c)[13]++; return Ok; }
    internal static CFMediaPlayerError.Type SetOpenGLStoryboardModifierKeyFlags(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c, int flags) { G(c)[11] = (uint)flags; return Ok; }
    internal static CFMediaPlayerError.Type LockOpenGLStoryboardVisualization(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { if (G(c)[12] != 0) return BadArgument; G(c)[12] = 1; return Ok; }
    internal static CFMediaPlayerError.Type UnlockOpenGLStoryboardVisualization(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { if (G(c)[12] == 0) return BadArgument; G(c)[12] = 0; return Ok; }

    // Notification requests cannot be added through the wrappers; clearing them leaves none.
    internal static CFMediaPlayerError.Type RemoveAllOpenGLStoryboardPlayListChangedNotificationRequests(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllOpenGLStoryboardCursorChangedNotificationRequests(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { return Ok; }
    internal static CFMediaPlayerError.Type ClearOpenGLStoryboardExtractAssetEditingPlayListNotificationRequest(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { return Ok; }
    internal static CFMediaPlayerError.Type ClearOpenGLStoryboardReleaseAssetEditingPlayListNotificationRequest(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { return Ok; }
    internal static CFMediaPlayerError.Type ClearOpenGLStoryboardRalneRioMetadataToDefaultNotificationRequest(CFMediaPlayerPlayListUIControlStoryboardOpenGL* c) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllOpenGLStoryboardAutoscrollNotificationRequests(CFMediaPlayerPlayListUIControlStoryboardOpenGLWin* c) { return Ok; }
    internal static CFMediaPlayerError.Type RemoveAllOpenGLStoryboardPlayListBoundingBoxChangedNotificationRequests(CFMediaPlayerPlayListUIControlStoryboardOpenGLWin* c) { return Ok; }

    // ---- Callback wrappers: copied whole, as the copy constructor of each wrapper kind would ---------
    private static T* CopyWrapper<T>(T* dest, T* src, int size) where T : unmanaged {
        if (dest == null || src == null) return null;
        Buffer.MemoryCopy(src, dest, size, size);
        return dest;
    }

    internal static GlobalCallerCallTypeProcedureDelegate* CopyProcedureDelegate(GlobalCallerCallTypeProcedureDelegate* d, GlobalCallerCallTypeProcedureDelegate* s) { return CopyWrapper(d, s, 20); }
    internal static GlobalCallerCallType_double_ProcedureDelegate* CopyDoubleProcedureDelegate(GlobalCallerCallType_double_ProcedureDelegate* d, GlobalCallerCallType_double_ProcedureDelegate* s) { return CopyWrapper(d, s, 40); }
    internal static GlobalCallerCallType_uint32_t_ProcedureDelegate* CopyUInt32ProcedureDelegate(GlobalCallerCallType_uint32_t_ProcedureDelegate* d, GlobalCallerCallType_uint32_t_ProcedureDelegate* s) { return CopyWrapper(d, s, 24); }
    internal static GlobalCallerCallType_voidptr_ProcedureDelegate* CopyVoidPtrProcedureDelegate(GlobalCallerCallType_voidptr_ProcedureDelegate* d, GlobalCallerCallType_voidptr_ProcedureDelegate* s) { return CopyWrapper(d, s, 24); }
    internal static GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate* CopyImagePropertiesQueryDelegate(GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate* d, GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate* s) { return CopyWrapper(d, s, 76); }
    internal static GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate* CopyImageLoadPixelDataDelegate(GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate* d, GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate* s) { return CopyWrapper(d, s, 80); }
    internal static GlobalCallerCallType_FileNameQuery_ProcedureDelegate* CopyFileNameQueryDelegate(GlobalCallerCallType_FileNameQuery_ProcedureDelegate* d, GlobalCallerCallType_FileNameQuery_ProcedureDelegate* s) { return CopyWrapper(d, s, 56); }
    internal static GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate* CopyFontPropertiesQueryDelegate(GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate* d, GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate* s) { return CopyWrapper(d, s, 88); }
    internal static GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate* CopyExtractAssetNotificationDelegate(GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate* d, GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate* s) { return CopyWrapper(d, s, 28); }
    internal static GlobalCallerCallTypeExplicitObjectProcedureDelegate* CopyExplicitObjectDelegate(GlobalCallerCallTypeExplicitObjectProcedureDelegate* d, GlobalCallerCallTypeExplicitObjectProcedureDelegate* s) { return CopyWrapper(d, s, 24); }
    internal static GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate* CopyExplicitObjectUInt32PtrDelegate(GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate* d, GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate* s) { return CopyWrapper(d, s, 28); }
    internal static GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate* CopyExplicitObjectInt32PtrDelegate(GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate* d, GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate* s) { return CopyWrapper(d, s, 28); }
    internal static GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate* CopyExplicitObjectUInt32Delegate(GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate* d, GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate* s) { return CopyWrapper(d, s, 28); }
    internal static GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate* CopyEncodeAndWriteDelegate(GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate* d, GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate* s) { return CopyWrapper(d, s, 96); }
}

internal unsafe partial class Module1
{
    internal const int EntryVisualBlockSize = 528, EntryAudibleBlockSize = 256, StoryboardControlBlockSize = 1860;

    internal static void* NewObject(int size, int kind) { return Construct<byte>(AllocateMemory((uint)size), size, kind); }

    internal static void* NewEntry(int size, bool visual, uint frames, uint rate, uint scale, uint streams, uint sampleRate, uint duration) {
        EntryState* e = Construct<EntryState>(AllocateMemory((uint)size), size, visual ? KindEntryVisual : KindEntryAudible);
        e->Opacity = 1.0; e->ScaleH = 1.0; e->ScaleV = 1.0;
        e->Frames = frames; e->Rate = rate; e->Scale = scale; e->Streams = streams; e->SampleRate = sampleRate; e->Duration = duration;
        return e;
    }

    internal static void* NewTransition(double seconds) {
        byte* t = (byte*)NewObject(16, KindTransition);
        *(double*)(t + 8) = seconds;
        return t;
    }

    internal static CFMediaPlayerStringAttribute* NewStringAttribute(float pixelHeight) {
        StringAttributeState* a = (StringAttributeState*)NewObject(sizeof(StringAttributeState), KindStringAttribute);
        a->Height = pixelHeight; a->Baseline = pixelHeight;
        return (CFMediaPlayerStringAttribute*)a;
    }

    // The .NET stub writer keeps the target its relays are invoked on (the managed wrapper's GCHandle) at +8.
    internal static void SetFileWriterStubTarget(CFMediaPlayerExporterEncoderFileWriterDotNetStub* stub, void* target) { *(void**)((byte*)stub + 8) = target; }

    internal static int RunFileWriterStub(CFMediaPlayerExporterEncoderFileWriter* writer, uint frames, uint width, uint height, uint sampleRate, uint audioFrames, bool cancelAfterFirst) {
        if (writer == null || KindOf(writer) != KindWriterStub) return -1;
        void* target = *(void**)((byte*)writer + 8);
        if (width == 0 || height == 0) {
            InvokeFileWriterErrorOut(target, (uint)BadArgument);
            return 0;
        }
        int colorSpace = 0, bitDepth = 0, audioBitDepth = 0, audioEndian = 0;
        uint tracks = 0, channels = 0;
        bool audio = false;
        InvokeGetColorSpace(target, &colorSpace);
        InvokeGetBitDepth(target, &bitDepth);
        InvokeFileWriterSupportsAudio(target, &audio);
        if (audio) {
            InvokeGetAudioBitDepth(target, &audioBitDepth);
            InvokeGetAudioNumTracks(target, &tracks);
            InvokeGetAudioNumChannels(target, &channels);
            InvokeGetAudioEndian(target, &audioEndian);
        }
        ulong pixelBytes = (ulong)width * height * 4;
        long audioBytes = audio ? (long)audioFrames * channels * 4 : 0;
        byte* pixels = (byte*)AllocateMemory((uint)pixelBytes);
        byte* samples = audioBytes > 0 ? (byte*)AllocateMemory((uint)audioBytes) : null;
        for (ulong i = 0; i < pixelBytes; i++) pixels[i] = 0;
        for (long i = 0; i < audioBytes; i++) samples[i] = 0;
        InvokeFileWriterStart(target);
        int written = 0;
        try {
            for (uint f = 0; f < frames; f++) {
                InvokeEncodeAndWrite(target, pixels, width, height, colorSpace, bitDepth, 4, pixelBytes, samples, audio ? audioFrames : 0, channels, sampleRate, audioBitDepth, audioEndian, audioBytes);
                written++;
                if (cancelAfterFirst) break;
            }
        }
        finally {
            delete(pixels);
            if (samples != null) delete(samples);
        }
        if (cancelAfterFirst) InvokeFileWriterCancel(target);
        else InvokeFileWriterStop(target);
        return written;
    }
}
