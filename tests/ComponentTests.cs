/*
 * Exercises the game's UI components by building GameObjects in code, writing transparent
 * placeholder PNGs as bundle folders or Resources, and stepping the engine with Engine.Frame,
 * RunFrames and RunUntil. Pngs, Bundle, Data and Res make the asset files and register bundles in
 * API.BundleTable, where the components look them up by name. Every test calls TestHost.Start
 * before touching scene objects. The number tests unload and unregister hallnew in finally blocks,
 * so a failed assert leaves no bundle behind for the next test. Assertions read child order,
 * sprite names, positions and sizes, so they rely on each component creating its children in a
 * fixed order.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene components, run through the engine's frames on blank placeholder PNGs the tests write:
// a bundle is a folder of PNGs under the data path, Resources live under Application.dataPath + "/Resources/".
public class ComponentTests
{
    // Writes blank (transparent) w x h RGBA PNGs named names[i] + ".png" into dir.
    static string Pngs(string dir, int w, int h, params string[] names)
    {
        // Creating the folder first lets several calls add files to one bundle folder, as the coin
        // test does; it does nothing when the folder already exists.
        Directory.CreateDirectory(dir);
        // A single encoding is reused for every name, because every pixel is default Color32 (zero
        // alpha) and only the file name differs.
        byte[] png = TestPng.Encode(w, h, (x, y) => new Color32());
        foreach (string n in names)
            File.WriteAllBytes(Path.Combine(dir, n + ".png"), png);
        // Returning the folder lets callers nest the calls, as in Bundle(Pngs(...)).
        return dir;
    }

    // Loads a bundle folder and registers it under its name, as the game does after a download.
    static AssetBundle Bundle(string dir)
    {
        AssetBundle b = AssetBundle.LoadFromFile(dir);
        // The key is the folder's last path segment, so Data("hallnew") registers as "hallnew";
        // assigning through the indexer replaces any bundle already under that name.
        API.BundleTable[Path.GetFileName(dir)] = b;
        return b;
    }

    static string Data(string sub)
    {
        // No separator is added here, so sub is appended directly to whatever GetDataPath returns.
        return Util.GetDataPath() + sub;
    }

    static string Res(string sub)
    {
        return Application.dataPath + "/Resources/" + sub;
    }

    /// <summary>
    /// Writes sc_number_0 to sc_number_13 into hallnew. Index 10 is the 10-wide comma and the rest
    /// are 20 wide, all 30 high; 11 and 12 are the suffixes the km mode uses (25000 shows 2 5 11,
    /// 3000000 shows 3 12).
    /// </summary>
    static AssetBundle NumberBundle()
    {
        string dir = Data("hallnew");
        for (int i = 0; i < 14; i++)
            Pngs(dir, i == 10 ? 10 : 20, 30, "sc_number_" + i);
        return Bundle(dir);
    }

    static List<string> Glyphs(SC_Number n)
    {
        // Each child's sprite name loses its sc_number_ prefix, so a child showing sc_number_10
        // yields "10". The list follows the child order under Sc_number.
        List<string> r = new List<string>();
        Transform t = n.Sc_number.transform;
        for (int i = 0; i < t.childCount; i++)
            r.Add(t.GetChild(i).GetComponent<Image>().sprite.name.Substring("sc_number_".Length));
        return r;
    }

    [Fact]
    public void ScNumberShowsDigitsCommasAndKm()
    {
        TestHost.Start();
        Transform panel = new GameObject("panel").transform;
        // With hallnew gone, createNumber finds no bundle, and the next line shows that it then
        // returns null rather than throwing.
        API.BundleTable.Remove("hallnew");
        Assert.Null(SC_Number.createNumber("1", panel));
        AssetBundle bundle = NumberBundle();
        try
        {
            // 1234567 is grouped in threes from the right, 1,234,567, with glyph 10 as each comma.
            SC_Number n = SC_Number.createNumber("1234567", panel);
            Assert.Same(panel, n.Sc_number.transform.parent);
            Assert.Equal(new Vector3(10, -8, 0), n.Sc_number.transform.localPosition);
            Assert.Equal("1 10 2 3 4 10 5 6 7", string.Join(" ", Glyphs(n)));
            n.setNumbers("42");
            // Unity defers Destroy to the end of the frame, so a frame runs before the shrunk
            // glyph list is counted.
            Engine.Frame();
            Assert.Equal("4 2", string.Join(" ", Glyphs(n)));

            // The extra arguments name the bundle and select mode 1, in which 25000 becomes 2 5
            // followed by the suffix glyph 11.
            SC_Number km = SC_Number.createNumber("25000", panel, "hallnew", 1);
            Assert.Equal("2 5 11", string.Join(" ", Glyphs(km)));
            // Three million switches to the millions suffix, giving 3 then 12.
            km.setNumbers("3000000");
            Assert.Equal("3 12", string.Join(" ", Glyphs(km)));
        }
        finally
        {
            // Unloading the bundle and removing its table entry run even when an assert fails, so
            // later tests start without hallnew.
            bundle.Unload(true);
            API.BundleTable.Remove("hallnew");
        }
    }

    // A reused glyph kept its old place. Digits are 20 wide, the comma 10; each advances width - 4.
    [Fact]
    public void ScNumberPlacesReusedGlyphsAtTheirOffsets()
    {
        TestHost.Start();
        Transform panel = new GameObject("panel").transform;
        AssetBundle bundle = NumberBundle();
        try
        {
            // 1000 lays out 1 , 0 0 0, and each x is the previous x plus the previous glyph's
            // width minus 4: 0, 0+16=16, 16+6=22, 22+16=38, 38+16=54.
            SC_Number n = SC_Number.createNumber("1000", panel);
            Assert.Equal(new float[] { 0, 16, 22, 38, 54 }, Offsets(n));
            // The total is the last offset plus its advance: 54 + 16 = 70.
            Assert.Equal(70f, n.M_fNumberW);
            n.setNumbers("10000");
            // 10000 becomes 1 0 , 0 0 0. The second glyph changes from comma to digit, so every
            // offset after it moves: 0, 16, 32, 38, 54, 70, with width 70 + 16 = 86.
            Assert.Equal("1 0 10 0 0 0", string.Join(" ", Glyphs(n)));
            Assert.Equal(new float[] { 0, 16, 32, 38, 54, 70 }, Offsets(n));
            Assert.Equal(86f, n.M_fNumberW);
        }
        finally
        {
            bundle.Unload(true);
            API.BundleTable.Remove("hallnew");
        }
    }

    /// <summary>
    /// Reads each glyph's local x in child order, to compare against the width-minus-4 advances.
    /// </summary>
    static float[] Offsets(SC_Number n)
    {
        Transform t = n.Sc_number.transform;
        float[] r = new float[t.childCount];
        for (int i = 0; i < r.Length; i++)
            r[i] = t.GetChild(i).localPosition.x;
        return r;
    }

    [Fact]
    public void NumberAnimationCountsUpThenPulses()
    {
        TestHost.Start();
        // Ten 20-wide digit sprites named 0 to 9 under Resources/number, which the looping mode
        // loads.
        for (int i = 0; i < 10; i++)
            Pngs(Res("number"), 20, 30, "" + i);
        GameObject score = new GameObject("score");
        NumberAnimation anim = score.AddComponent<NumberAnimation>();
        // 5000 gives four digit children. Child 0 holds the ones digit at x 100 and child 3 the
        // thousands digit at x -110, which is why the loop below reads from child 3 down to child
        // 0.
        anim.LoopNumbers(5000);
        Transform t = score.transform;
        Assert.Equal(4, t.childCount);
        Assert.Equal(new Vector3(100, 0, 0), t.GetChild(0).localPosition);
        Assert.Equal(new Vector3(-110, 0, 0), t.GetChild(3).localPosition);
        Assert.False(t.GetChild(0).GetComponent<Image>().enabled);
        List<string> shown = new List<string>();
        for (int f = 0; f < 3; f++)
        {
            Engine.Frame();
            string s = "";
            for (int i = 3; i >= 0; i--)
                s += t.GetChild(i).GetComponent<Image>().sprite.name;
            shown.Add(s);
        }
        // Each frame raises the shown value by the same step, 2123 then 4246. A third step would
        // pass 5000, and the third frame shows exactly 5000.
        Assert.Equal(new[] { "2123", "4246", "5000" }, shown);
        // After the count the transform's scale pulses up to 1.2, back to 1 and up again, each leg
        // within 70 frames.
        Assert.True(Engine.RunUntil(() => t.localScale.x >= 1.1999f, 70));
        Assert.True(Engine.RunUntil(() => t.localScale.x <= 1.0001f, 70));
        Assert.True(Engine.RunUntil(() => t.localScale.x >= 1.1999f, 70));

        // A second value replaced none of the old digits and, being under the old
        // count, never showed.
        anim.LoopNumbers(7);
        Engine.Frame();
        // After the frame the four old digit children are gone and only one is left.
        Assert.Equal(1, t.childCount);
        Assert.Equal(("7", true), (t.GetChild(0).GetComponent<Image>().sprite.name, t.GetChild(0).GetComponent<Image>().enabled));

        // Without looping the digits come from hall/, whatever another instance loaded.
        for (int i = 0; i < 10; i++)
            Pngs(Res("hall"), 24, 30, "" + i);
        GameObject once = new GameObject("once");
        // With looping off the digits are set at once: child 1 is the tens digit and child 0 the
        // ones digit.
        once.AddComponent<NumberAnimation>().LoopNumbers(42, false);
        Image tens = once.transform.GetChild(1).GetComponent<Image>();
        Assert.Equal(("4", "2", true, 24f), (tens.sprite.name, once.transform.GetChild(0).GetComponent<Image>().sprite.name, tens.enabled, tens.rectTransform.sizeDelta.x));
        Engine.RunFrames(30);
        // Thirty frames later the scale is still one, so the non-looping mode does not pulse.
        Assert.Equal(Vector3.one, once.transform.localScale);
    }

    [Fact]
    public void BaccClockCountsDownThenBroadcastsDone()
    {
        TestHost.Start();
        List<object> done = new List<object>();
        // The delegate is kept in a variable so the finally block can remove the same instance it
        // added.
        Callback<object> onDone = done.Add;
        API.AddListener2(BaccEvents.BACC_CLOCK_DONE, onDone);
        try
        {
            BaccClock clock = Clock();
            // From the checks below, 15 is the full span and 3 the seconds left: the fill starts
            // at (15 - 3) / 15 = 12/15 and grows as the clock runs down.
            clock.startInfo(15, 3);
            // isCountingDown is static, so it reflects whichever clock ran last.
            Assert.True(BaccClock.isCountingDown);
            Assert.Equal("3", clock.label.text);
            Assert.Equal(12f / 15f, clock.bg.fillAmount, 3);
            // Ten frames of 0.1 s add up to one second: the label reads 2 and the fill is 13/15.
            Engine.RunFrames(10, 0.1f);
            Assert.Equal("2", clock.label.text);
            Assert.Equal(13f / 15f, clock.bg.fillAmount, 3);
            // Within 30 more frames the label reaches 0, the clock hides its GameObject, clears
            // the static flag and broadcasts BACC_CLOCK_DONE.
            Assert.True(Engine.RunUntil(() => done.Count > 0, 30, 0.1f));
            Assert.Equal("0", clock.label.text);
            Assert.False(clock.gameObject.activeSelf);
            Assert.False(BaccClock.isCountingDown);
            // The broadcast payload is a Hashtable holding test = 1 and ttt = "tt".
            Hashtable info = (Hashtable)done[0];
            Assert.Equal((1, "tt"), ((int)info["test"], (string)info["ttt"]));

            BaccClock other = Clock();
            other.startInfo(15, 3);
            Engine.RunFrames(10, 0.1f);
            // A clock stopped after one second keeps its label at 2, stays active and never
            // broadcasts, so done still holds only the first payload.
            other.stopCountDown();
            Engine.RunFrames(40, 0.1f);
            Assert.Single(done);
            Assert.Equal("2", other.label.text);
            Assert.True(other.gameObject.activeSelf);
        }
        finally
        {
            // Removing the listener keeps later broadcasts from reaching this test's list.
            API.RemoveListener2(BaccEvents.BACC_CLOCK_DONE, onDone);
        }
    }

    /// <summary>
    /// Builds a clock with label (Text) and bg (Image) child objects wired into the public fields
    /// that startInfo updates.
    /// </summary>
    static BaccClock Clock()
    {
        GameObject go = new GameObject("clock");
        BaccClock clock = go.AddComponent<BaccClock>();
        GameObject label = new GameObject("label");
        label.transform.SetParent(go.transform);
        clock.label = label.AddComponent<Text>();
        GameObject bg = new GameObject("bg");
        bg.transform.SetParent(go.transform);
        clock.bg = bg.AddComponent<Image>();
        return clock;
    }

    // Both banners: slide up from -150 to 0, hold 2 s, then rise while the CanvasGroup alpha drops 1/12 an update, then go.
    static void SlideHoldFadeDestroy(Transform holder)
    {
        // The banner is taken as the holder's first child; the callers check it is the only one
        // left at the end.
        GameObject banner = holder.GetChild(0).gameObject;
        Assert.Equal(new Vector3(0, -150, 0), banner.transform.localPosition);
        // The comparison is exact, so the slide has to land on y 0, not merely approach it.
        Assert.True(Engine.RunUntil(() => banner.transform.localPosition.y == 0f, 20));
        CanvasGroup cg = banner.GetComponent<CanvasGroup>();
        // The CanvasGroup neither blocks raycasts nor accepts input, so clicks pass through the
        // banner to the UI below.
        Assert.False(cg.blocksRaycasts || cg.interactable);
        // These 115 frames still fall within the hold: the banner stays at y 0 and fully opaque.
        Engine.RunFrames(115);
        Assert.Equal((0f, 1f), (banner.transform.localPosition.y, cg.alpha));
        Assert.True(Engine.RunUntil(() => cg.alpha < 1f, 10));
        // The first fading update gives 1 - 1/12 = 11/12; five more give 1 - 6/12 = 0.5, while y
        // has risen above 0.
        Assert.Equal(11f / 12f, cg.alpha, 4);
        Engine.RunFrames(5);
        Assert.Equal(0.5f, cg.alpha, 4);
        Assert.True(banner.transform.localPosition.y > 0f);
        // Unity's overloaded == makes a destroyed object compare equal to null, which is how the
        // destruction is detected.
        Assert.True(Engine.RunUntil(() => banner == null, 20));
        Assert.Equal(0, holder.childCount);
    }

    [Fact]
    public void ScBannersSlideHoldFadeAndReplace()
    {
        TestHost.Start();
        Bundle(Pngs(Data("banners"), 100, 40, "sc_banner"));
        GameObject top = new GameObject("top");
        // When no parent is passed, showBanner places the banner under the object tagged TopUIH.
        top.tag = "TopUIH";
        SC_Banners.showBanner("Hello", new Color(1, 0, 0), "banners", 1);
        GameObject banner = top.transform.GetChild(0).gameObject;
        Text text = banner.transform.Find("txt").GetComponent<Text>();
        Assert.Equal(("Hello", new Color(1, 0, 0)), (text.text, text.color));
        Assert.Equal(new Vector2(220, 88), text.rectTransform.sizeDelta);
        SlideHoldFadeDestroy(top.transform);

        GameObject parent = new GameObject("parent");
        // In mode 2 with an explicit parent, a second call destroys the first banner at once: it
        // is null right after the call and only one child remains.
        SC_Banners.showBanner("A", Color.white, "banners", 2, parent);
        GameObject first = parent.transform.GetChild(0).gameObject;
        SC_Banners.showBanner("B", Color.white, "banners", 2, parent);
        Assert.True(first == null);
        Assert.Equal(1, parent.transform.childCount);
        Transform second = parent.transform.GetChild(0);
        Assert.Equal(("B", new Vector3(200, 0, 0)), (second.Find("txt").GetComponent<Text>().text, second.localPosition));
        // The replacement banner starts at x 200 and slides in to x 0 within 30 frames.
        Assert.True(Engine.RunUntil(() => second.localPosition.x == 0f, 30));
    }

    [Fact]
    public void MessageTipsSlideHoldFadeAndReplace()
    {
        TestHost.Start();
        Bundle(Pngs(Data("tips"), 100, 40, "MessageTips"));
        GameObject ui = new GameObject("ui");
        // When no parent is passed, MessageTips puts its banner under the object tagged UI.
        ui.tag = "UI";
        MessageTips.showBanner("Hi", Color.white, "tips", 1);
        GameObject banner = ui.transform.GetChild(0).gameObject;
        // The tip's background is 333 by 70, and its text box, checked next, is 100 wider at 433.
        Assert.Equal(new Vector2(333, 70), banner.GetComponent<Image>().rectTransform.sizeDelta);
        Text text = banner.transform.Find("txt").GetComponent<Text>();
        Assert.Equal(("Hi", new Vector2(433, 70)), (text.text, text.rectTransform.sizeDelta));
        SlideHoldFadeDestroy(ui.transform);

        // Mode 2 replaces the old tip in the same way the SC_Banners mode 2 does.
        MessageTips.showBanner("A", Color.white, "tips", 2, ui);
        GameObject first = ui.transform.GetChild(0).gameObject;
        MessageTips.showBanner("B", Color.white, "tips", 2, ui);
        Assert.True(first == null);
        Transform second = ui.transform.GetChild(0);
        Assert.Equal((1, new Vector3(200, 0, 0)), (ui.transform.childCount, second.localPosition));
        Assert.True(Engine.RunUntil(() => second.localPosition.x == 0f, 30));
    }

    [Fact]
    public void ImageAnimationPlaysBundleFramesThenDestroys()
    {
        TestHost.Start();
        // Four 16x24 frames f0 to f3 in a bundle named frames.
        Bundle(Pngs(Data("frames"), 16, 24, "f0", "f1", "f2", "f3"));
        GameObject go = new GameObject("anim");
        ImageAnimationUGUI anim = go.AddComponent<ImageAnimationUGUI>();
        anim.isLoop = false;
        anim.setBundleName("frames");
        List<string> shown = new List<string>();
        for (int f = 0; f < 3; f++)
        {
            Engine.Frame(0.05f);
            shown.Add(go.GetComponent<Image>().sprite.name);
        }
        // Each 0.05 s frame advances one image, so f0 is never read back and the three ticks show
        // f1, f2, f3.
        Assert.Equal(new[] { "f1", "f2", "f3" }, shown);
        Assert.Equal(new Vector2(16, 24), go.GetComponent<Image>().rectTransform.sizeDelta);
        // 20 plays over 4 frames repeat 6 times: the last frame holds 5 more ticks, then the object stops.
        Engine.RunFrames(5, 0.05f);
        Assert.True(go.activeSelf);
        Engine.Frame(0.05f);
        // The sixth tick deactivates the object and leaves f3 showing.
        Assert.False(go.activeSelf);
        Assert.Equal("f3", go.GetComponent<Image>().sprite.name);
        Engine.RunFrames(3, 0.05f);
        Assert.True(go != null);
        // Deactivation comes first: three more ticks later the object still exists, and it is
        // destroyed within three ticks after that.
        Assert.True(Engine.RunUntil(() => go == null, 3, 0.05f));

        // Started before a bundle is named, it divided by its zero frames.
        StringWriter err = new StringWriter();
        TextWriter stderr = System.Console.Error;
        // Console.Error is swapped for a StringWriter so that any exception text written to stderr
        // during the frame can be searched, and the finally block restores it even if the frame
        // throws.
        System.Console.SetError(err);
        GameObject late = new GameObject("late");
        try
        {
            late.AddComponent<ImageAnimationUGUI>();
            Engine.Frame(0.05f);
        }
        finally
        {
            System.Console.SetError(stderr);
        }
        Assert.DoesNotContain("DivideByZero", err.ToString());
        late.GetComponent<ImageAnimationUGUI>().setBundleName("frames");
        // Naming the bundle afterwards starts playback, and one tick shows f1.
        Engine.Frame(0.05f);
        Assert.Equal("f1", late.GetComponent<Image>().sprite.name);
    }

    // The RawImage mode counted m_sprites (empty), so it never advanced.
    [Fact]
    public void ImageAnimationRawImageModeCountsTextures()
    {
        TestHost.Start();
        // The three textures have widths 8, 12 and 16, so each frame's sizeDelta.x shows which
        // texture is on screen.
        Pngs(Res("anim/coin"), 8, 8, "c0");
        Pngs(Res("anim/coin"), 12, 12, "c1");
        Pngs(Res("anim/coin"), 16, 16, "c2");
        GameObject go = new GameObject("coin");
        ImageAnimationUGUI anim = go.AddComponent<ImageAnimationUGUI>();
        // isImage false selects the RawImage mode, which shows textures.
        anim.isImage = false;
        anim.SpriteAnimalDirc = "anim/coin";
        List<string> shown = new List<string>();
        for (int f = 0; f < 4; f++)
        {
            Engine.Frame(0.05f);
            RawImage raw = go.GetComponent<RawImage>();
            shown.Add(raw.texture == null ? "none" : raw.texture.name + "@" + raw.rectTransform.sizeDelta.x);
        }
        // The four ticks show c1, c2, c0, c1: playback wraps from c2 back to c0, and each texture
        // is shown at its own width.
        Assert.Equal(new[] { "c1@12", "c2@16", "c0@8", "c1@12" }, shown);
    }

    [Fact]
    public void GradientColoursVerticesBottomToTop()
    {
        TestHost.Start();
        Text label = new GameObject("label").AddComponent<Text>();
        // A colour of 9 in every channel makes any vertex the Gradient did not recolour easy to
        // spot.
        label.color = new Color32(9, 9, 9, 9);
        Gradient g = label.gameObject.AddComponent<Gradient>();
        Engine.Frame();
        // The rect's two triangles (bottom left, top left, top right; top right, bottom right, bottom left).
        Assert.Equal("0 255 255 255 0 0", string.Join(" ", label.mesh.ConvertAll(v => v.color.r)));
        g.enabled = false;
        Engine.Frame();
        // With the effect disabled, the next frame's rebuild leaves the Text's own colour 9 on all
        // six vertices.
        Assert.Equal("9 9 9 9 9 9", string.Join(" ", label.mesh.ConvertAll(v => v.color.r)));
    }

    [Fact]
    public void CreateTopBarPlacesACloneUnderThePanel()
    {
        TestHost.Start();
        AssetBundle b = Bundle(Pngs(Data("ui"), 32, 8, "topbar"));
        GameObject prefab = (GameObject)b.LoadAsset("topbar", typeof(GameObject));
        GameObject panel = new GameObject("panel");
        // A panel scale of 2 shows that the clone's scale and position are set in the panel's
        // local space.
        panel.transform.localScale = new Vector3(2, 2, 2);
        createTopBar c = new GameObject("holder").AddComponent<createTopBar>();
        c.panel = panel;
        c.topbar = prefab.transform;
        Engine.Frame();
        Transform bar = panel.transform.GetChild(0);
        // After one frame the clone sits under the panel with local scale 240 and local y 64, and
        // it is active in the hierarchy.
        Assert.Equal(("topbar(Clone)", new Vector3(240, 240, 240), new Vector3(0, 64, 0)), (bar.name, bar.localScale, bar.localPosition));
        Assert.True(bar.gameObject.activeInHierarchy);
        // The prefab keeps scale one, so only the clone was changed.
        Assert.Equal(Vector3.one, prefab.transform.localScale);
    }

    [Fact]
    public void TexaInitAnnouncesTheGameOnAwake()
    {
        TestHost.Start();
        int entered = 0;
        Callback<object> onEnter = o => entered++;
        API.AddListener2("ComEvent::GAME_ENTER_TEXAS", onEnter);
        try
        {
            new GameObject("texas").AddComponent<TexaInit>();
            // The announcement fires during AddComponent, in Awake, and two more frames do not
            // repeat it.
            Assert.Equal(1, entered);
            Engine.RunFrames(2);
            Assert.Equal(1, entered);
        }
        finally
        {
            API.RemoveListener2("ComEvent::GAME_ENTER_TEXAS", onEnter);
        }
    }
}
