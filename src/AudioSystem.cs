/*
 * Builds a tree of audio nodes under a singleton master mixer, where each node holds a volume,
 * panning and pitch transform plus a mute flag. Mixers hand out pooled channels, and each channel
 * owns a GameObject with an AudioSource. Changing any node property flags the master for a sync.
 * The next Process call then multiplies transforms down the tree, pushes each combined result into
 * a channel's AudioSource, and runs every node's Update. That Update starts queued channels and
 * reclaims finished ones. Channels count how often they were freed, so IGAudioStream can detect a
 * recycled handle and reacquire a channel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Leaf node wrapping one AudioSource. Instances come only from Alloc, and m_next threads them into
/// a singly linked free list while they are unused.
/// </summary>
public class IGAudioChannel : IGAudioNode
{
    // instance
    private IGAudioChannel() {
        // Each channel has its own GameObject so its local position under the pool root can encode
        // panning relative to the root's AudioListener.
        m_gameobject = new GameObject("IGAudioChannel");
        m_audiosource = m_gameobject.AddComponent(typeof(AudioSource)) as AudioSource;
        // Kept silent at creation; the owning mixer's Update starts playback.
        m_audiosource.playOnAwake = false;

        // The base constructor already set identity values, so these setters see no change and
        // flag no sync; only Loop is actually written.
        Init();
    }
    // static
    private static GameObject s_root_object;
    private static IGAudioChannel s_freelist;
    public static IGAudioChannel Alloc() {
        // The root is created lazily on first allocation and carries the only AudioListener; every
        // channel is parented under it.
        if (s_root_object == null) {
            s_root_object = new GameObject("IGAudioChannel Pool");
            s_root_object.AddComponent(typeof(AudioListener));
        }

        // The pool grows by one channel at a time. The new channel's m_next is null, so popping it
        // below leaves the free list empty again.
        if (s_freelist == null) {
            s_freelist = new IGAudioChannel();
            s_freelist.m_gameobject.transform.parent = s_root_object.transform;
        }
        IGAudioChannel ret = s_freelist;
        s_freelist = s_freelist.m_next;

        // Init below restores volume 1, pitch 1, pan 0 and loop off, flagging a sync only for
        // values that differ from what the recycled channel last held.
        ret.m_sound = null;
        ret.m_next = null;

        ret.Init();

        return ret;
    }
    /// <summary>
    /// Does not stop the AudioSource or detach the channel from its mixer. ReleaseChannel pauses
    /// before calling this, mixer Update frees only stopped channels, and both callers then
    /// RemoveChild.
    /// </summary>
    public static void Free(IGAudioChannel channel) {
        // put back on free list
        channel.m_next = s_freelist;
        // Any IGAudioStream still holding this channel stored the old generation. For example, it
        // stored 3 and the channel is now 4, so its DropStaleChannel discards the handle.
        channel.m_generation++;
        channel.m_sound = null;
        channel.m_audiosource.clip = null;
        s_freelist = channel;
    }

    private IGAudioChannel Init() {
        Volume = 1.0f;
        Pitch = 1.0f;
        Panning = 0.0f;
        Loop = false;
        return this;
    }

    public void Play() {
        m_audiosource.Play();
    }

    public Sound Sound {
        get { return m_sound; }
        set { 
            // Reads value.Clip, so assigning a null Sound throws here.
            m_sound = value;
            m_audiosource.clip = m_sound.Clip;
        }
    }

    public void Pause() {
        m_audiosource.Pause();
    }

    /// <summary>
    /// Playback position in seconds; IGAudioStream reads it on pause and writes it back on play or
    /// seek.
    /// </summary>
    public float Time {
        get { return m_audiosource.time; }
        set { m_audiosource.time = value; }
    }

    public bool Loop {
        get { return m_audiosource.loop; }
        set { m_audiosource.loop = value; }
    }

    /// <summary>
    /// A permanent channel survives its mixer's Update after it stops playing and leaves only
    /// through ReleaseChannel.
    /// </summary>
    public bool IsPermanent {
        get { return m_permanent; }
        set { m_permanent = value; }
    }

    public bool IsPlaying {
        get { return m_audiosource.isPlaying; }
    }

    public int Generation {
        get { return m_generation; }
    }

    protected override void Update(float delta_time) {
    }

    /// <summary>
    /// Receives the transform already combined from the master down to this channel. Panning maps
    /// to an angle: -1 gives 180°, 0 gives 90°, 1 gives 0°. The channel sits at that angle on a
    /// unit circle in the XZ plane around the listener. For example, pan 0.5 gives 45° and position
    /// (0.707, 0, 0.707).
    /// </summary>
    protected override void AudioTransformDidChange(IGAudioTransform transform) {
        m_audiosource.volume = transform.Volume;
        m_audiosource.pitch = transform.Pitch;
        float degrees = transform.Panning * -1f * 90f + 90f;
        float px = Mathf.Cos(Mathf.PI * degrees / 180f);
        float pz = Mathf.Sin(Mathf.PI * degrees / 180f);
        m_gameobject.transform.localPosition = new Vector3(px, 0f, pz);
    }

    private GameObject m_gameobject;
    private AudioSource m_audiosource;

    private Sound m_sound;
    private IGAudioChannel m_next;
    private bool m_permanent;
    private int m_generation;
}

//Object to mix sounds at runtime. Mixers and channels are the leafs of a tree structure that contains
//audio nodes.
public class IGAudioMixer : IGAudioNode
{
    // instance
    protected IGAudioMixer() {
        // The create list holds channels whose playback was requested but not yet started. The
        // active list holds started channels until they stop or are released.
        m_channel_create_list = new List<IGAudioChannel>();
        m_channel_active_list = new List<IGAudioChannel>();
    }
    /// <summary>
    /// The submixer becomes a child, so its transform multiplies into every channel under it at the
    /// next sync.
    /// </summary>
    public IGAudioMixer AddSubmixer()
    {
        IGAudioMixer mixer = new IGAudioMixer();
        AddChild(mixer);
        return mixer;
    }
    public void RemoveSubmixer(IGAudioMixer mixer)
    {
        RemoveChild(mixer);
    }

    /// <summary>
    /// Acts only on channels this mixer still lists. A channel already freed by Update, or owned by
    /// another mixer, is ignored, so releasing twice is harmless.
    /// </summary>
    public void ReleaseChannel(IGAudioChannel channel) {
        bool created = m_channel_create_list.Remove(channel);
        bool active = m_channel_active_list.Remove(channel);
        if (created || active) {
            channel.Pause();
            IGAudioChannel.Free(channel);
            RemoveChild(channel);
        }
    }

    /// <summary>
    /// Shorter overloads default volume to 1, pan to 0 and pitch to 1.
    /// </summary>
    public IGAudioChannel Play(Sound sound) {
        return Play(sound, 1f, 0f, 1f);
    }

    public IGAudioChannel Play(Sound sound, float volume) {
        return Play(sound, volume, 0f, 1f);
    }

    public IGAudioChannel Play(Sound sound, float volume, float panning) {
        return Play(sound, volume, panning, 1f);
    }

    public IGAudioChannel Play(Sound sound, IGAudioTransform transform) {
        return Play(sound, transform.Volume, transform.Panning, transform.Pitch);
    }

    /// <summary>
    /// The channel is queued rather than started. Process syncs before it updates, so the combined
    /// transform reaches the AudioSource before this mixer's Update calls Play. The returned handle
    /// is valid only until the channel is freed; compare Generation to detect reuse.
    /// </summary>
    public IGAudioChannel Play(Sound sound, float volume, float pan, float pitch) {
        IGAudioChannel channel = IGAudioChannel.Alloc();
        channel.Panning = pan;
        channel.Volume = volume;
        channel.Pitch = pitch;
        channel.Loop = false;
        channel.Sound = sound;
        m_channel_create_list.Add(channel);
        IGMasterAudioMixer.instance().SetRequiresSync();
        AddChild(channel);
        return channel;
    }

    /// <summary>
    /// Pending channels are started first, then every active channel that has stopped and is not
    /// permanent goes back to the pool. Both loops run backward so RemoveAt leaves unvisited
    /// indices valid. A paused channel also reports not playing, so it is reclaimed here too.
    /// </summary>
    protected override void Update(float delta_time) {

        for (int i = m_channel_create_list.Count - 1; i >= 0; i--) {
            IGAudioChannel channel = m_channel_create_list[i];
            m_channel_active_list.Add(channel);
            m_channel_create_list.RemoveAt(i);
            channel.Play();
        }

        for (int i = m_channel_active_list.Count - 1; i >= 0; i--) {
            IGAudioChannel channel = m_channel_active_list[i];
            if (!channel.IsPlaying && !channel.IsPermanent)  {
                IGAudioChannel.Free(channel);
                RemoveChild(channel);
                m_channel_active_list.RemoveAt(i);
            }
        }
    }

    private List<IGAudioChannel> m_channel_create_list;
    private List<IGAudioChannel> m_channel_active_list;
}

//Manages changes to transform, propagation of transform to chidren and updates
//the sync state.
//Transforms are combined at runtime. This object also provies mute
//control, with its result also multiplied by the transform state.
public abstract class IGAudioNode
{
    /// <summary>
    /// m_transform starts as all zeros, so it must be set to identity or every descendant would be
    /// silent with zero pitch.
    /// </summary>
    public IGAudioNode() {
        m_child_list = new List<IGAudioNode>();
        m_muted = false;
        m_transform.InitAsIdentity();
    }
    /// <summary>
    /// Adding the same node twice throws, and removing a node that is not a child throws.
    /// </summary>
    protected void AddChild(IGAudioNode child) {
        if (m_child_list.Contains(child))
            throw new Exception("Given IGAudioNode is already a child of this IGAudioNode");
        m_child_list.Add(child);
    }
    protected void RemoveChild(IGAudioNode child) {
        if (!m_child_list.Contains(child))
            throw new Exception("Given IGAudioNode is not a child of this IGAudioNode.");
        m_child_list.Remove(child);
    }
    /// <summary>
    /// The comparison uses the stored, already clamped value. Writing 1.5 while volume is 1 counts
    /// as a change and flags a sync, even though 1 is stored again.
    /// </summary>
    public float Volume {
        get { return m_transform.Volume; }
        set { 
            if (m_transform.Volume != value) {
                m_transform.Volume = value;
                IGMasterAudioMixer.instance().SetRequiresSync();
            }
        }
    }

    public float Panning {
        get { return m_transform.Panning; }
        set { 
            if (m_transform.Panning != value) {
                m_transform.Panning = value;
                IGMasterAudioMixer.instance().SetRequiresSync();
            }
        }
    }

    public float Pitch {
        get { return m_transform.Pitch; }
        set { 
            if (m_transform.Pitch != value) {
                m_transform.Pitch = value;
                IGMasterAudioMixer.instance().SetRequiresSync();
            }
        }
    }

    /// <summary>
    /// Unlike the single-property setters, this always flags a sync.
    /// </summary>
    public IGAudioTransform Transform {
        get { return m_transform; }
        set { 
            m_transform = value;
            IGMasterAudioMixer.instance().SetRequiresSync();
        }
    }

    public bool Muted {
        get { return m_muted; }
        set { 
            if (m_muted != value) {
                m_muted = value;
                IGMasterAudioMixer.instance().SetRequiresSync();
            }
        }
    }

    /// <summary>
    /// Called once per Process on every node, parents before children.
    /// </summary>
    protected virtual void Update(float delta_time) {
        //no-op
    }

    protected virtual void AudioTransformDidChange(IGAudioTransform transform) {
        //no-op
    }

    /// <summary>
    /// The node's own Update finishes before m_child_list is enumerated. A mixer can therefore
    /// remove freed channels in Update without altering the list mid-loop.
    /// </summary>
    protected void UpdateNode(float delta_time) {
        Update(delta_time);
        foreach (IGAudioNode child in m_child_list) {
            child.UpdateNode(delta_time);
        }
    }

    /// <summary>
    /// IGAudioTransform is a struct passed by value, so each call multiplies its own copy. Siblings
    /// see the parent's unchanged value. For example, master 1, submixer 0.5 and channel 0.8 give
    /// the channel's source volume 0.4. Muting zeroes the volume handed to every descendant as
    /// well.
    /// </summary>
    protected void SynchroniseNode(IGAudioTransform transform) {
        transform.MultByTransform(ref m_transform);
        if (m_muted) {
            transform.Volume = 0f;
        }

        AudioTransformDidChange(transform);

        foreach (IGAudioNode child in m_child_list) {
            child.SynchroniseNode(transform);
        }
    }

    private List<IGAudioNode> m_child_list;
    private bool m_muted;
    private IGAudioTransform m_transform;
}


//This objects provides an interface for tweening IGAudioChannel transform properties.
public class IGAudioStream : Tweenable
{
    /// <summary>
    /// No channel exists until Play. The stream's own transform and loop flag are the source of
    /// truth, and SyncChannel copies them onto whatever channel it currently holds.
    /// </summary>
    public IGAudioStream(Sound sound, IGAudioMixer mixer)
    {
        m_sound = sound;
        m_mixer = mixer;
        m_channel = null;
        m_transform.InitAsIdentity();
        m_loop = true;
        m_time = 0f;

        // The tweener drives Volume, Pan and Pitch through IGTweenable_SetProperty.
        m_tweener = new IGTweener(this);
    }
    public IGTweener Tweener
    {
        get { return m_tweener; }
    }
    /// <summary>
    /// Must be called every frame for queued tweens to advance.
    /// </summary>
    public void Update(float delta_time)
    {
        m_tweener.Update(delta_time);
    }
    public Sound Sound {
        get { return m_sound; }
    }
    public IGAudioMixer Mixer {
        get { return m_mixer; }
    }
    public float Volume {
        get { return m_transform.Volume; }
        set {
            m_transform.Volume = value;
            SyncChannel();
        }
    }
    public float Pitch {
        get { return m_transform.Pitch; }
        set {
            m_transform.Pitch = value;
            SyncChannel();
        }
    }
    public float Pan {
        get { return m_transform.Panning; }
        set {
            m_transform.Panning = value;
            SyncChannel();
        }
    }
    public bool Loop {
        get { return m_loop; }
        set {
            m_loop = value;
            SyncChannel();
        }
    }
    /// <summary>
    /// Reports false once the channel has been recycled, even if the pool has given it to another
    /// sound that is playing.
    /// </summary>
    public bool IsPlaying {
        get {
            DropStaleChannel();
            if (m_channel == null)
                return false;
            return m_channel.IsPlaying;
        }
    }

    // Control
    public void Play() {
        // Does nothing while a live channel is held. Otherwise it restores the saved position and
        // re-applies loop, because mixer Play forces loop off.
        DropStaleChannel();
        if (m_channel == null) {
            m_channel = m_mixer.Play(m_sound, m_transform);
            m_channel_generation = m_channel.Generation;
            m_channel.Time = m_time;
            SyncChannel();
        }
    }

    /// <summary>
    /// Saves the position and drops the handle. The paused channel is not permanent, so the mixer
    /// reclaims it on its next Update, and a later Play allocates a fresh one.
    /// </summary>
    public void Pause() {
        DropStaleChannel();
        if (m_channel != null) {
            m_time = m_channel.Time;
            m_channel.Pause();
            m_channel = null;
        }
    }

    /// <summary>
    /// m_time is not updated, so a later Play resumes from the last Pause or Seek position.
    /// </summary>
    public void FreeChannel() {
        DropStaleChannel();
        if (m_channel != null) {
            m_mixer.ReleaseChannel(m_channel);
            m_channel = null;
        }
    }

    public void Rewind() {
        Seek(0f);
    }

    public void Stop() {
        // Pause clears the handle, so Rewind only resets the saved position to 0.
        Pause();
        Rewind();
    }

    public void Seek(float seconds) {
        // The position is clamped to the clip length; seeking to 12 on a 10-second clip stores 10.
        m_time = Mathf.Clamp(seconds, 0f, m_sound.Length);
        DropStaleChannel();
        if (m_channel != null) {
            m_channel.Time = m_time;
        }
    }

    //Tweenable protocol (properties are volume, pan, pitch)
    public void IGTweenable_SetProperty(int type, float val)
    {
        // Unknown property codes are ignored here, and the getter returns 0 for them.
        switch(type) {
            case IGTweener.PROPERTY_VOLUME: Volume = val; break;
            case IGTweener.PROPERTY_PANNING: Pan = val; break;
            case IGTweener.PROPERTY_PITCH: Pitch = val; break;
        }
    }
    public float IGTweenable_GetProperty(int type)
    {
        float ret = 0;
        switch(type) {
            case IGTweener.PROPERTY_VOLUME: ret = m_transform.Volume; break;
            case IGTweener.PROPERTY_PANNING: ret = m_transform.Panning; break;
            case IGTweener.PROPERTY_PITCH: ret = m_transform.Pitch; break;
        }
        return ret;
    }

    /// <summary>
    /// A generation mismatch means the mixer freed this channel since Play stored the generation,
    /// so the handle may now belong to another sound.
    /// </summary>
    private void DropStaleChannel() {
        if (m_channel != null && m_channel.Generation != m_channel_generation)
            m_channel = null;
    }

    /// <summary>
    /// These writes go through the IGAudioNode setters, which flag a master sync only for values
    /// that actually change.
    /// </summary>
    private void SyncChannel() {
        DropStaleChannel();
        if (m_channel != null) {
            m_channel.Volume = m_transform.Volume;
            m_channel.Pitch = m_transform.Pitch;
            m_channel.Panning = m_transform.Panning;
            m_channel.Loop = m_loop;
        }
    }
    
    private Sound m_sound;
    private IGAudioMixer m_mixer;
    private IGAudioChannel m_channel;
    private IGAudioTransform m_transform;
    private bool m_loop;
    private float m_time;
    private IGTweener m_tweener;
    private int m_channel_generation;
}


/// <summary>
/// Value type holding volume clamped to [0,1], panning clamped to [-1,1] and unclamped pitch. A
/// default instance is all zeros, so owners call InitAsIdentity.
/// </summary>
public struct IGAudioTransform
{
    public IGAudioTransform(float volume, float panning, float pitch) {
       m_volume = Mathf.Clamp01(volume);
       m_panning = Mathf.Clamp(panning, -1f, 1f);
       m_pitch = pitch;
    }
    public void Init(float volume, float panning, float pitch) {
        Volume = volume;
        Panning = panning;
        Pitch = pitch;
    }
    public void InitAsIdentity() {
        m_volume = 1f;
        m_panning = 0f;
        m_pitch = 1f;
    }
    /// <summary>
    /// Copies raw fields without re-clamping.
    /// </summary>
    public void InitFromTransform(IGAudioTransform rh) {
        m_volume = rh.m_volume;
        m_panning = rh.m_panning;
        m_pitch = rh.m_pitch;
    }
    public float Volume {
        get { return m_volume; }
        set { m_volume = Mathf.Clamp01(value); }
    }
    public float Panning {
        get { return m_panning; }
        set { m_panning = Mathf.Clamp(value, -1f, 1f); }
    }
    public float Pitch {
        get { return m_pitch; }
        set { m_pitch = value; }
    }
    /// <summary>
    /// Volume and pitch are multiplied and panning is added, with clamping. For example, volume 0.5
    /// under a parent at 0.8 becomes 0.4.
    /// </summary>
    public void MultByTransform(ref IGAudioTransform rh) {
        Volume = m_volume * rh.m_volume;
        // For example, pan 0.7 under a parent at 0.6 sums to 1.3 and is clamped to 1.
        Panning = m_panning + rh.m_panning;
        Pitch = m_pitch * rh.m_pitch;
    }

    private float m_volume;
    private float m_panning;
    private float m_pitch;
}

/// <summary>
/// Root of the node tree. Every property setter reaches it through instance() to request a sync.
/// </summary>
public class IGMasterAudioMixer : IGAudioMixer
{
    private IGMasterAudioMixer() {
        m_requires_sync = false;
    }
    //Singleton
    public static IGMasterAudioMixer instance() {
        if (s_instance == null) {
            s_instance = new IGMasterAudioMixer();
        }
        return s_instance;
    }

    //Central update function that operates on all sound nodes (children that propigate state)
    public void Process(float delta_time) {
        if (m_requires_sync) {
            m_stack_transform.InitAsIdentity();
            SynchroniseNode(m_stack_transform);
            m_requires_sync = false;
        }
        UpdateNode(delta_time);
    }
    
    /// <summary>
    /// Only sets a flag, so many changes within a frame collapse into one traversal at the next
    /// Process.
    /// </summary>
    public void SetRequiresSync() {
        m_requires_sync = true;
    }

    private IGAudioTransform m_stack_transform;
    private bool m_requires_sync;
    private static IGMasterAudioMixer s_instance;
}

public class Sound : Resource
{
    public Sound(AudioClip clip) {
        m_clip = clip;
    }
    /// <summary>
    /// Keys the cache by the asset name with a "Sound." prefix, so repeated loads of one asset
    /// return the same instance. The as cast yields a null clip when the asset is not an AudioClip.
    /// </summary>
    public static Sound Load(String asset_name) {
        Sound ret = null;
        string cache_name = "Sound." + asset_name;
        if ((ret = (Sound)Resource.CacheFetch(cache_name)) == null) {
            ret = new Sound(ResourceManager.GetAsset(asset_name) as AudioClip);
            Resource.CacheStore(cache_name, ret);
        }
        return ret;
    }
    public AudioClip Clip {
        get { return m_clip; }
    }
    public float Length {
        get { return m_clip.length; }
    }
    private AudioClip m_clip;
}
