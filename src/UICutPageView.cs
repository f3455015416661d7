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

    public int itemSpace = 30;

    public int itemW = 200;

    public float scareRate = 0.2f;

    public int itemsCount = 3;

    private CutType cutType;

    private float currSpeed = MIN_SPEED;

    private ArrayList items;

    private int iCurrIndex = 0;

    private ArrayList scares;

    private ArrayList itemsPos = null;

    private float TOTAL_DIS = 400f;

    private List<CutType> list;

    private bool isDoingCut = false;

    public bool isFixed = false;

    private bool isDraging = false;

    private Camera uicamera;

    private Vector3 sDestoryPos;

    private Vector3 sDestoryScare;

    private Vector3 eDestoryPos;

    private Vector3 eDestoryScare;

	public int ROLL_NUM = 1;

    private Vector3 currSwipeVec = new Vector3(0, 0, 0);

	public float Offset=80;

    private Vector3 startPos = Vector3.zero;

    private Vector3 currPos = Vector3.zero;

    private bool isNeedTouch = true;

    public bool isTweenScare;

    public CutComplete onComplete;

    public OnTouchItem onTouch;

    private GameObject emptyGo;

    private enum CutType
    {
        LCut = -1,
        RCut = 1
    }

    private void Start()
    {
    }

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
        EasyTouch.On_Swipe -= _onSwipe;
        EasyTouch.On_SwipeEnd -= _onSwipeEnd;
        EasyTouch.On_TouchUp -= _onTouchUp;
    }

    private void _onTouchUp(Gesture gesture)
    {
        if (enabled == false)
        {
            return;
        }

        if (! isNeedTouch)
        {
            isNeedTouch = true;
            return;
        }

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
            Vector3 tempPos = (items[0] as Transform).localPosition - (Vector3)itemsPos[0];
            if (tempPos.x < 0)
            {
                iNum = -1;
            }

            var dis = Mathf.Abs(tempPos.x);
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
		if (items==null) {
			return;
		}
		int index = items.IndexOf(tras);
		if(index!=-1)
		{
			int middle = Int32.Parse(Mathf.Floor(itemsCount * 0.5f) + "");
			int num = (middle - index);
			cutPage(num);
		}
	}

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
            var tempX = 0f;
            sTween = emptyGo.gameObject.DOLocalMove(new Vector3(absLength * TOTAL_DIS, 0, 0), 0.5f);
            sTween.OnUpdate(() =>
            {
                var nowX = emptyGo.transform.localPosition.x % TOTAL_DIS;
                if (nowX == 0)
                {
                    if (emptyGo.transform.localPosition.x > 0)
                    {
                        nowX = TOTAL_DIS;
                    }
                }

                var isChange = false;

                if (nowX != tempX)
                {
                    if (nowX < tempX)
                    {
                        isChange = true;
                    }

                    tempX = nowX;

                    if (iNum > 0)
                    {
						rollRight(tempX,isChange);
                    }
                    else if (iNum < 0)
                    {
						rollLeft(tempX,isChange);
                    }
                }
            });
            if (sTween != null)
            {
                sTween.OnComplete(() =>
                {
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

        if (isDraging == false)
        {
            if (gesture.IsOverRectTransform(gameObject.GetComponent<RectTransform>(), uicamera))
            {
                var go = gesture.pickedUIElement;
                var checkOut = checkIsChild(go, transform);
				if (checkOut == true)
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

        if (startPos == Vector3.zero)
        {
            startPos = gesture.position;
            currSwipeVec = new Vector3(0, 0, 0);
        }

        var v3 = (Vector3)gesture.position - startPos;
        currPos = gesture.position;
        currSwipeVec = v3;

        startRoll(currSwipeVec);
    }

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

    private void resetPos()
    {
        Tween tween = null;
        var v1 = (Vector3)itemsPos[0];
        var v2 = (Vector3)itemsPos[itemsPos.Count - 1];
        var dis = Mathf.Abs(v1.x - v2.x);
        for (var i = 0; i < items.Count; i++)
        {
            var hh = (Transform)items[i];
            if (i < itemsPos.Count)
            {
                hh.gameObject.SetActive(true);
                var iScare = (float) scares[i];
                hh.gameObject.DOScale(new Vector3(iScare, iScare, 1), MIN_SPEED);
                var v3 = (Vector3)itemsPos[i];
                Vector3 v33 = hh.localPosition;
                var dis2 = Mathf.Abs(v3.x - v33.x);
                if (dis2 >= dis)
                {
                    hh.localPosition = v3;
                }
                else
                {
                    if (tween == null)
                    {
                        tween = hh.gameObject.DOLocalMove(v3, MIN_SPEED);
                    }
                    else
                    {
                        hh.gameObject.DOLocalMove(v3, MIN_SPEED);
                    }
                }
            }
            else
            {
                hh.localPosition = eDestoryPos;
                hh.localScale = eDestoryScare;
                hh.gameObject.SetActive(false);
            }
        }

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
            int middle = Int32.Parse(Mathf.Floor(itemsCount * 0.5f) + "");
            Transform nowTrans = items[middle] as Transform;
            if(nowTrans)
            {
                onComplete(nowTrans);
            }
        }

        setItemsClickEnabled(true);
    }

    private void startRoll(Vector3 vec)
    {
        var iScale = vec.x;

        var left = true;
		if (iScale > 0)
        {
            left = false;
        }
        else if (iScale == 0)
        {
            return;
        }

        iScale = Mathf.Abs(iScale);

        if (iScale > TOTAL_DIS)
        {
            iScale = TOTAL_DIS;
        }

        if (left)
        {
			rollLeft(iScale, false);
        }
        else
        {
			rollRight(iScale, false);
        }
    }

    private void rollRight(float tempX, bool isChange = false)
    {
			if (tempX != 0) {
				tempX %= TOTAL_DIS;
				if (tempX == 0) {
					tempX = TOTAL_DIS;
				}
			}
        var hhScale = new Vector3((float) scares[1], (float) scares[1], 1);

        var temp = (Transform)items[0];
        var temptrans = (Transform)items[items.Count - 1];
        if (tempX == TOTAL_DIS || isChange)
        {
            items.Insert(0, temptrans);
            items.RemoveAt(items.Count - 1);
            temptrans.localPosition = (Vector3)itemsPos[0];
            temptrans.localScale = new Vector3((float) scares[0], (float) scares[0], 1);
            temptrans.gameObject.SetActive(true);
            startPos = Vector3.zero;
            if (items.Count > itemsPos.Count)
            {
                var tempGo = items[itemsPos.Count] as Transform;
                tempGo.gameObject.SetActive(false);
            }

            return;
        }

        for (var i = 0; i <= itemsPos.Count; i++)
        {
            if (i >= items.Count)
            {
                continue;
            }

            var hh = items[i] as Transform;
            var localPos = hh.transform.localPosition;
            var localScare = hh.transform.localScale;

            var pos = Vector3.zero;
            var scale = Vector3.zero;

            var tt = Vector3.zero;
            var gg = Vector3.zero;
            if (i >= itemsPos.Count)
            {
                if (items.Count > itemsPos.Count)
                {
                    hh = items[items.Count - 1] as Transform;
                    tt = sDestoryPos;
                    gg = sDestoryScare;
                    pos = (Vector3)itemsPos[0];
                    scale = new Vector3((float) scares[0], (float) scares[0], 1);
                    if (hh.gameObject.activeInHierarchy == false)
                    {
                        hh.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                tt = (Vector3)itemsPos[i];
                gg = new Vector3((float) scares[i], (float) scares[i], 1);
                if (i == itemsPos.Count - 1)
                {
                    pos = eDestoryPos;
                    scale = eDestoryScare;
                }
                else
                {
                    pos = (Vector3)itemsPos[i + 1];
                    scale = new Vector3((float) scares[i + 1], (float) scares[i + 1], 1);
                }
            }

            hh.localPosition = new Vector3(tt.x + (pos.x - tt.x) / TOTAL_DIS * tempX,
                tt.y + (pos.y - tt.y) / TOTAL_DIS * tempX, 0);
            hh.localScale = new Vector3(gg.x + (scale.x - gg.x) / TOTAL_DIS * tempX,
                gg.y + (scale.y - gg.y) / TOTAL_DIS * tempX, 1f);
        }
    }

    private void rollLeft(float tempX, bool isChange = false)
    {
			if (tempX != 0) {
				tempX %= TOTAL_DIS;
				if (tempX == 0) {
					tempX = TOTAL_DIS;
				}
			}

        var hh = (Transform)items[0];
        if (tempX == TOTAL_DIS || isChange)
        {
            if (items.Count == itemsPos.Count)
            {
                hh.transform.localPosition = (Vector3)itemsPos[itemsPos.Count - 1];
                hh.transform.localScale = new Vector3((float) scares[itemsPos.Count - 1],
                    (float) scares[itemsPos.Count - 1], 1);
                hh.gameObject.SetActive(true);
            }
            else
            {
                hh.transform.localPosition = eDestoryPos;
                hh.transform.localScale = eDestoryScare;
                hh.gameObject.SetActive(false);
            }

            items.Insert(items.Count, hh);
            items.RemoveAt(0);

            startPos = Vector3.zero;
            return;
        }

        for (var i = 0; i <= itemsPos.Count; i++)
        {
            if (i >= items.Count)
            {
                continue;
            }

            var hhh = items[i] as Transform;
            var pos = hhh.transform.localPosition;
            var scale = hhh.transform.localScale;
            Vector3 tt;
            Vector3 gg;

            Vector3 tpos;
            Vector3 tscale;
            if (i == 0)
            {
                tpos = sDestoryPos;
                tscale = sDestoryScare;
            }
            else
            {
                tpos = (Vector3)itemsPos[i - 1];
                tscale = new Vector3((float) scares[i - 1], (float) scares[i - 1], 1);
            }

            if (hhh.gameObject.activeInHierarchy == false)
            {
                hhh.gameObject.SetActive(true);
            }

            if (i >= itemsPos.Count)
            {
                tt = eDestoryPos;
                gg = eDestoryScare;
            }
            else
            {
                tt = (Vector3)itemsPos[i];
                gg = new Vector3((float) scares[i], (float) scares[i], 1);
            }

            hhh.localPosition = new Vector3(tt.x + (tpos.x - tt.x) / TOTAL_DIS * tempX,
                tt.y + (tpos.y - tt.y) / TOTAL_DIS * tempX, 0);
            hhh.localScale = new Vector3(gg.x + (tscale.x - gg.x) / TOTAL_DIS * tempX,
                gg.y + (tscale.y - gg.y) / TOTAL_DIS * tempX, 1f);
        }
    }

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

        var middleIndex = Int32.Parse(Mathf.Floor(itemsCount * 0.5f) + "");
        for (var i = 0; i < childCount; i++)
        {
            var child = transform.GetChild(i);
            if (i < itemsCount)
            {
                child.gameObject.SetActive(true);
                float iScale;
                if (isFixed == false)
                {
                    iScale = 1 - Mathf.Abs(middleIndex - i)* scareRate;
                    if (iScale <= 0)
                    {
                        iScale = scareRate;
                    }
                }
                else
                {
                    iScale = child.transform.localScale.x;
                }

                scares.Add(iScale);
                itemsPos.Add(new Vector3(0, 0, 0));
                child.transform.localScale = new Vector3(0, 0, 0);
                if (isTweenScare)
                {
                    child.gameObject.DOScale(new Vector3(iScale, iScale, 1), 0.5f);
                }
                else
                {
                    child.localScale = new Vector3(iScale, iScale, 1);
                }
            }
            else
            {
                child.gameObject.SetActive(false);
            }

            items.Add(child);
        }

        if (itemsPos.Count == 0)
        {
            return;
        }

        var leftIndex = middleIndex; //左边
        float leftXPos = 0 - itemW*0.5f - itemSpace; //左上方图片的Ｘ　坐标
        var lScale = 1f;
        float tWidth = 0;
        var vec3 = new Vector3(0, 0, 0);
        if (isFixed == false)
        {
            itemsPos[middleIndex] = vec3;
            (items[middleIndex] as Transform).localPosition = vec3;
        }
        else
        {
            itemsPos[middleIndex] = (items[middleIndex] as Transform).localPosition;
        }

        while (leftIndex > 0)
        {
            leftIndex--;
            lScale = float.Parse(scares[leftIndex] + "");
            tWidth = itemW*lScale;
            if (isFixed == false)
            {
                vec3 = new Vector3(leftXPos - tWidth/2, 0, 0);
            }
            else
            {
                vec3 = (items[leftIndex] as Transform).localPosition;
            }

            itemsPos[leftIndex] = vec3;
            leftXPos = leftXPos - tWidth - itemSpace;
            (items[leftIndex] as Transform).localPosition = vec3;
        }

        var rightIndex = middleIndex; //右边
        float rightXPos = itemW*0.5f + itemSpace;
        var rScale = 1f;
        float tw = 0;
        while (rightIndex < itemsCount - 1)
        {
            rightIndex++;
            rScale = float.Parse(scares[rightIndex] + "");
            tw = itemW*rScale;
            if (isFixed == false)
            {
                vec3 = new Vector3(rightXPos + tw/2, 0, 0);
            }
            else
            {
                vec3 = (items[rightIndex] as Transform).localPosition;
            }

            itemsPos[rightIndex] = vec3;
            rightXPos = rightXPos + tw + itemSpace;
            (items[rightIndex] as Transform).localPosition = vec3;
        }

        InitDestoryInfo();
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
