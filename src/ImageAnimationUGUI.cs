/*
 * Plays a frame-by-frame animation on a UI element. When isImage is set, it takes the sprites of
 * SpriteRenderer assets and shows them in an Image; otherwise it shows the textures of GUITexture
 * assets in a RawImage. Start finds or adds the target component, loads textures from Resources in
 * texture mode, and works out repeatPlay from totalPlayCount. Update then advances m_curFrame
 * every m_sep seconds and hands it to show. setBundleName swaps in the sprites of a loaded asset
 * bundle and redraws frame 0. When not looping, show holds the last frame for a number of ticks
 * and then hides and destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SLua;
using Debugger = Logger.Debugger;
using UnityEngine.SceneManagement;
using DG.Tweening;
using ArabicSupport;
using GardeVio;
using Gif2Textures;

[CustomLuaClass]
public class ImageAnimationUGUI : MonoBehaviour
{
    public UnityEngine.SpriteRenderer[] m_sprites;
    public UnityEngine.GUITexture[] m_Textures;

    private Image m_Image;

    private RawImage m_RawImage;

    /// <summary>
    /// Caches loaded frame arrays: SpriteRenderer[] keyed by bundle name, or GUITexture[] keyed by
    /// Resources path. Because it is an instance field, each component keeps its own cache.
    /// </summary>
    private Hashtable allSprite = new Hashtable();

    public string SpriteAnimalDirc = string.Empty;

    private float m_delta;

    /// <summary>
    /// Seconds between frames. Update advances only once the time gathered strictly exceeds this,
    /// so 0.04 gives a little under 25 frames a second.
    /// </summary>
    public float m_sep = 0.04f;

    //播放第几帧
    public int m_curFrame = 0;
    public string BaseBundleName = string.Empty;
    public int totalPlayCount = 20;

    public bool isImage = true;

    public bool isLoop = true;

    private AssetBundle m_pBundle;

    public int FrameCount
    {
        get
        {
            return isImage ? m_sprites.Length : m_Textures.Length;
        }
    }

    /// <summary>
    /// repeatPlay is how many past-the-end ticks show accepts before stopping. delayPlay counts
    /// those ticks from 1.
    /// </summary>
    private int repeatPlay = 1;
    private int delayPlay = 1;

    public bool startPlay = true;
    public bool playedDestroy = true;
    public float delayDestroy = 0.2f;
    /// <summary>
    /// An empty name clears the Image's sprite but keeps the old frames. A name missing from
    /// API.BundleTable returns with nothing changed. Otherwise the sprites come from the cache or
    /// from the bundle, and frame 0 is drawn even if startPlay is false.
    /// </summary>
    public void setBundleName(string strName)
    {
        if (strName == string.Empty)        //播动画图片没有时，隐藏
        {
            if (m_Image != null)
            {
                m_Image.sprite = null;
            }
            return;
        }
        BaseBundleName = strName;
        if (allSprite.ContainsKey(BaseBundleName))
        {
            m_sprites = (SpriteRenderer[])allSprite[BaseBundleName];
        }
        else
        {
            m_pBundle = API.BundleTable[BaseBundleName] as AssetBundle;
            if (!m_pBundle)
            {
                return;
            }
            m_sprites = null;
            // Each asset's SpriteRenderer fills the matching slot. An asset without one leaves a
            // null slot, which show logs as an error and skips.
            GameObject[] targets = m_pBundle.LoadAllAssets<GameObject>();
            m_sprites = new SpriteRenderer[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                m_sprites[i] = targets[i].GetComponent<SpriteRenderer>();
            }
            allSprite.Add(BaseBundleName, m_sprites);
        }
        m_curFrame = 0;
        show(m_curFrame);
    }


    void Start()
    {
        if (isImage)
        {
            if (m_Image == null)
            {
                Image image = gameObject.GetComponent<Image>();
                if (image == null)
                {
                    m_Image = gameObject.AddComponent<Image>();
                }
                else
                {
                    m_Image = image;
                }
            }
            // With no sprites yet, setBundleName starts the frames later.
            if (m_sprites.Length == 0)
            {
                return;
            }
            if (m_sprites.Length < totalPlayCount)
            {
                // Example: with 6 sprites and totalPlayCount 20, this gives 20 / 6 + 1 = 4. With
                // 20 or more sprites it stays 1.
                repeatPlay = totalPlayCount / m_sprites.Length + 1;
            }
        }
        else
        {
            if (m_RawImage == null)
            {
                RawImage image = gameObject.GetComponent<RawImage>();
                if (image == null)
                {
                    m_RawImage = gameObject.AddComponent<RawImage>();
                }
                else
                {
                    m_RawImage = image;
                }
            }

            // A non-blank path replaces the inspector's m_Textures with every GUITexture found
            // under that Resources path, and the result is cached per path.
            if (!SpriteAnimalDirc.Trim().Equals(string.Empty))
            {
                if (allSprite.ContainsKey(SpriteAnimalDirc))
                {
                    m_Textures = (GUITexture[])allSprite[SpriteAnimalDirc];
                }
                else
                {
                    m_Textures = Resources.LoadAll<GUITexture>(SpriteAnimalDirc);
                    allSprite.Add(SpriteAnimalDirc, m_Textures);
                }
            }
            if (m_Textures.Length == 0)
            {
                return;
            }
            if (m_Textures.Length < totalPlayCount)
            {
                repeatPlay = totalPlayCount / m_Textures.Length + 1;
            }
        }
        if (startPlay)
        {
            show(m_curFrame);
        }
    }

    public void SetStartPlay(bool isPlay)
    {
        startPlay = isPlay;
    }


    /// <summary>
    /// Draws a frame and sets the component to its native size. Past the end, the index is clamped
    /// to the last frame. Example with 6 frames and repeatPlay 4: ticks asking for frame 6 show
    /// frame 5 while delayPlay goes from 1 to 4, and the next such tick stops and destroys the
    /// object.
    /// </summary>
    public void show(int frame)
    {
        if (frame >= FrameCount)
        {
            frame = FrameCount - 1;
            m_curFrame = frame;
            if (delayPlay >= repeatPlay)
            {
                if (playedDestroy)
                {
                    // Deactivating the object stops Update from advancing. Destruction is then
                    // handed to FrameDelayCall with delayDestroy.
                    StopAnimaltion();
                    FrameDelayCall.AddTime(() =>
                    {
                        // Unity's null check on the component covers an object destroyed
                        // during the delayDestroy wait.
                        if (this != null)
                        {
                            UnityEngine.MonoBehaviour.Destroy(gameObject);
                        }
                    }, delayDestroy,1);
                }
            }
            else
            {
                delayPlay += 1;
            }
        }

        if (isImage && m_Image != null)
        {
            if (m_sprites[frame] == null)
            {
                Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>@@@@@@@@@@@@@");
                return;
            }
            m_Image.sprite = m_sprites[frame].sprite;
            // Resizing to each sprite's own size keeps frames of different sizes from being
            // stretched.
            m_Image.SetNativeSize();
        }
        else if (!isImage)
        {
            m_RawImage.texture = m_Textures[frame].texture;
            m_RawImage.SetNativeSize();
        }
    }

    /// <summary>
    /// Playback does not resume on reactivation until SetStartPlay(true) sets startPlay again.
    /// </summary>
    public void StopAnimaltion()
    {
        startPlay = false;
        m_curFrame = 0;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (startPlay)
        {
            if (FrameCount > 0)
            {
                m_delta += Time.deltaTime;
                if (m_delta > m_sep)
                {
                    // Resetting to zero drops the overshoot, so the real interval runs slightly
                    // past m_sep. At most one frame advances per Update.
                    m_delta = 0;
                    m_curFrame++;

                    // Only looping wraps to 0 here. Without isLoop, the past-end index goes to
                    // show, which clamps it and counts it against repeatPlay.
                    if (m_curFrame >= FrameCount && isLoop)
                    {
                        m_curFrame = 0;
                    }
                    show(m_curFrame);
                }
            }
        }

    }

}
