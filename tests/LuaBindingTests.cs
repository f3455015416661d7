/*
 * Drives the Lua bindings end to end. Each test builds its own LuaState, binds it with LuaBinder
 * and publishes it as API.env. It then runs a chunk through Run and checks the values Lua returns
 * or the C# side effects. The constructor resets the engine before the state exists. Dispose
 * resets it again, clears API.env and disposes the state. Static C# values that a test changes,
 * such as Configs fields, are saved and put back by that test, since they outlive the state.
 */
using System;
using System.ComponentModel;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Each test runs a Lua script against a state bound by LuaBinder (the main state, API.env).
public class LuaBindingTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh state with no globals
    /// left from another.
    /// </summary>
    readonly LuaState lua;

    public LuaBindingTests()
    {
        Engine.Reset();
        // The state is started before Bind registers the wrappers, and API.env is set last, so
        // code that reaches the main state through API.env sees a bound state.
        lua = new LuaState();
        lua.Start();
        LuaBinder.Bind(lua);
        API.env = lua;
    }

    public void Dispose()
    {
        // API.env is cleared before the state is disposed, so nothing can reach a disposed state
        // through it.
        Engine.Reset();
        API.env = null;
        lua.Dispose();
    }

    object[] Run(string chunk)
    {
        // DoString returns the chunk's return values in order. Lua integers arrive as long and
        // floats as double, which is why the expected arrays use values like 8080L and 0.0.
        return lua.DoString(chunk);
    }

    [Fact]
    public void ConfigsFieldsReadAndSetFromLua()
    {
        // Configs fields are static. Without the restore in finally, later tests would see 'poker'
        // and port 8080.
        string oldName = Configs.AppName;
        int oldPort = Configs.SocketPort;
        try
        {
            // n is read before AppName changes, so it must equal oldName. Assigning 8080.9 to the
            // int SocketPort stores 8080, which reads back as the Lua integer 8080L.
            object[] r = Run("local n = Configs.AppName; Configs.AppName = 'poker'; Configs.SocketPort = 8080.9; return n, Configs.SocketPort, Configs.New() ~= nil");
            Assert.Equal(new object[] { oldName, 8080L, true }, r);
            Assert.Equal("poker", Configs.AppName);
            Assert.Equal(8080, Configs.SocketPort);
        }
        finally
        {
            Configs.AppName = oldName;
            Configs.SocketPort = oldPort;
        }
    }

    [Fact]
    public void ScApiCallsLuaCallbackAndKeepsTicksExact()
    {
        // The three callback arguments join to 'ababab' for the input 'ab'. An error raised inside
        // the callback reaches pcall as a Lua error carrying its message. getTimeTick comes back
        // as a Lua integer.
        object[] r = Run(@"
            local got
            SC_API.testMultiDelegate('ab', function(a, b, c) got = a .. b .. c end)
            local ok, err = pcall(SC_API.testMultiDelegate, 'x', function() error('inside callback') end)
            local t = SC_API.getTimeTick()
            return got, ok, err, math.type(t), t");
        Assert.Equal("ababab", r[0]);
        Assert.Equal(false, r[1]);
        Assert.Contains("inside callback", (string)r[2]);
        Assert.Equal("integer", r[3]);
        // Ticks are compared as long: a current tick count is around 6.4e17, far above 2^53, where
        // a double would drop digits.
        Assert.InRange((long)r[4], DateTime.Now.AddMinutes(-1).Ticks, DateTime.Now.Ticks);
    }

    [Fact]
    public void EaseEnumsReadOnlyWithIntToEnum()
    {
        // Assigning to an enum table fails inside pcall, so ok is false. IntToEnum turns an
        // integer into a member: 1 gives Linear for EaseType and 2 gives easeInOutQuad for
        // IEaseType. tostring gives the member name.
        object[] r = Run(@"
            local E, I = GardeVio.EaseType, GardeVio.IEaseType
            local ok = pcall(function() E.Linear = 3 end)
            return E.Linear == E.IntToEnum(1), tostring(E.InOutBounce), I.IntToEnum(2), I.linear, ok");
        Assert.Equal(true, r[0]);
        Assert.Equal("InOutBounce", r[1]);
        Assert.Equal(GardeVio.IEaseType.easeInOutQuad, r[2]);
        Assert.Equal(GardeVio.IEaseType.linear, r[3]);
        Assert.Equal(false, r[4]);
    }

    [Fact]
    public void ColorBlockChangesAreSetBackIntoTheValue()
    {
        // ColorBlock is a struct, so a field written on cb in Lua must be set back into the value
        // cb holds. The returned cb has a red normalColor and a fadeDuration of 0.5, and
        // pressedColor still matches the default. Two reads of defaultColorBlock compare equal,
        // while the changed cb does not.
        object[] r = Run(@"
            local CB = UnityEngine.UI.ColorBlock
            local cb = CB.defaultColorBlock
            cb.normalColor = { r = 1, g = 0, b = 0, a = 1 }
            cb.fadeDuration = 0.5
            return cb, cb.normalColor.g, cb == CB.defaultColorBlock, CB.defaultColorBlock == CB.defaultColorBlock, cb:Equals(cb)");
        ColorBlock cb = (ColorBlock)r[0];
        Assert.Equal(new Color(1, 0, 0, 1), cb.normalColor);
        Assert.Equal(0.5f, cb.fadeDuration);
        Assert.Equal(ColorBlock.defaultColorBlock.pressedColor, cb.pressedColor);
        // The range r[1..] skips the struct. The green channel arrives as a Lua float, hence 0.0.
        Assert.Equal(new object[] { 0.0, false, true, true }, r[1..]);
    }

    [Fact]
    public void FontDataPropertiesFromLua()
    {
        // FontData is built with New, and assigning nil to font is accepted. The assertions pin
        // defaultFontData.fontSize at 14 and a new instance's alignment at UpperLeft.
        object[] r = Run(@"
            local FD = UnityEngine.UI.FontData
            local fd = FD.New()
            fd.fontSize = 20; fd.bestFit = true; fd.font = nil; fd.lineSpacing = 1.5
            fd.fontStyle = FD.defaultFontData.fontStyle
            return fd, FD.defaultFontData.fontSize, tostring(fd.alignment)");
        FontData fd = (FontData)r[0];
        Assert.Equal(20, fd.fontSize);
        Assert.True(fd.bestFit);
        Assert.Equal(1.5f, fd.lineSpacing);
        Assert.Equal(new object[] { 14L, "UpperLeft" }, r[1..]);
    }

    [Fact]
    public void MouseButtonEventDataUnderItsNestedPath()
    {
        // The C# side creates one instance and passes it in as the global data, while Lua builds
        // another through the full nested type path. Copying Released across checks that the enum
        // round-trips, and it makes ReleasedThisFrame true and PressedThisFrame false.
        PointerInputModule.MouseButtonEventData data = new PointerInputModule.MouseButtonEventData();
        data.buttonState = PointerEventData.FramePressState.Released;
        lua["data"] = data;
        object[] r = Run(@"
            local d = UnityEngine.EventSystems.PointerInputModule.MouseButtonEventData.New()
            d.buttonState = data.buttonState
            return d, data:ReleasedThisFrame(), data:PressedThisFrame()");
        Assert.Equal(PointerEventData.FramePressState.Released, ((PointerInputModule.MouseButtonEventData)r[0]).buttonState);
        Assert.Equal(new object[] { true, false }, r[1..]);
    }

    [Fact]
    public void Win32ExceptionConstructorOverloads()
    {
        // New picks a constructor by argument types. (int, string) sets both code and message,
        // (int) sets only the code and (string) only the message. A boolean matches none, so pcall
        // yields the binder's error naming the type and New.
        object[] r = Run(@"
            local W = System.ComponentModel.Win32Exception
            local e = W.New(5, 'denied')
            local ok, err = pcall(W.New, true)
            return e, e.NativeErrorCode, W.New(7).NativeErrorCode, W.New('text'), err");
        Assert.Equal("denied", ((Win32Exception)r[0]).Message);
        Assert.Equal(new object[] { 5L, 7L }, r[1..3]);
        Assert.Equal("text", ((Win32Exception)r[3]).Message);
        Assert.Equal("invalid arguments to ctor method: System.ComponentModel.Win32Exception.New", r[4]);
    }

    [Fact]
    public void CanvasUpdateRegistryQueuesAnElement()
    {
        // Image is an ICanvasElement in Unity UI, so it can be queued for layout and graphic
        // rebuilds.
        lua["el"] = new GameObject("el").AddComponent<Image>();
        // Queuing the same element twice for layout gives true, then false. After
        // UnRegisterCanvasElementForRebuild it can be queued again, here for a graphic rebuild. No
        // rebuild runs during the chunk, so IsRebuildingLayout is false, and passing it an
        // argument makes pcall return false.
        object[] r = Run(@"
            local R = UnityEngine.UI.CanvasUpdateRegistry
            local first, second = R.TryRegisterCanvasElementForLayoutRebuild(el), R.TryRegisterCanvasElementForLayoutRebuild(el)
            R.UnRegisterCanvasElementForRebuild(el)
            return first, second, R.TryRegisterCanvasElementForGraphicRebuild(el), R.IsRebuildingLayout(), R.instance ~= nil, pcall(R.IsRebuildingLayout, 1)");
        // The range r[..6] leaves out the error message that pcall returns after false.
        Assert.Equal(new object[] { true, false, true, false, true, false }, r[..6]);
    }

    [Fact]
    public void EasyTouchUtilCallsAndRemovesLuaHandler()
    {
        // The chunk uses two handler styles. onUp is a plain function added with AddTouchUp.
        // pad.down is bound through EasyTouchHandler(fn, self), so it receives pad as self and
        // counts on pad.downs.
        Run(@"
            ups = 0
            function onUp(g) ups = ups + 1; lastX = g.position.x end
            pad = { downs = 0 }
            function pad.down(self, g) self.downs = self.downs + 1 end
            EasyTouchUtil.Init()
            EasyTouchUtil.AddTouchUp(onUp)
            EasyTouchUtil.onTouchDown = EasyTouchUtil.EasyTouchHandler(pad.down, pad)");
        EasyTouch.FeedTouchStart(new Vector2(3, 4));
        EasyTouch.FeedTouchEnd(new Vector2(7, 4));
        // The first touch reaches both handlers, and lastX takes 7 from the end position. After
        // RemoveTouchUp only onTouchDown fires, so ups stays 1 while downs reaches 2.
        Run("EasyTouchUtil.RemoveTouchUp(onUp)");
        EasyTouch.FeedTouchStart(new Vector2(3, 4));
        EasyTouch.FeedTouchEnd(new Vector2(9, 4));
        EasyTouchUtil.Release();
        // Globals read through the indexer keep their Lua number kind: the integer ups as long and
        // the float lastX as double.
        Assert.Equal(1L, lua["ups"]);
        Assert.Equal(7.0, lua["lastX"]);
        Assert.Equal(new object[] { 2L }, Run("return pad.downs"));
    }

    [Fact]
    public void StartComponentRunsTheMainScriptOnTheMainState()
    {
        // LuaMain loads lua/<mainLua>.lua from the data path, so the script is written there
        // before the component is added; one frame is enough for it to finish.
        TestHost.Start();
        Directory.CreateDirectory(Util.GetDataPath() + "lua");
        File.WriteAllText(Util.GetDataPath() + "lua/" + Configs.mainLua + ".lua", "started = Configs.mainLua");
        LuaMain main = new GameObject("Main").AddComponent<LuaMain>();
        Engine.Frame();
        Assert.True(main.isDone);
        // After the frame, API.env and Lua.main are the same state, and it is not this test's
        // state, so the global the script sets appears there and not in lua.
        Assert.Same(API.env, Lua.main);
        Assert.Equal(Configs.mainLua, Lua.main["started"]);
        Assert.Null(lua["started"]);
    }

    [Fact]
    public void LuaMethodStaticInstanceAndOut()
    {
        // tolua.getmethod resolves a method by type, name and parameter types, and :Call invokes
        // it. A static method takes its arguments as given, and an instance method takes the
        // target object first. For TryParse's Int32& parameter the caller passes a placeholder and
        // gets the parsed value back after the bool. Too few arguments raise an error, so pcall
        // returns false. The hand of three queens and two nines classifies as a full house whose
        // first card name carries no gt_ prefix.
        object[] r = Run(@"
            local classify = tolua.getmethod(typeof('PokerUtil'), 'classifyPokers', typeof('LuaInterface.LuaTable'))
            local info = classify:Call({ '1Q', '2Q', '3Q', '19', '29' })
            classify:Destroy()
            local e = System.ComponentModel.Win32Exception.New(2, 'x')
            local base = tolua.getmethod(typeof('System.ComponentModel.Win32Exception'), 'GetBaseException')
            local parse = tolua.getmethod(typeof('System.Int32'), 'TryParse', typeof('System.String'), typeof('System.Int32&'))
            local ok, n = parse:Call('42', 0)
            return tostring(info.Rtype), #info.Rcardlist, info.Rcardlist[1].Sname, base:Call(e) == e, ok, n, pcall(parse.Call, parse, '1')");
        Assert.Equal(new object[] { "CT_FULLHOUSE", 5L, "1Q", true, true, 42L, false }, r[..7]);
    }

    [Fact]
    public void WrongArgumentsRaiseCatchableErrorsAndStateGoesOn()
    {
        // Each bad call fails inside pcall with a message. No arguments gives a count error, a
        // table where a string belongs gives a type error, and unmatched constructor arguments
        // give the ctor error. The state keeps working afterwards.
        object[] r = Run(@"
            local a, e1 = pcall(SC_API.isFileExist)
            local b, e2 = pcall(SC_API.isFileExist, {})
            local c, e3 = pcall(Configs.New, 1)
            return a or b or c, e1, e2, e3, SC_API.GetConfigs ~= nil, Configs.mainLua");
        Assert.Equal(false, r[0]);
        Assert.Contains("'0' arguments", (string)r[1]);
        Assert.Contains("string expected, got table", (string)r[2]);
        Assert.Equal("invalid arguments to ctor method: Configs.New", r[3]);
        Assert.Equal(Configs.mainLua, r[5]);
        // An uncaught Lua error surfaces in C# as LuaException with the script's message, and the
        // same state still evaluates 1 + 2 afterwards.
        LuaException ex = Assert.Throws<LuaException>(() => Run("error('from script')"));
        Assert.Contains("from script", ex.Message);
        Assert.Equal(new object[] { 3L }, Run("return 1 + 2"));
    }
}
