/*
 * Draws a number as a row of sprite glyphs under a given parent, optionally shortened with a k or
 * m suffix. The static factory caches the asset bundle and loads fourteen glyph sprites once into
 * a shared array. Init then creates the container and calls setNumbers, which can be called again
 * later to redraw. Glyph children are reused by name and placed left to right, and extra children
 * left over from a longer earlier value are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


[SLua.CustomLuaClass]
public class SC_Number {
    /// <summary>
    /// Static and set once: the first bundle name passed to createNumber is the one every later
    /// instance uses.
    /// </summary>
    static AssetBundle m_pBaseBundle;

    /// <summary>
    /// Slots 0–9 hold digits, 10 the comma, 11 k, 12 m and 13 the decimal point, as mapped in
    /// setNumbers.
    /// </summary>
    static Sprite[] m_oNumberList = new Sprite[14];

    private bool m_bShowKm;
    private float m_fNumberW;

    public float M_fNumberW {
        get { return m_fNumberW; }
    }

    GameObject sc_number;

    public GameObject Sc_number {
        get { return sc_number; }
    }

    public static SC_Number createNumber(string iNum, Transform parent, string baseBundleName = "hallnew",int bShowKm = 0) {
        if (!m_pBaseBundle) {
            m_pBaseBundle = API.BundleTable[baseBundleName] as AssetBundle;
        }
        SC_Number sc_Number = new SC_Number();
        // Returns null when the bundle or the first glyph sprite cannot be loaded.
        if (!sc_Number.Init(iNum, parent, bShowKm))
            return null;
        return sc_Number;
    }

    bool Init(string iNum, Transform parent, int bShowKm = 0) {
        if (!m_pBaseBundle) {
            return false;
        }
        // Slot 0 serves as the loaded flag, so a load that left it empty is retried on the next
        // Init.
        if (!m_oNumberList[0]) {
            for (int i = 0; i < 14; i++) {
                m_oNumberList[i] = m_pBaseBundle.LoadAsset("sc_number_"+i, typeof(Sprite)) as Sprite;
            }
        }
        if (!m_oNumberList[0]) {
            return false;
        }

        m_bShowKm = bShowKm > 0;

        sc_number = new GameObject("sc_number");
        sc_number.transform.SetParent(parent);
        sc_number.transform.localPosition = new Vector3(10, -8, 0);
        sc_number.transform.localScale = new Vector3(0.65f, 0.65f, 1);
        // The container copies the parent's layer, and each glyph later copies the container's.
        sc_number.layer = parent.gameObject.layer;
        setNumbers(iNum);
        return true;
    }

    public void setLocalPosition(Vector3 localPosition) {
        setLocalPosition(localPosition,sc_number.transform.localScale);
    }
    public void setLocalPosition(Vector3 localPosition,Vector3 localScale) {
        if (!sc_number)
            return;
        sc_number.transform.localPosition = localPosition;
        sc_number.transform.localScale = localScale;
    }
    public void setNumbers(string iNum) {
        if (!sc_number)
            return;
        // ulong.Parse accepts only unsigned digit strings; anything else throws before any glyph
        // changes.
        ulong num = ulong.Parse(iNum);
        string cutter = string.Empty;
        float offset = 0.0f;
        // Integer division truncates: with suffixes on, 25999 becomes 25 plus "k" and 1500000
        // becomes 1 plus "m"; values below 1000 get no suffix.
        if (m_bShowKm)
        {
            // k
            if (num >= 1000 && num < 1000 * 1000)
            {
                num = num / 1000;
                cutter = "k";
            }
            // m
            else if (num >= 1000 * 1000)
            {
                num = num /(1000 * 1000);
                cutter = "m";
            }
        }

        string show = NumberUtil.formatAddDou (num.ToString()) + cutter;

        // Read before the loop adds children, so it counts the old glyphs that may need removing.
        int oldGlyphCount = sc_number.transform.childCount;
        // Digit images named num_i are reused where they exist. Each is placed at the running
        // offset and advances it by its native width minus 4, so glyphs overlap slightly.
        for (int i=0; i<show.Length; i++) {
            Transform trans = sc_number.transform.FindChild("num_"+i);
            Image numImage = null;
            if (trans) {
                numImage = trans.GetComponent<Image>();
            } else {
                GameObject imageObj = new GameObject("num_"+i);
                numImage = imageObj.AddComponent<Image>();
                imageObj.transform.SetParent(sc_number.transform);
                imageObj.transform.localScale = Vector3.one;
                imageObj.layer = sc_number.layer;
            }
            numImage.transform.localPosition = new Vector3(offset,0,0);

            cutter = show.Substring(i,1);
            if (cutter == ",") {
                numImage.sprite = m_oNumberList[10];
            } else if (cutter == ".") {
                numImage.sprite = m_oNumberList[13];
            }
            else if (cutter == "k") {
                numImage.sprite = m_oNumberList[11];
            }
            else if (cutter == "m") {
                numImage.sprite = m_oNumberList[12];
            }else{
                // Any other character must be a single digit, because int.Parse on it selects the
                // sprite slot.
                numImage.sprite = m_oNumberList[int.Parse(cutter)];
            }


            numImage.SetNativeSize ();
            offset += (numImage.rectTransform.rect.width-4);
        }
        // Total advance of the row: three glyphs each 30 wide give 3 × (30 − 4) = 78.
        m_fNumberW = offset;

        // Only glyphs beyond the new length are destroyed, so a shorter value leaves no stale
        // digits.
        for (int i=show.Length; i<oldGlyphCount; i++) {
            Transform trans = sc_number.transform.FindChild("num_"+i);
            if (trans) {
                GameObject.DestroyImmediate(trans.gameObject);
            }
        }
    }
}
