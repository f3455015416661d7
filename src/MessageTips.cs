/*
 * Shows a short toast banner holding a text message. The banner slides in, waits two seconds, then
 * slides out while fading and is destroyed. One lazily created instance holds the current banner,
 * so each showBanner call destroys any banner still on screen before building the next. Init
 * builds the banner and chains onComplete to the entry tween. onComplete starts the delayed exit
 * move and fade, whose onUpdate lowers the CanvasGroup alpha and whose onFadeComplete destroys the
 * banner and resets the state.
 */
using SLua;
using DG.Tweening;
using GardeVio;
using UnityEngine;
using UnityEngine.UI;

[CustomLuaClass]
public class MessageTips
{
    private static MessageTips m_pInstance;
    private GameObject m_pBanner;
    /// <summary>
    /// Loaded from API.BundleTable on the first Init and reused afterwards. Once it is set, later
    /// baseBundle arguments are not used.
    /// </summary>
    private AssetBundle m_pBundle;
    private int updateCount;
    /// <summary>
    /// Stored because onComplete takes no arguments but must pick the exit that matches the entry.
    /// </summary>
    private int m_iType;

    public static void showBanner(string pMessage, Color color, string baseBundle, int type, GameObject parent = null)
    {
        if (m_pInstance == null)
        {
            m_pInstance = new MessageTips();
        }
        m_pInstance.Init(pMessage, color, baseBundle, type, parent);
    }

    void Init(string pMessage, Color color, string baseBundle, int type, GameObject parent = null)
    {
        if (m_pBanner)
        {
            // Tweens are killed before destroying so no pending callback touches the old banner.
            // updateCount resets so the next fade starts at full alpha.
            SC_LuaTween.DOKill(m_pBanner);
            MonoBehaviour.DestroyImmediate(m_pBanner);
            m_pBanner = null;
            updateCount = 0;
        }

        m_pBanner = new GameObject("MessageTips");
        if (parent == null)
        {
            // Without a parent, the banner attaches to the object tagged "UI".
            m_pBanner.transform.SetParent(GameObject.FindWithTag("UI").transform);
        }
        else
        {
            m_pBanner.transform.SetParent(parent.transform);
        }
        m_pBanner.transform.localScale = Vector3.one;
        if (type == 1)
        {
            // Type 1 starts 150 below its parent's origin and rises to 0. Any other type starts
            // 200 to the right and slides to 0.
            m_pBanner.transform.localPosition = new Vector3(0f,                 
                -150f, 
                0);
        }
        else
        {
            m_pBanner.transform.localPosition = new Vector3(
                200f,
                0f, 0);
        }
        

        if (!m_pBundle)
        {
            m_pBundle = API.BundleTable[baseBundle] as AssetBundle;
        }

        m_iType = type;

        Image image = m_pBanner.AddComponent<Image>();
        image.sprite = m_pBundle.LoadAsset("MessageTips.png", typeof(Sprite)) as Sprite;
        image.rectTransform.sizeDelta = new Vector2(333, 70);
        image.preserveAspect = true;

        GameObject txtObject = new GameObject("txt");
        txtObject.transform.SetParent(m_pBanner.transform);
        txtObject.transform.localPosition = Vector3.zero;
        txtObject.transform.localScale = Vector3.one;
        Text msg = txtObject.AddComponent<Text>();
        msg.color = color;
        msg.font = Font.CreateDynamicFontFromOSFont("Arial", 40);
        msg.alignment = TextAnchor.MiddleCenter;
        msg.resizeTextMaxSize = 35;
        msg.resizeTextForBestFit = true;
        msg.text = pMessage;
        // The text area is 100 wider than the 333 by 70 background, so 433 by 70. Best fit shrinks
        // the message to fit, capped at size 35.
        txtObject.GetComponent<RectTransform>().sizeDelta = new Vector2(image.rectTransform.sizeDelta.x + 100, image.rectTransform.sizeDelta.y);
        CanvasGroup canvasG = m_pBanner.AddComponent<CanvasGroup>();
        canvasG.interactable = false;
        // Clicks pass through the banner. The CanvasGroup is also what onUpdate fades.
        canvasG.blocksRaycasts = false;

        if (type == 1)
        {
            SC_LuaTween.DOLocalMoveY(m_pBanner, 0f, 0.3f, false, EaseType.Linear, null).OnComplete(onComplete);
        }
        else
        {
            SC_LuaTween.DOLocalMoveX(m_pBanner, 0f, 0.4f, false, EaseType.Linear, null).OnComplete(onComplete);
        }      
    }

    void onComplete()
    {
        if (m_iType == 1)
        {
            // The 2 second delay matches the fade's delay, so the exit move and the fade start
            // together.
            SC_LuaTween.DOLocalMoveY(m_pBanner, 150f, 0.25f, false, EaseType.Linear, null).SetDelay(2f);
        }
        else
        {
            SC_LuaTween.DOLocalMoveX(m_pBanner, -200f, 0.35f, false, EaseType.Linear, null).SetDelay(2f);
        }
        

        CanvasGroup canvasG = m_pBanner.GetComponent<CanvasGroup>();
        if (m_iType == 1)
        {
            SC_LuaTween.DOFade(canvasG.gameObject,
                0, 0.3f, false, EaseType.Linear, null).OnComplete(onFadeComplete).OnUpdate(onUpdate).SetDelay(2f);
        }
        else
        {
            SC_LuaTween.DOFade(canvasG.gameObject,
                0, 0.4f, false, EaseType.Linear, null).OnComplete(onFadeComplete).OnUpdate(onUpdate).SetDelay(2f);
        }
        
    }

    //结束后销毁
    void onFadeComplete()
    {
        // Clearing the reference and the counter lets the next showBanner build a fresh banner.
        GameObject.DestroyImmediate(m_pBanner);
        m_pBanner = null;
        updateCount = 0;
    }

    /// <summary>
    /// Alpha here depends on how many times this callback has run, not on how far the tween has
    /// progressed.
    /// </summary>
    void onUpdate()
    {
        if (m_pBanner)
        {
            CanvasGroup canvasG = m_pBanner.GetComponent<CanvasGroup>();
            if (canvasG)
            {
                updateCount += 1;
                // 0.0833… is 1/12, so alpha reaches 0 on the 12th update after updateCount resets.
                canvasG.alpha = 1 - 0.08333333333333333333333333333333f * updateCount;
            }
        }
    }
}
