/*
 * Keeps a UI Image localized. Start finds the Image if none is assigned and runs the Lua script at
 * lua, and each language change passes the image, bundleName, assetKey and isSetNativeSize to that
 * script's LangChange.
 */
using UnityEngine;
using UnityEngine.UI;
using SLua;

[CustomLuaClass]
public class LangImage : SC_LuaBehaviour
{
    public Image image;
    public string bundleName;
    public string assetKey;
    public string lua = "com/util/LangImage.lua";
    public bool isSetNativeSize = true;

    // Use this for initialization
    void Start()
    {
        if (image == null)
        {
            image = this.gameObject.GetComponent<Image>();
        }
        DoFile(lua);
    }

    protected override void LangChange()
    {
        CallMethod("LangChange", new object[] { image, bundleName, assetKey, isSetNativeSize });
    }
}
