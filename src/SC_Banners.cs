/*
 * Shows one short-lived banner at a time: a sprite from an asset bundle with centred text that
 * slides in, waits, then slides out and fades before it is destroyed. The static entry point
 * creates one shared instance on first use, so a new call removes any banner still on screen and
 * restarts the sequence. Init builds the objects and starts the slide-in tween. onComplete then
 * runs twice, with phase 1 to schedule the exit and phase 2 to destroy, while onUpdate drives the
 * fade.
 */
using UnityEngine;
using UnityEngine.UI;

[SLua.CustomLuaClass]
public class SC_Banners {
    /// <summary>
    /// Shared instance holding the current banner, so at most one banner exists at once.
    /// </summary>
    static SC_Banners m_pInstance;
    private GameObject m_pBanner;
    private AssetBundle m_pBundle;
    private Font m_pFont;

    private int updateCount;
    private int m_iType;

    public static void showBanner(string pMessage, Color color, string baseBundle, int type, GameObject parent = null) {
        if (m_pInstance == null) {
            m_pInstance = new SC_Banners();
        }

        m_pInstance.Init(pMessage, color, baseBundle, type, parent);
    }

    void Init(string pMessage, Color color, string baseBundle, int type, GameObject parent = null) {
        // Cancelling the old banner's tweens first stops their pending callbacks from firing
        // against the next banner.
        if (m_pBanner) {
            LeanTween.cancel(m_pBanner);
            GameObject.DestroyImmediate(m_pBanner);
            m_pBanner = null;
            updateCount = 0;
        }
        m_pBanner = new GameObject("SC_Banner");
        if (parent == null)
            m_pBanner.transform.SetParent(GameObject.FindWithTag("TopUIH").transform);
        else
            m_pBanner.transform.SetParent(parent.transform);
        m_pBanner.transform.localScale = Vector3.one;
        // Type 1 starts 150 below its resting point and rises to y 0; any other type starts 200 to
        // the right and slides to x 0.
        if (type == 1)
            m_pBanner.transform.localPosition = new Vector3(0, -150, 0);
        else
            m_pBanner.transform.localPosition = new Vector3(200, 0, 0);
        // The bundle is fetched only on the first call; while it is set, later baseBundle
        // arguments are ignored.
        if (!m_pBundle) {
            m_pBundle = API.BundleTable[baseBundle] as AssetBundle;
        }
        m_iType = type;
        Image image = m_pBanner.AddComponent<Image>();
        image.sprite = m_pBundle.LoadAsset("sc_banner", typeof(Sprite)) as Sprite;
        // Banner size is the sprite texture size times 2.2; the text rect copies it below.
        image.rectTransform.sizeDelta = new Vector2(image.sprite.texture.width * 2.2f, image.sprite.texture.height * 2.2f);
        image.preserveAspect = true;

        GameObject txtObj = new GameObject("txt");
        txtObj.transform.SetParent(m_pBanner.transform);
        txtObj.transform.localPosition = Vector3.zero;
        txtObj.transform.localScale = Vector3.one;
        Text text = txtObj.AddComponent<Text>();
        text.color = color;
        if (!m_pFont) {
            m_pFont = Font.CreateDynamicFontFromOSFont("Arial", 40);
        }
        text.font = m_pFont;
        text.alignment = TextAnchor.MiddleCenter;
        text.resizeTextMaxSize = 35;
        text.resizeTextForBestFit = true;
        text.text = pMessage;
        txtObj.GetComponent<RectTransform>().sizeDelta = image.rectTransform.sizeDelta;

        CanvasGroup cg = m_pBanner.AddComponent<CanvasGroup>();
        cg.interactable = false;
        cg.blocksRaycasts = false;
        LTDescr ld = null;
        if (type == 1)
            ld = LeanTween.moveLocalY(m_pBanner, 0, 0.3f);
        else
            ld = LeanTween.moveLocalX(m_pBanner, 0, 0.4f);
        ld.setOnComplete(onComplete);
        // Phase 1 tells onComplete that the entrance has finished.
        ld.setOnCompleteParam(1);
    }

    private void onComplete(object obj) {
        // The phase arrives as a boxed completion parameter and is read back through its string
        // form.
        int phase = int.Parse(obj.ToString());
        if (phase == 1) {
            if (m_pBanner) {
                if (m_iType == 1)
                    LeanTween.moveLocalY(m_pBanner, 150, 0.25f).setDelay(2);
                else
                    LeanTween.moveLocalX(m_pBanner, -200, 0.35f).setDelay(2);
                LTDescr ld;
                // After the same 2-second delay, the exit move and the fade run together; only the
                // fade carries the phase-2 callback and the per-tick onUpdate.
                if (m_iType == 1)
                    ld = LeanTween.alpha(m_pBanner, 0, 0.3f).setDelay(2).setOnComplete(onComplete);
                else
                    ld = LeanTween.alpha(m_pBanner, 0, 0.4f).setDelay(2).setOnComplete(onComplete);
                ld.setOnCompleteParam(2);
                ld.setOnUpdate(onUpdate);
            }
        }
        else if (phase == 2) {
            // Phase 2 ends the banner; resetting updateCount lets the next banner's fade start
            // from full alpha.
            GameObject.DestroyImmediate(m_pBanner);
            m_pBanner = null;
            updateCount = 0;
        }
    }

    /// <summary>
    /// The CanvasGroup alpha drops by 1/12 on each update tick, so it reaches zero after 12 ticks
    /// whatever the frame rate. It goes negative if there are more ticks. updateCount is reset with
    /// every new banner.
    /// </summary>
    private void onUpdate(float fTime) {
        if (m_pBanner) {
            CanvasGroup cg = m_pBanner.GetComponent<CanvasGroup>();
            if (cg) {
                updateCount++;
                cg.alpha = 1.0f - (updateCount * (1/12.0f));
            }
        }
    }
}
