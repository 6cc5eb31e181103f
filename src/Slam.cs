/*
 * Plays a frame-based animation stored in an IGSlam as a small instruction program. IGSlamRuntime
 * keeps per-layer image, affine matrix, alpha and copy flag, and each frame executes instructions
 * from its program counter up to a Return. Update turns elapsed time into whole frames at the
 * slam's fps. Render draws every layer that has an image. SlamView hosts one runtime in the GUI,
 * steps it unless paused, and can chain to another slam by turning looping off and swapping
 * runtimes when the current one finishes.
 */
using System;
using UnityEngine;

public class IGSlamRuntime
{
    public delegate void IGSlamRuntimeDelegate(IGSlamRuntime runtime);

    private bool m_loop = true;
    /// <summary>
    /// Layer arrays are sized by layer_count. The image and path lists are copied so
    /// SetImageForAssetNamed can swap images without touching the slam. NextFrame runs the first
    /// frame at once, so layers are populated before the first Render.
    /// </summary>
    public IGSlamRuntime(IGSlam slam)
    {
        m_slam = slam;
        m_images = new GUIImage[m_slam.layer_count];
        m_matricies = new AffineTransform[m_slam.layer_count];
        m_alphas = new float[m_slam.layer_count];
        m_copy_pixels = new bool[m_slam.layer_count];
        m_image_list = new GUIImage[m_slam.images.Length];
        m_image_path_list = new string[m_slam.images.Length];
        for (int i = 0; i < slam.images.Length; i++)
        {
            m_image_list[i] = slam.images[i];
            m_image_path_list[i] = slam.image_paths[i];
        }
        NextFrame();
    }
    public IGSlamRuntimeDelegate FinishedDelegate {
        set { m_finished_delegate = value; }
    }

    /// <summary>
    /// Replaces only the first image whose path matches. The new image goes into the list used by
    /// later SetImage instructions and into any layer currently showing the old image, compared by
    /// reference. Unmatched names are ignored.
    /// </summary>
    public void SetImageForAssetNamed(GUIImage image, String asset_name) {
        for (int i = 0, n = m_image_path_list.Length; i < n; i++) {
            if (m_image_path_list[i] == asset_name) {
                for (int j = 0; j < m_images.Length; j++) {
                    if (m_images[j] == m_image_list[i]) {
                        m_images[j] = image;
                    }
                }
                m_image_list[i] = image;
                break;
            }
        }
    }

    public bool Loop {
        get { return m_loop; }
        set { m_loop = value; }
    }
    public IGAudioMixer Mixer {
        get { return m_mixer; }
        set { m_mixer = value; }
    }
    public void Update(float delta_time)
    {
        // Leftover time carries over. At 30 fps a frame lasts about 0.0333 s, so a delta of 0.05
        // runs one frame and keeps about 0.0167. An fps of 0 makes spf infinite, so no frame ever
        // advances.
        m_time += delta_time;
        float spf = 1.0f / m_slam.fps;
        while (m_time >= spf)
        {
            m_time -= spf;
            NextFrame();
        }
    }

    public void NextFrame() {
        // Once paused, the runtime stays frozen, because nothing here clears the flag.
        if (m_paused) {
            return;
        }
        int ret_count = 0;
        int hide_count = 0;
        int palyback_count = 0;
        int load_count = 0;
        int transform_count = 0;
        int pc;
        bool straw_man = false;
        // The increment also runs after a Return, so pc ends just past it and the next frame
        // starts at the following instruction.
        for (pc = m_pc; pc < m_slam.instruction_count && !straw_man; pc++)
        {
            IGSlamInstruction inst = m_slam.instructions[pc];
            switch (inst.op)
            {
                case VSSlamOp.Return:
                    ret_count++;
                    straw_man = true;
                    break;
                case VSSlamOp.HideImage:
                    hide_count++;
                    m_images[inst.layer] = null;
                    break;
                case VSSlamOp.PlaySound:
                    palyback_count++;
                    if (null != m_mixer)
                        m_mixer.Play(m_slam.sounds[inst.image_idx], inst.alpha);
                    break;
                case VSSlamOp.SetImage:
                    load_count++;
                    m_images[inst.layer] = m_image_list[inst.image_idx];
                    break;
                case VSSlamOp.SetTransform:
                    transform_count++;
                    // The ref local writes the matrix straight into the array slot.
                    ref AffineTransform m = ref m_matricies[inst.layer];
                    m = inst.matrix;
                    m_alphas[inst.layer] = inst.alpha;
                    m_copy_pixels[inst.layer] = inst.copy_pixels;
                    break;
                default:
                    throw new System.Exception("IGSlamRuntime.nextFrame invalid op:" + inst.op);
            }
        }
        m_frame_count++;
        // Reaching the end of the program, including when the last instruction is a Return, wraps
        // pc to 0. Without looping, the delegate runs first and the runtime is then paused, still
        // rewound.
        if (pc == m_slam.instruction_count) {
            if (!m_loop) {
                if (null != m_finished_delegate) {
                    m_finished_delegate(this);
                }
                m_paused = true;
            }
            pc = 0;
            m_frame_count = 0;
        }
        m_pc = pc;
    }

    /// <summary>
    /// Layers draw in index order, so higher layers land on top. Push and Pop keep each layer's
    /// matrix, alpha and scale from reaching the next layer; the outer 0.25 scale applies to all of
    /// them.
    /// </summary>
    public void Render(Graphics2D g) {
        g.Scale(0.25f);
        for (int i = 0, n = m_images.Length; i < n; i++) {
            if (m_images[i] == null) {
                continue;
            }
            g.Push();
            g.MultMatrix(ref m_matricies[i]);
            g.MultAlpha(m_alphas[i]);
            g.Scale(4.0f);
            g.DrawImage(m_images[i]);
            g.Pop();
        }
    }
    
    //set to slam being presenred by runtime
    private IGSlam m_slam;
    
    //current program counter;
    private int m_pc;
    
    //current state
    private GUIImage[] m_images;
    private AffineTransform[] m_matricies;
    private float[] m_alphas;
    private bool[] m_copy_pixels;
    
    //elapsed time since last frame change
    private float m_time;
    
    //loaded image list/path list
    private GUIImage[] m_image_list;
    private String[] m_image_path_list;
    
    //runtime characteristics
    private bool m_paused;
    private int m_frame_count;
    
    private IGAudioMixer m_mixer;
    
    private IGSlamRuntimeDelegate m_finished_delegate;
}

public class SlamView : GUIView
{
    public SlamView()
    {
        // no-op
    }
    public SlamView(Rect bounds) : this()
    {
        m_slam = null;
        m_runtime = null;

        // base class members
        m_frame = bounds;
    }
    /// <summary>
    /// Plays slam in a frame of its size.
    /// </summary>
    public SlamView(IGSlam slam) : this(new Rect(0, 0, slam.width / FTRuntime.SCALE, slam.height / FTRuntime.SCALE))
    {
        Slam = slam;
    }
    /// <summary>
    /// Assigning a slam builds a fresh runtime and drops any pending next slam. The new runtime has
    /// no mixer, so sounds stay silent until Mixer is set.
    /// </summary>
    public IGSlam Slam
    {
        get { return m_slam; }
        set { 
            m_slam = value;
            m_slam_next = null;
            m_runtime = new IGSlamRuntime(m_slam);
        }
    }
    /// <summary>
    /// Runs as the old runtime's finished delegate. The mixer is carried over, and the new runtime
    /// loops by default.
    /// </summary>
    public void CallbackNextSlam(IGSlamRuntime rt) {
        m_runtime = new IGSlamRuntime(m_slam_next);
        m_runtime.Mixer = rt.Mixer;
        m_slam = m_slam_next;
        m_slam_next = null;
    }
    /// <summary>
    /// Needs an existing runtime, so Slam must be set first. Setting it again before the current
    /// slam finishes just replaces the pending slam.
    /// </summary>
    public IGSlam NextSlam {
        set { 
            m_slam_next = value;
            m_runtime.FinishedDelegate = CallbackNextSlam;
            m_runtime.Loop = false;
        }
    }
    public bool Loop {
        get { return m_runtime.Loop; }
        set { m_runtime.Loop = value; }
    }
    public IGSlamRuntime Runtime {
        get { return m_runtime; }
    }
    public bool Paused {
        get { return m_paused; }
        set { m_paused = value; }
    }
    protected override void Update()
    {
        // This pause flag is separate from the runtime's own, which only NextFrame sets when a
        // non-looping program ends.
        if (m_runtime != null && !m_paused)
        {
            m_runtime.Update(FTTime.deltaTime);
        }
    }
    protected override void Render(Graphics2D g)
    {
        if (m_runtime != null)
        {
            m_runtime.Render(g);
        }
    }

    // specific to slam view
    private IGSlam m_slam;
    private IGSlam m_slam_next;
    private IGSlamRuntime m_runtime;
    
    // runtime characteristics
    private bool m_paused;
}
