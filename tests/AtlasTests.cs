using System;
using System.Collections.Generic;
using RuntimeAtlas;
using ScScripts.Common;
using UnityEngine;
using Xunit;

// RuntimeAtlas.AtlasManager on the project's max-rects AtlasPacker; each test has its own scene name.
public class AtlasTests
{
    static Texture2D Solid(int w, int h, Color32 c)
    {
        Texture2D t = new Texture2D(w, h);
        Color[] px = new Color[w * h];
        for (int i = 0; i < px.Length; i++) px[i] = c;
        t.SetPixels(px);
        return t;
    }

    static Color32 At(Sprite s, int x, int y)
    {
        return s.texture.GetPixels((int)s.rect.x + x, (int)s.rect.y + y, 1, 1)[0];
    }

    static bool Overlap(Rect a, Rect b)
    {
        return a.x < b.xMax && b.x < a.xMax && a.y < b.yMax && b.y < a.yMax;
    }

    [Fact]
    public void AddPacksWithoutOverlapCopiesPixelsAndSharesSamePixels()
    {
        string scene = "atlas_pack";
        Color32[] colors = { new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 128) };
        List<Sprite> sprites = new List<Sprite>();
        sprites.Add(AtlasManager.Add(Solid(30, 20, colors[0]), scene));
        sprites.Add(AtlasManager.Add(Solid(17, 41, colors[1]), scene));
        sprites.Add(AtlasManager.Add(Solid(64, 8, colors[2]), scene));

        for (int i = 0; i < 3; i++)
        {
            Assert.Same(sprites[0].texture, sprites[i].texture);
            Rect r = sprites[i].rect;
            Assert.True(r.x >= 0 && r.y >= 0 && r.xMax <= 2048 && r.yMax <= 2048);
            Assert.Equal(colors[i], At(sprites[i], 0, 0));
            Assert.Equal(colors[i], At(sprites[i], (int)r.width - 1, (int)r.height - 1));
            for (int j = 0; j < i; j++) Assert.False(Overlap(sprites[i].rect, sprites[j].rect));
        }
        Assert.Equal(new Vector2(17, 41), new Vector2(sprites[1].rect.width, sprites[1].rect.height));

        // The same pixels again with no url share the region instead of throwing.
        Assert.Same(sprites[1], AtlasManager.Add(Solid(17, 41, colors[1]), scene));
        Assert.Equal(3, AtlasManager.Get(scene)[0].sprites.Count);
    }

    [Fact]
    public void GetByUrlAndRemoveCountViewsAndTheLastRemoveFreesTheRegion()
    {
        string scene = "atlas_views";
        string url = "http://127.0.0.1/a.png";
        byte[] png = TestPng.Encode(6, 4, (x, y) => new Color32(10, 20, (byte)(x * 40), 255));
        Sprite a = AtlasManager.Add(png, scene, url);
        // The url is found right after Add.
        Assert.Same(a, AtlasManager.GetByUrl(scene, url));
        Assert.Null(AtlasManager.GetByUrl(scene, "http://127.0.0.1/other.png"));
        Assert.Null(AtlasManager.GetByUrl("no_scene", url));
        Assert.Equal(new Color32(10, 20, 200, 255), At(a, 5, 0));
        Sprite b = AtlasManager.Add(Solid(6, 4, new Color32(1, 1, 1, 255)), scene);

        // Two views of a: the first Remove keeps it, the second frees its region for the next one.
        AtlasManager.Remove(a);
        Assert.Equal(2, AtlasManager.Get(scene)[0].sprites.Count);
        AtlasManager.Remove(a);
        Assert.Equal(1, AtlasManager.Get(scene)[0].sprites.Count);
        Sprite c = AtlasManager.Add(Solid(6, 4, new Color32(2, 2, 2, 255)), scene);
        Assert.Equal(a.rect, c.rect);
        Assert.False(Overlap(b.rect, c.rect));

        // The freed sprite's urls go with it (the same image under a second url too), so the
        // image added again under either url is found.
        string copy = "http://127.0.0.1/copy.png";
        Sprite again = AtlasManager.Add(png, scene, url);
        Assert.Same(again, AtlasManager.Add(png, scene, copy));
        Assert.Same(again, AtlasManager.GetByUrl(scene, url));
        for (int i = 0; i < 3; i++) AtlasManager.Remove(again);
        Sprite back = AtlasManager.Add(png, scene, copy);
        Assert.Same(back, AtlasManager.GetByUrl(scene, copy));
        Assert.Null(AtlasManager.GetByUrl(scene, url));
        AtlasManager.Remove(back);
        AtlasManager.Remove(back);

        Texture2D atlas = b.texture;
        AtlasManager.Remove(b);
        AtlasManager.Remove(c);
        Assert.Null(AtlasManager.Get(scene));
        // The last Remove destroys the atlas texture and its sprites.
        Engine.Frame();
        Assert.True(atlas == null && b == null && c == null);
    }

    [Fact]
    public void ImageThatDoesNotFitStartsASecondAtlas()
    {
        string scene = "atlas_full";
        // A full-width row leaves 2048x2047 free, so a full-height column needs a new atlas.
        Sprite a = AtlasManager.Add(Solid(2048, 1, new Color32(5, 5, 5, 255)), scene);
        Sprite b = AtlasManager.Add(Solid(1, 2048, new Color32(6, 6, 6, 255)), scene);
        ListView<AtlasManager.AtlasMeta> atlases = AtlasManager.Get(scene);
        Assert.Equal(2, atlases.Count);
        Assert.NotSame(a.texture, b.texture);
        Assert.Equal(new Color32(6, 6, 6, 255), At(b, 0, 2047));

        AtlasManager.Remove(a);
        Assert.Equal(1, AtlasManager.Get(scene).Count);
        AtlasManager.Remove(b);
        Assert.Null(AtlasManager.Get(scene));
    }
}
