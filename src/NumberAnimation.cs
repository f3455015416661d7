/*
 * Shows an integer as a row of digit images that counts up from zero by a fixed step each frame
 * and then, when looping, pulses in scale without end. LoopNumbers must be called first: it builds
 * one hidden Image per digit, loads the sprites, and either leaves Update to count up or shows the
 * final value at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LuaInterface;

public class NumberAnimation : MonoBehaviour
{
    /// <summary>
    /// Loaded once per instance, from the folder its first LoopNumbers call's bLoop picks.
    /// </summary>
    private Sprite[] m_oNumList = new Sprite[10];
    ArrayList m_oImgList = new ArrayList();
    int m_iTotalNum;
    int m_iNowNum;
    /// <summary>
    /// Added per frame; with a target of 5000 the shown values are 2123, 4246, then 5000 after
    /// clamping.
    /// </summary>
    int m_iAddNum = 2123;
    bool m_bLoop = true;
    int m_iState  = 0;//0为变小 1为变大


    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        if (m_iTotalNum > 0 && m_iNowNum < m_iTotalNum)
        {
            m_iNowNum += m_iAddNum;
            if (m_iNowNum > m_iTotalNum)
                m_iNowNum = m_iTotalNum;
            setNumber();
        }
    }

    void setNumber()
    {
        string sNum = m_iNowNum.ToString();
        int iLength = sNum.Length;
        for (int i = 0; i < iLength; i++)
        {
            // Images are placed right to left, so the last digit goes to index 0; while the
            // running value has fewer digits than the target, the leading images stay disabled.
            Image imgCtrl = m_oImgList[iLength - 1 - i] as Image;
            if (imgCtrl)
            {
                imgCtrl.enabled = true;
                imgCtrl.sprite = m_oNumList[int.Parse(sNum.Substring(i, 1))];
            }
        }

        if (m_iNowNum == m_iTotalNum && m_bLoop)
            showScale();
    }


    //使用动画显示比分
    void showScale()
    {
        float fScale = 1;
        if(m_iState == 0)
        {
            fScale = 1.2f;
            m_iState = 1;
        }else
        {
            m_iState = 0;
        }

        // Alternates between 1.2 and 1 over one second each and starts the next tween when this
        // one completes.
        LTDescr tDesc = LeanTween.scale(this.gameObject, new Vector3(fScale, fScale,fScale), 1f);
        tDesc.setOnComplete(showScale);

    }

    void init()
    {
        for (int i = 0; i < 10; i++)
        {
            if(m_bLoop) 
            {
                m_oNumList[i] = Resources.Load("number/" + i, typeof(Sprite)) as Sprite;
            }
            else
            {
                m_oNumList[i] = Resources.Load("hall/" + i, typeof(Sprite)) as Sprite;
            }
        }
    }

    /// <summary>
    /// 产生一组数字
    /// </summary>
    public void LoopNumbers(int iNum, bool bLoop = true)
    {
        m_bLoop = bLoop;
        // A new value replaces the digits of the last one and counts up from zero.
        foreach (Image old in m_oImgList)
            Destroy(old.gameObject);
        m_oImgList.Clear();
        m_iNowNum = 0;
        //通知到最终数值
        int iCount = iNum.ToString().Length;
        m_iTotalNum = iNum;

        if (m_oNumList[0] == null)
            init();

        // Centres the row at 70 units per digit: three digits sit at x 65, -5 and -75.
        float fDeltaX = (iCount * 70) / 2.0f - 40;
        for (int i = 0; i < iCount; i++)
        {
            GameObject obj = new GameObject("obj" + i);
            obj.transform.parent = this.transform;

            Image img = obj.AddComponent<Image>();
            img.sprite = m_oNumList[0];
            img.rectTransform.sizeDelta = new Vector2(img.sprite.rect.width, img.sprite.rect.height);
            obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            obj.transform.localPosition = new Vector3((fDeltaX - 70 * i), 0, 0);
            img.enabled = false;
            m_oImgList.Add(img);
        }

        // Without looping the value is set at once, so Update has nothing left to add.
        if (!m_bLoop)
        {
            m_iNowNum = m_iTotalNum;
            setNumber();
        }
    }


}
