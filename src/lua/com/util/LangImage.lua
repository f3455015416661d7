-- LangImage: on a language change, LangImage.cs (through SC_LuaBehaviour.CallMethod) hands the image,
-- the bundle's name, the asset key and the native-size flag here. The image gets the bundle's sprite
-- named <assetKey>_<language>, e.g. flag_zh_CN. API.BundleTable is a static field of API, which no
-- wrap registers, so it and the C# members below are reached through tolua.getmethod.
LangImage = {}

local getField = tolua.getmethod(typeof('System.Type'), 'GetField', typeof('System.String'))
local getValue = tolua.getmethod(typeof('System.Reflection.FieldInfo'), 'GetValue', typeof('System.Object'))
local getItem = tolua.getmethod(typeof('System.Collections.Hashtable'), 'get_Item', typeof('System.Object'))
local loadAsset = tolua.getmethod(typeof('UnityEngine.AssetBundle'), 'LoadAsset', typeof('System.String'), typeof('System.Type'))
local setSprite = tolua.getmethod(typeof('UnityEngine.UI.Image'), 'set_sprite', typeof('UnityEngine.Sprite'))
local setNativeSize = tolua.getmethod(typeof('UnityEngine.UI.Image'), 'SetNativeSize')
local bundleField = getField:Call(typeof('API'), 'BundleTable')

function LangImage.LangChange(image, bundleName, assetKey, isSetNativeSize)
    if image == nil or bundleName == nil then
        return
    end
    local bundle = getItem:Call(getValue:Call(bundleField, nil), bundleName)
    if bundle == nil then
        return
    end
    local name = assetKey .. '_' .. I2.Loc.LanguageManager.CurrentLanguage
    local sprite = loadAsset:Call(bundle, name, typeof('UnityEngine.Sprite'))
    if sprite == nil then
        return
    end
    setSprite:Call(image, sprite)
    if isSetNativeSize then
        setNativeSize:Call(image)
    end
end
