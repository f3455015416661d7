/*
 * Lays out this object's children as a horizontal carousel whose slots shrink away from the
 * middle, moved by dragging or from code. ReSetGrids builds each slot's position and scale, plus
 * an off-screen position just past each end. Swipe events feed startRoll, which moves each item
 * between neighbouring slots and rotates the items list once a drag covers TOTAL_DIS. On release,
 * or when a cutPage tween ends, adjustPos rotates the list by the chosen step and resetPos tweens
 * the items into their slots before onComplete reports the middle item. The order of the items
 * list is the state these methods share and rotate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GardeVio;
using SLua;
using UnityEngine;
using UnityEngine.UI;

[CustomLuaClass]
public class UICutPageView : MonoBehaviour
{
	public delegate void CutComplete(Transform tras);

    public delegate void OnTouchItem(Transform trans);

    /// <summary>
    /// Used as the duration in seconds of the snap tweens in resetPos.
    /// </summary>
    private const float MIN_SPEED = 0.3f;

    private const float MAX_SPEED = 0.2f;

    private Vector3[] itemsPosArr = new Vector3[5]
    {
        new Vector3(- 187f, 0f, 0f),
        new Vector3(- 338f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(- 338f, 0f, 0f),
        new Vector3(187f, 0f, 0f)
    };

    /// <summary>
    /// Gap in pixels between neighbouring slots when ReSetGrids computes positions.
    /// </summary>
    public int itemSpace = 30;

    /// <summary>
    /// Base item width, which is multiplied by each slot's scale when spacing the slots.
    /// </summary>
    public int itemW = 200;

    /// <summary>
    /// Scale lost per slot of distance from the middle. With 0.2, the middle slot has scale 1 and
    /// its neighbours 0.8.
    /// </summary>
    public float scareRate = 0.2f;

    /// <summary>
    /// Number of visible slots. ReSetGrids lowers it to the child count when there are fewer
    /// children.
    /// </summary>
    public int itemsCount = 3;

    private CutType cutType;

    private float currSpeed = MIN_SPEED;

    /// <summary>
    /// All child transforms in display order. The first itemsPos.Count entries fill the slots and
    /// the rest are hidden; rolls and adjustPos rotate this list.
    /// </summary>
    private ArrayList items;

    private int iCurrIndex = 0;

    /// <summary>
    /// Per-slot scales stored as boxed floats, indexed the same way as itemsPos.
    /// </summary>
    private ArrayList scares;

    /// <summary>
    /// Local positions of the visible slots, from left to right.
    /// </summary>
    private ArrayList itemsPos = null;

    /// <summary>
    /// Drag or tween distance that counts as one full step of one slot.
    /// </summary>
    private float TOTAL_DIS = 400f;

    private List<CutType> list;

    private bool isDoingCut = false;

    /// <summary>
    /// When true, the children's own local positions and x scales become the slot layout instead of
    /// computed values.
    /// </summary>
    public bool isFixed = false;

    private bool isDraging = false;

    private Camera uicamera;

    /// <summary>
    /// Positions and scales one step beyond slot 0 (s) and beyond the last slot (e), set by
    /// InitDestoryInfo. Items entering or leaving the slots move to or from these.
    /// </summary>
    private Vector3 sDestoryPos;

    private Vector3 sDestoryScare;

    private Vector3 eDestoryPos;

    private Vector3 eDestoryScare;

	public int ROLL_NUM = 1;

    private Vector3 currSwipeVec = new Vector3(0, 0, 0);

	/// <summary>
	/// Minimum horizontal shift at release that commits a step; a smaller drag snaps back.
	/// </summary>
	public float Offset=80;

    /// <summary>
    /// Zero means no drag reference yet, so the next swipe event uses its own position as the new
    /// start.
    /// </summary>
    private Vector3 startPos = Vector3.zero;

    private Vector3 currPos = Vector3.zero;

    /// <summary>
    /// Cleared when a drag starts so that the touch-up ending the drag is ignored once.
    /// </summary>
    private bool isNeedTouch = true;

    /// <summary>
    /// When true, ReSetGrids grows each child from zero scale with a tween instead of setting its
    /// scale directly.
    /// </summary>
    public bool isTweenScare;

    public CutComplete onComplete;

    public OnTouchItem onTouch;

    /// <summary>
    /// Helper object whose tweened local x drives cutPage.
    /// </summary>
    private GameObject emptyGo;

    private enum CutType
    {
        LCut = -1,
        RCut = 1
    }

    private void Start()
    {
    }

    /// <summary>
    /// Looks up a GameObject named "UICamera" for the hit test in _onSwipe. It then subscribes to
    /// the static EasyTouch events and builds the layout.
    /// </summary>
    private void Awake()
    {
        var go = GameObject.Find("UICamera");
        if (go != null)
        {
            uicamera = go.GetComponent<Camera>();
        }

        EasyTouchUtil.Init();
        EasyTouch.On_Swipe += _onSwipe;
        EasyTouch.On_SwipeEnd += _onSwipeEnd;
        EasyTouch.On_TouchUp += _onTouchUp;
        ReSetGrids();
    }

    private void OnDestroy()
    {
        // The events are static, so they must be unsubscribed here or they keep calling into a
        // destroyed component.
        EasyTouch.On_Swipe -= _onSwipe;
        EasyTouch.On_SwipeEnd -= _onSwipeEnd;
        EasyTouch.On_TouchUp -= _onTouchUp;
    }

    private void _onTouchUp(Gesture gesture)
    {
        // A disabled component still receives these static events, so each handler checks enabled
        // first.
        if (enabled == false)
        {
            return;
        }

        if (! isNeedTouch)
        {
            isNeedTouch = true;
            return;
        }

        // Finds the first item that has the picked element among its descendants. A pick on the
        // item's own transform does not match, because checkIsChild only searches children.
        var go = gesture.pickedUIElement;

        for (var i = 0; i < items.Count; i++)
        {
            Transform itemTran = items[i] as Transform;
            bool isChild = checkIsChild(go, itemTran);
            if (isChild == true)
            {
                if (onTouch != null)
                {
                    onTouch(itemTran);
                }

                break;
            }
        }
    }

    private void _onSwipeEnd(Gesture gesture)
    {
        if (enabled == false)
        {
            return;
        }

        if (isDraging == true)
        {
            startPos = Vector3.zero;
            isDraging = false;
            int iNum = 1;
            // Compares item 0 with slot 0 to find how far the drag moved. A negative shift means a
            // leftward drag.
            Vector3 shift = (items[0] as Transform).localPosition - (Vector3)itemsPos[0];
            if (shift.x < 0)
            {
                iNum = -1;
            }

            var dis = Mathf.Abs(shift.x);
            // With Offset 80, a 60-pixel drag snaps back with step 0, while a 120-pixel drag
            // commits one step.
            if (dis <= Offset)
            {
                iNum = 0;
            }

            adjustPos(iNum);
        }
    }

	//设置某个物品到中心
	public void SetCenter(Transform tras)
	{	
		// items is null until Awake has run ReSetGrids.
		if (items==null) {
			return;
		}
		int index = items.IndexOf(tras);
		if(index!=-1)
		{
			int middle = Int32.Parse(Mathf.Floor(itemsCount * 0.5f) + "");
			// Distance from the item to the middle slot. With itemsCount 3, middle is 1, so the
			// item at index 2 gives -1: one step left.
			int num = (middle - index);
			cutPage(num);
		}
	}

    /// <summary>
    /// A negative step moves the front item to the back once per step, and a positive step moves
    /// the back item to the front. Either way resetPos then snaps every item to its slot.
    /// </summary>
    private void adjustPos(int iNum)
    {
        var absLength = Mathf.Abs(iNum);

        if (iNum < 0)
        {
            for (; absLength > 0; absLength--)
            {
                items.Add(items[0]);
                items.RemoveAt(0);
            }
        }
        else if (iNum > 0)
        {
            for (; absLength > 0; absLength--)
            {
                items.Insert(0, items[items.Count - 1]);
                items.RemoveAt(items.Count - 1);
            }
        }

        resetPos();
    }

    /// <summary>
    /// Tweens emptyGo's x from 0 to absLength*TOTAL_DIS over 0.5 s, and each update drives rollLeft
    /// or rollRight with x modulo TOTAL_DIS. A step of 0 only snaps the items.
    /// </summary>
    private void cutPage(int iNum)
    {
        var absLength = Mathf.Abs(iNum);
        if (absLength > 0)
        {
            Tween sTween = null;
            if (emptyGo == null)
            {
                emptyGo = new GameObject("emptyGo");
                emptyGo.transform.SetParent(transform);
            }

            emptyGo.transform.localPosition = Vector3.zero;
            var lastX = 0f;
            sTween = emptyGo.DOLocalMove(new Vector3(absLength * TOTAL_DIS, 0, 0), 0.5f);
            sTween.OnUpdate(() =>
            {
                // An exact multiple of TOTAL_DIS with x above zero is treated as a full step
                // (TOTAL_DIS) rather than 0.
                var nowX = emptyGo.transform.localPosition.x % TOTAL_DIS;
                if (nowX == 0)
                {
                    if (emptyGo.transform.localPosition.x > 0)
                    {
                        nowX = TOTAL_DIS;
                    }
                }

                var isChange = false;

                if (nowX != lastX)
                {
                    // A drop in the remainder means x passed a multiple of TOTAL_DIS. For example,
                    // 380 then 420 gives 20 < 380, so that frame rotates the list instead of
                    // interpolating.
                    if (nowX < lastX)
                    {
                        isChange = true;
                    }

                    lastX = nowX;

                    if (iNum > 0)
                    {
						rollRight(lastX,isChange);
                    }
                    else if (iNum < 0)
                    {
						rollLeft(lastX,isChange);
                    }
                }
            });
            if (sTween != null)
            {
                sTween.OnComplete(() =>
                {
					// Snaps the rotated items to their slots and fires onComplete.
					adjustPos(0);
				});
            }
        }
        else
        {
            adjustPos(0);
        }
    }

    private void _onSwipe(Gesture gesture)
    {
        if (enabled == false)
        {
            return;
        }

        // A drag only starts if the first swipe event is over this RectTransform and the picked
        // element is a descendant. It then disables the item buttons until _onMoveComplete turns
        // them back on.
        if (isDraging == false)
        {
            if (gesture.IsOverRectTransform(gameObject.GetComponent<RectTransform>(), uicamera))
            {
                var go = gesture.pickedUIElement;
                var isChild = checkIsChild(go, transform);
				if (isChild == true)
                {
                    isDraging = true;
                    isNeedTouch = false;
                    startPos = gesture.startPosition;
                    setItemsClickEnabled(false);
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        // startPos is zero at the start of a drag and after each full-step rotation, so the drag
        // then measures from the current point.
        if (startPos == Vector3.zero)
        {
            startPos = gesture.position;
            currSwipeVec = new Vector3(0, 0, 0);
        }

        var swipeVec = (Vector3)gesture.position - startPos;
        currPos = gesture.position;
        currSwipeVec = swipeVec;

        startRoll(currSwipeVec);
    }

    /// <summary>
    /// Depth-first search of trans's descendants that stops at the first match. Returns false when
    /// go is trans itself.
    /// </summary>
    private bool checkIsChild(GameObject go, Transform trans)
    {
        var hasChild = false;
        for (var i = 0; i < trans.childCount; i++)
        {
            var childTrans = trans.GetChild(i);
            if (childTrans.gameObject == go)
            {
                hasChild = true;
                return hasChild;
            }

            if (childTrans.childCount > 0)
            {
                hasChild = checkIsChild(go, childTrans);
            }

            if (hasChild == true)
            {
                return hasChild;
            }
        }

        return hasChild;
    }

    private void setItemsClickEnabled(bool isEnable)
    {
        if (items != null)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var trans = items[i] as Transform;
                var button = trans.GetComponent<Button>();
                if (button != null)
                {
                    button.enabled = isEnable;
                }
            }
        }
    }

    /// <summary>
    /// Items that fit in slots are shown, scaled, and tweened over MIN_SPEED to their slots. Items
    /// beyond the slots are hidden at eDestoryPos.
    /// </summary>
    private void resetPos()
    {
        Tween tween = null;
        var firstPos = (Vector3)itemsPos[0];
        var lastPos = (Vector3)itemsPos[itemsPos.Count - 1];
        // Distance from the first slot to the last. With slots at -210 and 210 the span is 420.
        var span = Mathf.Abs(firstPos.x - lastPos.x);
        for (var i = 0; i < items.Count; i++)
        {
            var item = (Transform)items[i];
            if (i < itemsPos.Count)
            {
                item.gameObject.SetActive(true);
                var itemScale = (float) scares[i];
                item.gameObject.DOScale(new Vector3(itemScale, itemScale, 1), MIN_SPEED);
                var targetPos = (Vector3)itemsPos[i];
                Vector3 currentPos = item.localPosition;
                var moveDis = Mathf.Abs(targetPos.x - currentPos.x);
                // An item at least a full span away from its target has wrapped from one end to
                // the other, so it jumps there instead of sliding across.
                if (moveDis >= span)
                {
                    item.localPosition = targetPos;
                }
                else
                {
                    if (tween == null)
                    {
                        tween = item.gameObject.DOLocalMove(targetPos, MIN_SPEED);
                    }
                    else
                    {
                        item.gameObject.DOLocalMove(targetPos, MIN_SPEED);
                    }
                }
            }
            else
            {
                item.localPosition = eDestoryPos;
                item.localScale = eDestoryScare;
                item.gameObject.SetActive(false);
            }
        }

        // Only the first tween reports completion. If no item tweened, the callback fires at once.
        if (tween != null)
        {
            tween.OnComplete(() => { _onMoveComplete(); });
        }
        else
        {
            _onMoveComplete();
        }
    }

    private void _onMoveComplete()
    {
        if (onComplete != null)
        {
            // Reports the item now in the middle slot, then turns the item buttons back on.
            int middle = Int32.Parse(Mathf.Floor(itemsCount * 0.5f) + "");
            Transform nowTrans = items[middle] as Transform;
            if(nowTrans)
            {
                onComplete(nowTrans);
            }
        }

        setItemsClickEnabled(true);
    }

    /// <summary>
    /// Drag distance is capped at one step. Dragging right calls rollRight and dragging left calls
    /// rollLeft; zero does nothing.
    /// </summary>
    private void startRoll(Vector3 vec)
    {
        var dis = vec.x;

        var left = true;
		if (dis > 0)
        {
            left = false;
        }
        else if (dis == 0)
        {
            return;
        }

        dis = Mathf.Abs(dis);

        if (dis > TOTAL_DIS)
        {
            dis = TOTAL_DIS;
        }

        if (left)
        {
			rollLeft(dis, false);
        }
        else
        {
			rollRight(dis, false);
        }
    }

    private void rollRight(float dis, bool isChange = false)
    {
			if (dis != 0) {
				// Wraps larger values into one step. For example, 450 becomes 50, and 800 becomes
				// 400 (a full step).
				dis %= TOTAL_DIS;
				if (dis == 0) {
					dis = TOTAL_DIS;
				}
			}
        var hhScale = new Vector3((float) scares[1], (float) scares[1], 1);

        var temp = (Transform)items[0];
        var last = (Transform)items[items.Count - 1];
        // At a full step or a detected wrap, the last item moves to the front in slot 0. If there
        // are more items than slots, the item pushed just past the last slot is hidden.
        if (dis == TOTAL_DIS || isChange)
        {
            items.Insert(0, last);
            items.RemoveAt(items.Count - 1);
            last.localPosition = (Vector3)itemsPos[0];
            last.localScale = new Vector3((float) scares[0], (float) scares[0], 1);
            last.gameObject.SetActive(true);
            startPos = Vector3.zero;
            if (items.Count > itemsPos.Count)
            {
                var hidden = items[itemsPos.Count] as Transform;
                hidden.gameObject.SetActive(false);
            }

            return;
        }

        // Each slotted item moves toward the next slot to the right, and the last slot's item
        // moves toward eDestoryPos. The extra pass (i == itemsPos.Count) brings the list's last
        // item in from sDestoryPos when hidden items exist.
        for (var i = 0; i <= itemsPos.Count; i++)
        {
            if (i >= items.Count)
            {
                continue;
            }

            var item = items[i] as Transform;
            var localPos = item.localPosition;
            var localScare = item.localScale;

            var toPos = Vector3.zero;
            var toScale = Vector3.zero;

            var fromPos = Vector3.zero;
            var fromScale = Vector3.zero;
            if (i >= itemsPos.Count)
            {
                if (items.Count > itemsPos.Count)
                {
                    item = items[items.Count - 1] as Transform;
                    fromPos = sDestoryPos;
                    fromScale = sDestoryScare;
                    toPos = (Vector3)itemsPos[0];
                    toScale = new Vector3((float) scares[0], (float) scares[0], 1);
                    if (item.gameObject.activeInHierarchy == false)
                    {
                        item.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                fromPos = (Vector3)itemsPos[i];
                fromScale = new Vector3((float) scares[i], (float) scares[i], 1);
                if (i == itemsPos.Count - 1)
                {
                    toPos = eDestoryPos;
                    toScale = eDestoryScare;
                }
                else
                {
                    toPos = (Vector3)itemsPos[i + 1];
                    toScale = new Vector3((float) scares[i + 1], (float) scares[i + 1], 1);
                }
            }

            // Linear interpolation by dis/TOTAL_DIS. With slots at -210 and 0 and scales 0.8 and
            // 1, dis 100 puts the item at -157.5 with scale 0.85.
            item.localPosition = new Vector3(fromPos.x + (toPos.x - fromPos.x) / TOTAL_DIS * dis,
                fromPos.y + (toPos.y - fromPos.y) / TOTAL_DIS * dis, 0);
            item.localScale = new Vector3(fromScale.x + (toScale.x - fromScale.x) / TOTAL_DIS * dis,
                fromScale.y + (toScale.y - fromScale.y) / TOTAL_DIS * dis, 1f);
        }
    }

    private void rollLeft(float dis, bool isChange = false)
    {
			if (dis != 0) {
				dis %= TOTAL_DIS;
				if (dis == 0) {
					dis = TOTAL_DIS;
				}
			}

        var first = (Transform)items[0];
        // At a full step, the front item moves to the back. It fills the last slot when every item
        // has a slot; otherwise it is hidden at eDestoryPos.
        if (dis == TOTAL_DIS || isChange)
        {
            if (items.Count == itemsPos.Count)
            {
                first.localPosition = (Vector3)itemsPos[itemsPos.Count - 1];
                first.localScale = new Vector3((float) scares[itemsPos.Count - 1],
                    (float) scares[itemsPos.Count - 1], 1);
                first.gameObject.SetActive(true);
            }
            else
            {
                first.localPosition = eDestoryPos;
                first.localScale = eDestoryScare;
                first.gameObject.SetActive(false);
            }

            items.Insert(items.Count, first);
            items.RemoveAt(0);

            startPos = Vector3.zero;
            return;
        }

        // Each item moves one slot to the left, and item 0 moves toward sDestoryPos. The first
        // hidden item (i == itemsPos.Count) enters from eDestoryPos and is activated.
        for (var i = 0; i <= itemsPos.Count; i++)
        {
            if (i >= items.Count)
            {
                continue;
            }

            var item = items[i] as Transform;
            var pos = item.localPosition;
            var scale = item.localScale;
            Vector3 fromPos;
            Vector3 fromScale;

            Vector3 toPos;
            Vector3 toScale;
            if (i == 0)
            {
                toPos = sDestoryPos;
                toScale = sDestoryScare;
            }
            else
            {
                toPos = (Vector3)itemsPos[i - 1];
                toScale = new Vector3((float) scares[i - 1], (float) scares[i - 1], 1);
            }

            if (item.gameObject.activeInHierarchy == false)
            {
                item.gameObject.SetActive(true);
            }

            if (i >= itemsPos.Count)
            {
                fromPos = eDestoryPos;
                fromScale = eDestoryScare;
            }
            else
            {
                fromPos = (Vector3)itemsPos[i];
                fromScale = new Vector3((float) scares[i], (float) scares[i], 1);
            }

            item.localPosition = new Vector3(fromPos.x + (toPos.x - fromPos.x) / TOTAL_DIS * dis,
                fromPos.y + (toPos.y - fromPos.y) / TOTAL_DIS * dis, 0);
            item.localScale = new Vector3(fromScale.x + (toScale.x - fromScale.x) / TOTAL_DIS * dis,
                fromScale.y + (toScale.y - fromScale.y) / TOTAL_DIS * dis, 1f);
        }
    }

    /// <summary>
    /// Rebuilds items, slot positions and scales from the current children in child order. The
    /// first itemsCount children are shown and the rest hidden.
    /// </summary>
    public void ReSetGrids()
    {
        items = new ArrayList();
        scares = new ArrayList();
        itemsPos = new ArrayList();
        iCurrIndex = 0;
        var childCount = transform.childCount;
        if (childCount < itemsCount)
        {
            itemsCount = childCount;
        }

        // Middle slot index. Floor makes 3 slots give 1; with 4 slots it gives 2, leaving two
        // slots on the left and one on the right.
        var middleIndex = Int32.Parse(Mathf.Floor(itemsCount * 0.5f) + "");
        for (var i = 0; i < childCount; i++)
        {
            var child = transform.GetChild(i);
            if (i < itemsCount)
            {
                child.gameObject.SetActive(true);
                float scale;
                if (isFixed == false)
                {
                    // Example with scareRate 0.2 and 3 slots: the scales are 0.8, 1 and 0.8. A
                    // result at or below zero falls back to scareRate.
                    scale = 1 - Mathf.Abs(middleIndex - i)* scareRate;
                    if (scale <= 0)
                    {
                        scale = scareRate;
                    }
                }
                else
                {
                    scale = child.localScale.x;
                }

                scares.Add(scale);
                itemsPos.Add(new Vector3(0, 0, 0));
                child.localScale = new Vector3(0, 0, 0);
                if (isTweenScare)
                {
                    child.gameObject.DOScale(new Vector3(scale, scale, 1), 0.5f);
                }
                else
                {
                    child.localScale = new Vector3(scale, scale, 1);
                }
            }
            else
            {
                child.gameObject.SetActive(false);
            }

            items.Add(child);
        }

        // With no children there are no slots, so positions and end positions are left as they
        // were.
        if (itemsPos.Count == 0)
        {
            return;
        }

        var leftIndex = middleIndex; //左边
        // Starts at the middle item's left edge minus the gap. With itemW 200 and itemSpace 30,
        // this is -130, and a 0.8-scale neighbour is centered at -130 - 80 = -210.
        float leftXPos = 0 - itemW*0.5f - itemSpace; //左上方图片的Ｘ　坐标
        var lScale = 1f;
        float lWidth = 0;
        var itemPos = new Vector3(0, 0, 0);
        if (isFixed == false)
        {
            itemsPos[middleIndex] = itemPos;
            (items[middleIndex] as Transform).localPosition = itemPos;
        }
        else
        {
            itemsPos[middleIndex] = (items[middleIndex] as Transform).localPosition;
        }

        while (leftIndex > 0)
        {
            leftIndex--;
            lScale = float.Parse(scares[leftIndex] + "");
            lWidth = itemW*lScale;
            if (isFixed == false)
            {
                itemPos = new Vector3(leftXPos - lWidth/2, 0, 0);
            }
            else
            {
                itemPos = (items[leftIndex] as Transform).localPosition;
            }

            itemsPos[leftIndex] = itemPos;
            leftXPos = leftXPos - lWidth - itemSpace;
            (items[leftIndex] as Transform).localPosition = itemPos;
        }

        var rightIndex = middleIndex; //右边
        // Mirrors the left pass, so the same values put the right neighbour at 210.
        float rightXPos = itemW*0.5f + itemSpace;
        var rScale = 1f;
        float rWidth = 0;
        while (rightIndex < itemsCount - 1)
        {
            rightIndex++;
            rScale = float.Parse(scares[rightIndex] + "");
            rWidth = itemW*rScale;
            if (isFixed == false)
            {
                itemPos = new Vector3(rightXPos + rWidth/2, 0, 0);
            }
            else
            {
                itemPos = (items[rightIndex] as Transform).localPosition;
            }

            itemsPos[rightIndex] = itemPos;
            rightXPos = rightXPos + rWidth + itemSpace;
            (items[rightIndex] as Transform).localPosition = itemPos;
        }

        InitDestoryInfo();
        // Children without a slot wait at the position and scale just past the right end.
        if (childCount > itemsCount)
        {
            rightIndex = itemsCount - 1;
            while (rightIndex < childCount - 1)
            {
                rightIndex++;
                (items[rightIndex] as Transform).localPosition = eDestoryPos;
                (items[rightIndex] as Transform).localScale = eDestoryScare;
            }
        }
    }

    private void InitDestoryInfo()
    {
        // Extends the first and last slots by one more step. With slots -210, 0 and 210, this
        // gives -420 and 420, and a scale of 0.8 + (0.8 - 1) = 0.6. With fewer than two slots,
        // these values are left unchanged.
        if (itemsPos.Count >= 2)
        {
            var s1 = (Vector3)itemsPos[0];
            var s2 = (Vector3)itemsPos[1];
            sDestoryPos = s1 + (s1 - s2);

            var e1 = (Vector3)itemsPos[itemsPos.Count - 1];
            var e2 = (Vector3)itemsPos[itemsPos.Count - 2];
            eDestoryPos = e1 + (e1 - e2);
        }

        if (scares.Count >= 2)
        {
            var s1 = new Vector3((float) scares[0], (float) scares[0], 1);
            var s2 = new Vector3((float) scares[1], (float) scares[1], 1);
            sDestoryScare = s1 + (s1 - s2);

            var e1 = new Vector3((float) scares[scares.Count - 1], (float) scares[scares.Count - 1], 1);
            var e2 = new Vector3((float) scares[scares.Count - 2], (float) scares[scares.Count - 2], 1);
            eDestoryScare = e1 + (e1 - e2);
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
