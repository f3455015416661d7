/*
 * Runs a four-slot carousel that the user turns by swiping horizontally. Awake takes four children
 * in reverse order as items and grows them to their slot scales; the item, icon, controller and
 * show-flag lists rotate together, so index i always means slot i. A touch inside a screen band
 * snapshots each slot's position, scale and alpha, and swipe events blend items toward
 * neighbouring slots from that snapshot. On swipe end the items either tween one slot over while
 * the lists rotate, or tween back to the snapshot, and resetItem then reapplies per-slot alpha,
 * raycasts, animation, layering and tint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


[SLua.CustomLuaClass]
public class ScrollTools : MonoBehaviour {
    /// <summary>
    /// Slot count; InitItems reads this many children, so the object needs at least four.
    /// </summary>
    private const int totalNums = 4;
    /// <summary>
    /// Per-slot snapshots of position, alpha and scale taken at touch start; drag blending and
    /// tween targets read them by slot index.
    /// </summary>
    private List<Vector3> itemsPosList;
    private List<float> itemsAlphaList;
    private List<float> itemsScaleList;
    private List<Transform> itemsIconList;

    /// <summary>
    /// Original animator controllers, kept so icon animation can be removed and later restored.
    /// </summary>
    private List<RuntimeAnimatorController> controller;
    /// <summary>
    /// Show flag per slot, set by setShow; it rotates with the items and drives tint and animation.
    /// </summary>
    private List<bool> itemsShowList;

    private ArrayList itemsList;
    /// <summary>
    /// Starting scale per slot: slot 0 in front at 1, slots 1 and 3 at 0.8, slot 2 at the back at
    /// 0.5.
    /// </summary>
    private float[] scaresList = { 1f, 0.8f, 0.5f, 0.8f };
    /// <summary>
    /// Sibling index per slot, applied in resetItem: slot 0 gets 3 so it draws last and sits on
    /// top, slot 2 gets 0 and draws first.
    /// </summary>
    private int[] siblingList = { 3, 1, 0, 2 };
    /// <summary>
    /// Set once a drag passes the 30-pixel threshold and cleared when the swipe ends.
    /// </summary>
    private bool bMove = false;
    private Rect touchRect;
    /// <summary>
    /// True only when the current touch started inside touchRect; the move and end handlers ignore
    /// touches that did not.
    /// </summary>
    private bool bTouchIn = false;
    /// <summary>
    /// False while a settle tween runs; touch begin and move are ignored until its completion sets
    /// it back.
    /// </summary>
    private bool bEndMove = true;

    private int m_iTime;
    private bool m_bUpdate = false;
    private int m_iMoveCount;
    private int m_iTotalMoveCount;
    /// <summary>
    /// Cleared while a replayed icon animation waits for callBack; every touch handler returns
    /// early until then.
    /// </summary>
    private bool bActionOk = true;

    void Start () {
        // The same three handlers are removed again in OnDestroy.
        EasyTouch.SetEnabled(true);
        EasyTouch.instance.enableUIMode = true;
        EasyTouch.On_Swipe += ccTouchMoved;
        EasyTouch.On_SwipeEnd += ccTouchEnded;
        EasyTouch.On_TouchStart += ccTouchBegan;
    }

    void Awake() {
        // Awake runs before Start, so the items exist before any touch handler is subscribed.
        InitItems();
    }

    void Update() {
        if (m_bUpdate) {
            m_iTime++;

        }
    }

    /// <summary>
    /// Unsubscribes the EasyTouch handlers when the carousel is destroyed.
    /// </summary>
    void OnDestroy() {
        EasyTouch.instance.enableUIMode = false;
        EasyTouch.On_Swipe -= ccTouchMoved;
        EasyTouch.On_SwipeEnd -= ccTouchEnded;
        EasyTouch.On_TouchStart -= ccTouchBegan;
    }

    private void InitItems() {
        itemsList = new ArrayList();
        itemsPosList = new List<Vector3>();
        itemsAlphaList = new List<float>();
        itemsScaleList = new List<float>();
        itemsIconList = new List<Transform>();
        controller = new List<RuntimeAnimatorController>();
        itemsShowList = new List<bool>() { false, false, false, false };
        for (int i = 0; i < totalNums; i++) {
            // Children are read from index 3 down to 0, so the last of the four becomes slot 0.
            Transform ts = transform.GetChild(totalNums- 1 - i);
            if (ts != null) {
                ts.gameObject.SetActive(true);
                itemsList.Add(ts);
                Transform icon = ts.FindChild("icon");
                if (icon) {
                    itemsIconList.Add(icon);
                    controller.Add(icon.GetComponent<Animator>().runtimeAnimatorController);
                    // Only the front slot keeps its animation running.
                    if (i != 0) icon.GetComponent<Animator>().runtimeAnimatorController = null; //暂停动画
                }

                ts.localScale = new Vector3(0, 0, 0);
                // Each item grows from zero to its slot scale over 0.5 s.
                LTDescr ld = LeanTween.scale(ts.gameObject, new Vector3(scaresList[i], scaresList[i], 1), 0.5f);
                itemsPosList.Add(ts.localPosition);

                CanvasGroup cg = ts.GetComponent<CanvasGroup>();
                if (cg) {
                    cg.blocksRaycasts = false;
                    // Raycasts stay off until the last item's grow tween completes; this hook is
                    // attached only when that item has a CanvasGroup.
                    if (i == 3) ld.setOnComplete(onInitComplete);
                }
            }
        }
    }

    private void onInitComplete() {
        for (int i = 0; i < itemsList.Count; i++) {
            // Slot 2, the back item, stays unclickable.
            if (i == 2) continue;
            Transform ts = itemsList[i] as Transform;
            if (ts) {
                CanvasGroup cg = ts.GetComponent<CanvasGroup>();
                if (cg) cg.blocksRaycasts = true;
            }
        }
    }

    public void setShow(bool show, string gid) {
        for (int i = 0; i < itemsList.Count; i++) {
            string gameid = (itemsList[i] as Transform).name;
            // Item names carry the id after a four-character prefix; only the first match changes,
            // and a name shorter than four characters makes Substring throw.
            if (gid == gameid.Substring(4)) {
                itemsShowList[i] = show;
                break;
            }
        }
    }

    public void resetItem() {
        for (int i = 0; i < itemsList.Count; i++) {
            Transform ts = itemsList[i] as Transform;
            if (ts) {
                LeanTween.alpha(ts.gameObject, 1, 0);
                Transform icon = itemsIconList[i];
                CanvasGroup canvasGroup = ts.GetComponent<CanvasGroup>();
                Animator anim = icon.GetComponent<Animator>();
                if (canvasGroup && anim) {
                    // The back slot is half transparent and unclickable; every other slot is
                    // opaque and clickable.
                    if (i == 2) {
                        canvasGroup.alpha = 0.5f;
                        canvasGroup.blocksRaycasts = false;
                    } else {
                        canvasGroup.alpha = 1;
                        canvasGroup.blocksRaycasts = true;
                    }

                    //回复饰品状态
                    bool bShow = itemsShowList[i];
                    // Front slot: its animation is on exactly when its item is shown.
                    if (i == 0) {
                        if (bShow)
                            anim.runtimeAnimatorController = controller[i];
                        else
                            anim.runtimeAnimatorController = null;
                    } else {

                        // Other slots: an icon that still has a controller is stopped; if shown,
                        // it gets its controller back and a 0.1 s delayed callBack removes it
                        // again, blocking touches meanwhile.
                        if( anim.runtimeAnimatorController ) {
                            anim.runtimeAnimatorController = null;
                            if (bShow) {
                                anim.runtimeAnimatorController = controller[i];
                                bActionOk = false;
                                LTDescr ld = LeanTween.delayedCall(0.1f, callBack);
                                ld.setOnCompleteParam(anim);
                            }
                        }
                    }
                }
            }
            // Reapplied after each rotation so drawing order follows the slots, not the items.
            ts.SetSiblingIndex(siblingList[i]);
        }
        // A null argument selects the tint branch of callBack.
        callBack(null);
    }

    private void callBack(object obj) {
        Animator anim = obj as Animator;
        // An Animator argument marks the end of a delayed replay; otherwise shown items are tinted
        // white and hidden ones dark grey (0.3, 0.3, 0.3).
        if (anim) {
            anim.runtimeAnimatorController = null;
            bActionOk = true;
        } else {
            for (int i = 0; i < itemsShowList.Count; i++) {
                bool bShow = itemsShowList[i];
                if (bShow)
                    setItemColor(i, new Color(1f, 1f, 1f));
                else
                    setItemColor(i, new Color(0.3f, 0.3f, 0.3f));
            }
        }
    }

    public void setItemColor(int index, Color color) {
        Transform icon = itemsIconList[index];
        if (icon) {
            for (int j = 0; j < icon.childCount; j++) {
                if (icon.GetChild(j).gameObject.activeSelf) {
                    Image image = icon.GetChild(j).GetComponent<Image>();
                    if (image && image.enabled) {
                        // Only visible images change: inactive children, disabled images and fully
                        // transparent ones keep their colour.
                        if (image.color.a > 0)
                            image.color = color;
                    }
                }
            }
        }
    }

    public bool isMove() {
        // True while dragging or while a settle tween runs; the non-short-circuit OR gives the
        // same result as ||.
        return bMove | !bEndMove;
    }

    void ccTouchBegan(Gesture gesture) {
        if(!bActionOk) return;
        if (!bEndMove) return;
        // Touch band scaled from a 1136-wide layout by Screen.width/1136: at width 2272 it spans
        // the full width and y 200 to 1120.
        touchRect = new Rect(0, 100 * Screen.width / 1136f, 1136 * Screen.width / 1136f, 460 * Screen.width / 1136f);
        if (touchRect.Contains(gesture.startPosition)) {
            bTouchIn = true;
        } else {
            bTouchIn = false;
        }

        if (!bTouchIn) return;

        // Snapshot refreshed on every touch that starts inside the band; the move and end handlers
        // read only this snapshot.
        itemsPosList.Clear();
        itemsAlphaList.Clear();
        itemsScaleList.Clear();

        for (int i = 0; i < itemsList.Count; i++) {
            Transform ts = itemsList[i] as Transform;
            if (ts) {
                itemsPosList.Add(ts.localPosition);
                itemsScaleList.Add(ts.localScale.x);
                itemsAlphaList.Add(ts.GetComponent<CanvasGroup>().alpha);
            }
        }
    }

    void ccTouchMoved(Gesture gesture) {
        if(!bActionOk) return;
        if (!bEndMove) return;
        if (!bTouchIn) return;

        Vector2 startPos = gesture.startPosition;
        Vector2 currentPos = gesture.position;

        float distance = System.Math.Abs(currentPos.x - startPos.x);
        // Movement of 30 px or less counts as a tap and changes nothing.
        if (distance <= 30) return;
        bMove = true;

        // 324 px is one full slot step; longer drags are clamped to it.
        if (distance > 324) distance = 324;

        for (int i = 0; i < itemsList.Count; i++) {
            Transform ts = itemsList[i] as Transform;
            if (ts) {
                Vector3 p = itemsPosList[i];
                Vector3 nextP;
                float curScale = itemsScaleList[i];
                float nextScale;

                float curAlpha = itemsAlphaList[i];
                float nextAlpha;
                if (i == itemsList.Count - 1) {
                    nextP = itemsPosList[0];
                    nextScale = itemsScaleList[0];
                   
                    nextAlpha = itemsAlphaList[0];
                }
                else {
                    nextP = itemsPosList[i + 1];
                    nextScale = itemsScaleList[i + 1];
                 
                    nextAlpha = itemsAlphaList[i + 1];
                }

                Vector3 preP;
                float preScale;
                float preAlpha;
                if (i == 0) {
                    preP = itemsPosList[itemsList.Count - 1];
                    preScale = itemsScaleList[itemsList.Count - 1];
                    
                    preAlpha = itemsAlphaList[itemsList.Count - 1];
                }
                else {
                    preP = itemsPosList[i - 1];
                    preScale = itemsScaleList[i - 1];
                  
                    preAlpha = itemsAlphaList[i - 1];
                }

                // Fraction of a step: a 162 px drag gives 0.5, so a front item at scale 1 blending
                // toward a 0.8 neighbour shows 0.9.
                float speed = distance / 324.0f;

                float scale = 1;
                float alpha = 1;
                // Rightward drags blend each item toward the previous slot's pose, with slot 0
                // wrapping to slot 3; leftward drags blend toward the next slot, with slot 3
                // wrapping to slot 0.
                if (currentPos.x - startPos.x > 0) {
                    if (curScale > preScale) {
                        // Both branches compute cur + speed × (pre − cur), a straight linear
                        // blend.
                        scale = curScale - speed * (curScale - preScale);
                    }
                    else {
                        scale = curScale + speed * (preScale - curScale);
                    }

                    if (curAlpha > preAlpha) {
                        alpha = curAlpha - speed * (curAlpha - preAlpha);
                    }
                    else {
                        alpha = curAlpha + speed * (preAlpha - curAlpha);
                    }
                    // Position uses the same fraction, distance / 324, along the line to the
                    // neighbour.
                    ts.localPosition = new Vector3(p.x + ((preP.x - p.x) / 324.0f * distance), p.y + ((preP.y - p.y) / 324.0f * distance), 0);
                }
                else {
                    if (curScale > nextScale) { 
                        scale = curScale - speed * (curScale - nextScale);
                    }
                    else { 
                        scale = curScale + speed * (nextScale - curScale);
                    }

                    if (curAlpha > nextAlpha) { 
                        alpha = curAlpha - speed * (curAlpha - nextAlpha);
                    }
                    else { 
                        alpha = curAlpha + speed * (nextAlpha - curAlpha);
                    }
                    ts.localPosition = new Vector3(p.x - ((p.x - nextP.x) / 324.0f * distance), p.y - ((p.y - nextP.y) / 324.0f * distance), 0);
                }
                ts.localScale = new Vector3(scale, scale, 1);
                ts.GetComponent<CanvasGroup>().alpha = alpha;
            }
        }
    }

    void ccTouchEnded(Gesture gesture) {
        if(!bActionOk) return;
        if (!bTouchIn) return;
        if (!bMove) return;//出现触碰移动异常情况
        if (!bEndMove) return;
        bMove = false;
        bTouchIn = false;
        Vector2 startPos = gesture.startPosition;
        Vector2 currentPos = gesture.position;

        float distance = System.Math.Abs(currentPos.x - startPos.x);
        // A full step finishes in 0.15 s, a drag of 100 to 324 px finishes in 0.3 s, and a shorter
        // one snaps back to the snapshot.
        if (distance >= 324) {
            if (currentPos.x - startPos.x < 0) {
                // Leftward swipes are type 1 and rightward swipes type 2.
                doMoveRight(1, 0.15f);
            }
            else {
                doMoveRight(2, 0.15f);
            }
        }
        else {
            if (currentPos.x - startPos.x < 0) {
                if (distance >= 100) {
                    doMoveRight(1, 0.3f);
                }
                else {
                    doMoveLeft();
                }
            }
            else {
                if (distance >= 100) {
                    doMoveRight(2, 0.3f);
                }
                else {
                    doMoveLeft();
                }
            }
        }
    }

    private void moveLeftComplete() {
        resetItem();
        bEndMove = true;
    }

    private void moveRightComplete(object obj) {
        int type = int.Parse(obj.ToString());
        if (type == 1) {
            // Type 1 moved each item to the next slot, so the last entry becomes first; all four
            // parallel lists rotate the same way to stay in step.
            itemsList.Insert(0, itemsList[itemsList.Count - 1]);
            itemsList.RemoveAt(itemsList.Count - 1);
            itemsIconList.Insert(0, itemsIconList[itemsIconList.Count - 1]);
            itemsIconList.RemoveAt(itemsIconList.Count - 1);
            controller.Insert(0, controller[controller.Count - 1]);
            controller.RemoveAt(controller.Count - 1);
            itemsShowList.Insert(0, itemsShowList[itemsShowList.Count-1]);
            itemsShowList.RemoveAt(itemsShowList.Count - 1);
        }
        else {
            // Type 2 moved each item to the previous slot, so the first entry goes to the end.
            itemsList.Add(itemsList[0]);
            itemsList.RemoveAt(0);
            itemsIconList.Add(itemsIconList[0]);
            itemsIconList.RemoveAt(0);
            controller.Add(controller[0]);
            controller.RemoveAt(0);
            itemsShowList.Add(itemsShowList[0]);
            itemsShowList.RemoveAt(0);
        }
        resetItem();

        // Touches are accepted again only after resetItem has restyled the new slots.
        bEndMove = true;
    }

    private void doMoveLeft() {
        bEndMove = false;
        float aniTime = 0.3f;
        int iSize = itemsList.Count;
        // Only the last item's alpha tween gets the completion hook; all tweens share one
        // duration.
        int iCount = 0;
        for (int i = 0; i < iSize; i++) {
            Transform ts = itemsList[i] as Transform;
            if (ts) {
                float alpha = itemsAlphaList[i];
                float scal = itemsScaleList[i];
                // Snap-back: each item returns to its touch-start snapshot.
                LeanTween.moveLocal(ts.gameObject, itemsPosList[i], aniTime);
                LeanTween.scale(ts.gameObject, new Vector3(scal, scal, 1), aniTime);
                LTDescr ld = LeanTween.alpha(ts.gameObject, alpha, aniTime);
                iCount++;
                if (iCount == iSize) ld.setOnComplete(moveLeftComplete);
            }
        }
    }

    private void doMoveRight(int type, float fTime = 0.3f) {
        bEndMove = false;
        int iSize = itemsList.Count;
        int iCount = 0;
        for (int i = 0; i < iSize; i++) {
            Transform ts = itemsList[i] as Transform;
            if (ts) {
                Vector3 p;
                float scal;
                float alpha;
                // Type 1 targets the next slot's snapshot, with the last item wrapping to slot 0;
                // type 2 targets the previous one, with slot 0 wrapping to the last.
                if (iCount == iSize - 1) {
                    p = itemsPosList[0];
                    scal = itemsScaleList[0];
                    alpha = itemsAlphaList[0];
                }
                else {
                    p = itemsPosList[i + 1];
                    scal = itemsScaleList[i + 1];
                    alpha = itemsAlphaList[i + 1];
                }
                float preAlpha;
                Vector3 preP;
                float preScal;
                if (i == 0) {
                    preP = itemsPosList[itemsList.Count - 1];
                    preScal = itemsScaleList[itemsList.Count - 1];
                    preAlpha = itemsAlphaList[itemsList.Count - 1];
                }
                else {
                    preP = itemsPosList[i - 1];
                    preScal = itemsScaleList[i - 1];
                    preAlpha = itemsAlphaList[i - 1];
                }
                LTDescr ld;
                if (type == 1) {
                    LeanTween.moveLocal(ts.gameObject, p, fTime);
                    LeanTween.scale(ts.gameObject, new Vector3(scal, scal, 1), fTime);
                    ld = LeanTween.alpha(ts.gameObject, alpha, fTime);
                }
                else {
                    LeanTween.moveLocal(ts.gameObject, preP, fTime);
                    LeanTween.scale(ts.gameObject, new Vector3(preScal, preScal, 1), fTime);
                    ld = LeanTween.alpha(ts.gameObject, preAlpha, fTime);
                }

                iCount++;
                // The type passed on tells moveRightComplete which way to rotate the lists.
                if (iCount == iSize) ld.setOnComplete(moveRightComplete, type);
            }
        }
    }
}
