/*
 * Tests two swipe-driven carousels, ScrollTools with four fixed slots and UICutPageView with paged
 * items, by building their object trees in code, feeding EasyTouch touch sequences and running
 * engine frames until tweens settle. MakeScroll and MakePages build the scenes, Swipe sends a
 * start, a midpoint move, a final move and an end at one height, and At compares local position
 * and x scale to two decimals. Results are read from positions, scales, sibling order, CanvasGroup
 * state, picture colours and animator controllers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// ScrollTools and UICutPageView built as a scene holds them and driven by fed EasyTouch touches.
public class CarouselTests
{
    // Slot poses of the ScrollTools scene: 0 front, 1 and 3 sides, 2 back.
    static readonly Vector3[] Slots = { new Vector3(0, 0, 0), new Vector3(300, 0, 0), new Vector3(0, 100, 0), new Vector3(-300, 0, 0) };

    // Four games game100..game103; the last child is the front (slot 0). Each has an icon with an
    // animator and a visible picture; game100's icon also has a hidden layer and an inactive one.
    static ScrollTools MakeScroll(Dictionary<string, Transform> games)
    {
        // The touch band and swipe distances in these tests are given at this screen width.
        TestHost.Start();
        Screen.width = 1136;
        GameObject root = new GameObject("scroll");
        for (int c = 0; c < 4; c++)
        {
            GameObject item = new GameObject("game10" + c);
            item.transform.SetParent(root.transform, false);
            // Slots[3 - c] puts game100 at the left side, game101 at the back, game102 at the
            // right and game103, the last child, at the front.
            item.transform.localPosition = Slots[3 - c];
            item.AddComponent<CanvasGroup>();
            GameObject icon = new GameObject("icon");
            icon.transform.SetParent(item.transform, false);
            // Each icon gets a controller so the tests can see which ones ScrollTools keeps; after
            // setup game100's is gone.
            icon.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
            Layer(icon, "pic", new Color(0.5f, 0.5f, 0.5f));
            games[item.name] = item.transform;
        }
        Transform first = games["game100"].Find("icon");
        // An alpha-0 layer and an inactive layer check that recolouring leaves both untouched.
        Layer(first.gameObject, "hidden", new Color(1, 0, 0, 0));
        Layer(first.gameObject, "off", new Color(1, 0, 0)).gameObject.SetActive(false);
        ScrollTools st = root.AddComponent<ScrollTools>();
        // Forty frames let ScrollTools start and lay the items out before anything is read.
        Engine.RunFrames(40);
        return st;
    }

    static Image Layer(GameObject parent, string name, Color color)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        Image img = go.AddComponent<Image>();
        img.color = color;
        return img;
    }

    static Color Pic(Transform game, string layer = "pic")
    {
        return game.Find("icon").Find(layer).GetComponent<Image>().color;
    }

    static void At(Transform t, Vector3 p, float scale)
    {
        Assert.Equal(p.x, t.localPosition.x, 2);
        Assert.Equal(p.y, t.localPosition.y, 2);
        Assert.Equal(scale, t.localScale.x, 2);
    }

    static void Swipe(float fromX, float toX, GameObject picked = null)
    {
        EasyTouch.FeedTouchStart(new Vector2(fromX, 320), picked);
        EasyTouch.FeedTouchMove(new Vector2((fromX + toX) / 2, 320), picked);
        EasyTouch.FeedTouchMove(new Vector2(toX, 320), picked);
        EasyTouch.FeedTouchEnd(new Vector2(toX, 320), picked);
    }

    [Fact]
    public void ScrollToolsLongSwipeLeftMovesEveryItemOneSlotAndRotatesTheLists()
    {
        Dictionary<string, Transform> g = new Dictionary<string, Transform>();
        ScrollTools st = MakeScroll(g);
        At(g["game103"], Slots[0], 1f);
        At(g["game101"], Slots[2], 0.5f);
        // Only the back item stops blocking raycasts, so taps cannot reach it through the front.
        Assert.False(g["game101"].GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.True(g["game102"].GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Null(g["game100"].Find("icon").GetComponent<Animator>().runtimeAnimatorController);
        st.setShow(true, "103");
        st.setShow(true, "100");

        // Dragging left moves the front item toward the right slot while the finger is down: x is
        // 150 after a 162 px drag, and isMove reports the live drag.
        EasyTouch.FeedTouchStart(new Vector2(800, 300));
        EasyTouch.FeedTouchMove(new Vector2(638, 300));
        Assert.Equal(150f, g["game103"].localPosition.x, 2);
        Assert.True(st.isMove());
        EasyTouch.FeedTouchMove(new Vector2(400, 300));
        EasyTouch.FeedTouchEnd(new Vector2(400, 300));
        // Thirty frames cover the snap to the new slots after release.
        Engine.RunFrames(30);

        Assert.False(st.isMove());
        // Every game moved one slot: front to right, right to back, back to left, left to front;
        // sibling order puts the new front last and the back first, so the back is drawn under the
        // rest.
        At(g["game103"], Slots[1], 0.8f);
        At(g["game102"], Slots[2], 0.5f);
        At(g["game101"], Slots[3], 0.8f);
        At(g["game100"], Slots[0], 1f);
        Assert.Equal(3, g["game100"].GetSiblingIndex());
        Assert.Equal(0, g["game102"].GetSiblingIndex());
        // The back slot is half transparent and not raycast-blocking whichever game lands there.
        Assert.Equal(0.5f, g["game102"].GetComponent<CanvasGroup>().alpha);
        Assert.False(g["game102"].GetComponent<CanvasGroup>().blocksRaycasts);
        // The show flags and controllers travelled with their games.
        Assert.Equal(Color.white, Pic(g["game100"]));
        Assert.Equal(Color.white, Pic(g["game103"]));
        // Games flagged shown get a white picture and the rest 0.3 grey; game101 was never
        // flagged.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Pic(g["game101"]));
        Assert.NotNull(g["game100"].Find("icon").GetComponent<Animator>().runtimeAnimatorController);
        Assert.Null(g["game103"].Find("icon").GetComponent<Animator>().runtimeAnimatorController);
    }

    [Fact]
    public void ScrollToolsShortSwipeSpringsBackAndMediumRightSwipeMovesBackOneSlot()
    {
        Dictionary<string, Transform> g = new Dictionary<string, Transform>();
        ScrollTools st = MakeScroll(g);
        // A 60 px drag moves the items but is too short, so on release each springs back to its
        // starting slot and scale.
        EasyTouch.FeedTouchStart(new Vector2(800, 300));
        EasyTouch.FeedTouchMove(new Vector2(740, 300));
        Assert.NotEqual(0f, g["game103"].localPosition.x);
        EasyTouch.FeedTouchEnd(new Vector2(740, 300));
        Engine.RunFrames(30);
        for (int c = 0; c < 4; c++)
            At(g["game10" + c], Slots[3 - c], new float[] { 1f, 0.8f, 0.5f, 0.8f }[3 - c]);
        Assert.Equal(3, g["game103"].GetSiblingIndex());

        // 150 px to the right: every item goes to the previous slot in 0.3 s.
        Swipe(500, 650);
        Engine.RunFrames(30);
        At(g["game102"], Slots[0], 1f);
        At(g["game101"], Slots[1], 0.8f);
        At(g["game100"], Slots[2], 0.5f);
        At(g["game103"], Slots[3], 0.8f);
        Assert.Equal(3, g["game102"].GetSiblingIndex());
        Assert.Equal(0.5f, g["game100"].GetComponent<CanvasGroup>().alpha);

        // A touch outside the band (y below 100 at width 1136) is not a swipe of the carousel.
        EasyTouch.FeedTouchStart(new Vector2(800, 50));
        EasyTouch.FeedTouchMove(new Vector2(300, 50));
        EasyTouch.FeedTouchEnd(new Vector2(300, 50));
        Engine.RunFrames(30);
        At(g["game102"], Slots[0], 1f);
        // The ignored touch leaves the carousel idle as well as in place.
        Assert.False(st.isMove());
    }

    [Fact]
    public void ScrollToolsSetShowAndResetItemColourShownAndHiddenGames()
    {
        Dictionary<string, Transform> g = new Dictionary<string, Transform>();
        ScrollTools st = MakeScroll(g);
        // resetItem applies the flags set so far; two frames run before the colours are read.
        st.setShow(true, "101");
        st.setShow(true, "100");
        st.resetItem();
        Engine.RunFrames(2);
        Assert.Equal(Color.white, Pic(g["game101"]));
        Assert.Equal(Color.white, Pic(g["game100"]));
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Pic(g["game103"]));
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Pic(g["game102"]));
        // Hidden (alpha 0) and inactive layers keep their colour.
        Assert.Equal(1f, Pic(g["game100"], "hidden").r);
        Assert.Equal(0f, Pic(g["game100"], "hidden").g);
        Assert.Equal(new Color(1, 0, 0), Pic(g["game100"], "off"));
        // The front game's animation plays only while it is shown.
        Animator front = g["game103"].Find("icon").GetComponent<Animator>();
        Assert.Null(front.runtimeAnimatorController);
        st.setShow(true, "103");
        st.resetItem();
        Assert.NotNull(front.runtimeAnimatorController);
        // Clearing the flag takes game101 back to grey on the next resetItem.
        st.setShow(false, "101");
        st.resetItem();
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Pic(g["game101"]));
        Assert.Equal(Color.white, Pic(g["game103"]));
    }

    // With the handler spelled OnDestory, a removed carousel still reacted to swipes.
    [Fact]
    public void ScrollToolsDestroyedStopsListeningToSwipes()
    {
        Dictionary<string, Transform> g = new Dictionary<string, Transform>();
        ScrollTools st = MakeScroll(g);
        // Unity destroys a component at the end of the frame, hence the frame before the swipe;
        // afterwards no item may move.
        UnityEngine.Object.Destroy(st);
        Engine.Frame();
        Swipe(800, 400);
        Engine.RunFrames(30);
        for (int c = 0; c < 4; c++)
            Assert.Equal(Slots[3 - c].x, g["game10" + c].localPosition.x, 2);
    }

    // A canvas centred on a 1136 x 640 screen; the page view (700 x 200) holds n items, each a
    // button with an icon image (the raycast target).
    static UICutPageView MakePages(int n, Action<UICutPageView> setup, List<Transform> items)
    {
        TestHost.Start();
        // UI mode is on so touches carry the picked icon passed to the feed calls.
        EasyTouch.instance.enableUIMode = true;
        GameObject canvas = new GameObject("Canvas");
        // Centring the canvas maps screen x 568 to the view's local x 0: item2 at local 210 is
        // tapped at screen x 778.
        canvas.transform.localPosition = new Vector3(568, 320, 0);
        GameObject view = new GameObject("pages");
        view.AddComponent<RectTransform>().sizeDelta = new Vector2(700, 200);
        view.transform.SetParent(canvas.transform, false);
        for (int i = 0; i < n; i++)
        {
            GameObject item = new GameObject("item" + i);
            item.transform.SetParent(view.transform, false);
            item.AddComponent<Button>();
            Layer(item, "icon", Color.white);
            items.Add(item.transform);
        }
        // Adding the component while inactive lets setup change its fields before it wakes;
        // activating then lays the items out with those values.
        view.SetActive(false);
        UICutPageView pv = view.AddComponent<UICutPageView>();
        if (setup != null) setup(pv);
        view.SetActive(true);
        return pv;
    }

    static GameObject Icon(Transform item)
    {
        return item.Find("icon").gameObject;
    }

    [Fact]
    public void UICutPageViewReSetGridsLaysOutByWidthSpaceAndScaleRate()
    {
        List<Transform> it = new List<Transform>();
        // Width 100, spacing 10 and rate 0.3 give scales 1, 0.7, 0.4 outward; positions add half
        // widths plus spacing: 50 + 10 + 35 = 95, then 95 + 35 + 10 + 20 = 160.
        MakePages(6, pv => { pv.itemsCount = 5; pv.itemW = 100; pv.itemSpace = 10; pv.scareRate = 0.3f; pv.isTweenScare = true; }, it);
        // Items start at scale 0 and tween up, hence forty frames before the layout is read.
        Assert.Equal(0f, it[0].localScale.x);
        Engine.RunFrames(40);
        float[] x = { -160, -95, 0, 95, 160 };
        float[] s = { 0.4f, 0.7f, 1f, 0.7f, 0.4f };
        for (int i = 0; i < 5; i++)
        {
            At(it[i], new Vector3(x[i], 0, 0), s[i]);
            Assert.True(it[i].gameObject.activeSelf);
        }
        // The extra child waits one step beyond the right end, hidden.
        At(it[5], new Vector3(225, 0, 0), 0.1f);
        Assert.False(it[5].gameObject.activeSelf);
    }

    // ReSetGrids parsed half of itemW as an int, which threw on "87.5" for an odd itemW.
    [Fact]
    public void UICutPageViewReSetGridsTakesAnOddItemWidth()
    {
        List<Transform> it = new List<Transform>();
        MakePages(3, pv => pv.itemW = 175, it);
        // Half of 175 is 87.5, so the side positions land on half pixels.
        At(it[0], new Vector3(-187.5f, 0, 0), 0.8f);
        At(it[2], new Vector3(187.5f, 0, 0), 0.8f);
    }

    [Fact]
    public void UICutPageViewSwipePastOffsetMovesOnePageElseSpringsBack()
    {
        List<Transform> it = new List<Transform>();
        List<Transform> done = new List<Transform>();
        UICutPageView pv = MakePages(5, null, it);
        pv.onComplete = t => done.Add(t);
        At(it[0], new Vector3(-210, 0, 0), 0.8f);
        At(it[1], new Vector3(0, 0, 0), 1f);
        At(it[2], new Vector3(210, 0, 0), 0.8f);

        // 100 px left moves the first item 52.5 (under Offset 80): back to the same page.
        EasyTouch.FeedTouchStart(new Vector2(600, 320), Icon(it[1]));
        EasyTouch.FeedTouchMove(new Vector2(500, 320), Icon(it[1]));
        Assert.Equal(-262.5f, it[0].localPosition.x, 2);
        // The centre button is off during the drag so the lift does not click it, and on again
        // once the items settle.
        Assert.False(it[1].GetComponent<Button>().enabled);
        EasyTouch.FeedTouchEnd(new Vector2(500, 320), Icon(it[1]));
        Engine.RunFrames(30);
        // onComplete fires with the centre item even when the page did not change.
        Assert.Equal(new List<Transform> { it[1] }, done);
        Assert.Equal(0f, it[1].localPosition.x, 2);
        Assert.True(it[1].GetComponent<Button>().enabled);

        // 200 px left: one page; item3 comes in from the right and item0 leaves.
        Swipe(600, 400, Icon(it[1]));
        Engine.RunFrames(30);
        Assert.Equal(it[2], done[1]);
        At(it[1], new Vector3(-210, 0, 0), 0.8f);
        At(it[2], new Vector3(0, 0, 0), 1f);
        At(it[3], new Vector3(210, 0, 0), 0.8f);
        Assert.True(it[3].gameObject.activeSelf);
        Assert.False(it[0].gameObject.activeSelf);

        // A swipe above the view is ignored.
        EasyTouch.FeedTouchStart(new Vector2(600, 500));
        EasyTouch.FeedTouchMove(new Vector2(300, 500));
        EasyTouch.FeedTouchEnd(new Vector2(300, 500));
        Engine.RunFrames(30);
        Assert.Equal(2, done.Count);
        Assert.Equal(0f, it[2].localPosition.x, 2);

        // A lone item needs no tween back, and its button stayed off.
        List<Transform> one = new List<Transform>();
        MakePages(1, null, one);
        Swipe(600, 400, Icon(one[0]));
        Engine.RunFrames(30);
        Assert.True(one[0].GetComponent<Button>().enabled);
    }

    [Fact]
    public void UICutPageViewSetCenterBringsAnItemToTheMiddle()
    {
        List<Transform> it = new List<Transform>();
        List<Transform> done = new List<Transform>();
        UICutPageView pv = MakePages(5, null, it);
        pv.onComplete = t => done.Add(t);
        // From item1 at the centre, item0 comes to the middle and item4 wraps round to the left
        // slot, so the items form a ring.
        pv.SetCenter(it[0]);
        Engine.RunFrames(60);
        Assert.Equal(new List<Transform> { it[0] }, done);
        At(it[4], new Vector3(-210, 0, 0), 0.8f);
        At(it[0], new Vector3(0, 0, 0), 1f);
        At(it[1], new Vector3(210, 0, 0), 0.8f);
        Assert.False(it[2].gameObject.activeSelf);

        // Two pages the other way: item2, now hidden, comes to the middle.
        pv.SetCenter(it[2]);
        Engine.RunFrames(60);
        Assert.Equal(it[2], done[1]);
        At(it[1], new Vector3(-210, 0, 0), 0.8f);
        At(it[2], new Vector3(0, 0, 0), 1f);
        At(it[3], new Vector3(210, 0, 0), 0.8f);
        Assert.False(it[4].gameObject.activeSelf);
        Assert.False(it[0].gameObject.activeSelf);
    }

    [Fact]
    public void UICutPageViewOnTouchGetsTheTouchedItem()
    {
        List<Transform> it = new List<Transform>();
        List<Transform> touched = new List<Transform>();
        UICutPageView pv = MakePages(5, null, it);
        pv.onTouch = t => touched.Add(t);
        // The touch names item2's icon, and onTouch receives the item's transform, not the icon.
        EasyTouch.FeedTouchStart(new Vector2(778, 320), Icon(it[2]));
        EasyTouch.FeedTouchEnd(new Vector2(778, 320), Icon(it[2]));
        Assert.Equal(new List<Transform> { it[2] }, touched);

        // The lift that ends a swipe is not a touch; the next tap is.
        Swipe(600, 560, Icon(it[1]));
        Engine.RunFrames(30);
        Assert.Single(touched);
        EasyTouch.FeedTouchStart(new Vector2(568, 320), Icon(it[1]));
        EasyTouch.FeedTouchEnd(new Vector2(568, 320), Icon(it[1]));
        Assert.Equal(it[1], touched[1]);

        // Disabled, it ignores touches.
        pv.enabled = false;
        EasyTouch.FeedTouchStart(new Vector2(568, 320), Icon(it[1]));
        EasyTouch.FeedTouchEnd(new Vector2(568, 320), Icon(it[1]));
        Assert.Equal(2, touched.Count);
    }
}
