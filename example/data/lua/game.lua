-- The main script (Configs.mainLua): calls the C# API bound by LuaBinder and prints what came back.

print("Configs.AppName: " .. Configs.AppName)
Configs.UserId = "10086"
print("Configs.UserId set to: " .. Configs.UserId)

local tick = SC_API.getTimeTick()
print("SC_API.getTimeTick(): " .. tick .. " (" .. math.type(tick) .. ")")
print("SC_API.isFileExist('lua/game'): " .. tostring(SC_API.isFileExist("lua/game")))
SC_API.testMultiDelegate("hi", function(a, b, c)
    print("SC_API.testMultiDelegate called back with: " .. a .. ", " .. b .. ", " .. c)
end)

local Ease = GardeVio.EaseType
print("GardeVio.EaseType.Linear: " .. tostring(Ease.Linear))
print("GardeVio.EaseType.IntToEnum(4): " .. tostring(Ease.IntToEnum(4)) .. " (== InOutSine: " .. tostring(Ease.IntToEnum(4) == Ease.InOutSine) .. ")")

local colors = UnityEngine.UI.ColorBlock.defaultColorBlock
colors.pressedColor = { r = 1, g = 0.5, b = 0, a = 1 }
local c = colors.pressedColor
print(string.format("ColorBlock.pressedColor changed to: (%.1f, %.1f, %.1f, %.1f)", c.r, c.g, c.b, c.a))

local LM = I2.Loc.LanguageManager
print("LanguageManager.GetLang('welcome') in " .. LM.CurrentLanguageName .. ": " .. LM.GetLang("welcome", Configs.UserId))
LM.SetLanguage("zh_CN")
print("LanguageManager.GetLang('welcome') in " .. LM.CurrentLanguageName .. ": " .. LM.GetLang("welcome", Configs.UserId))

local classify = tolua.getmethod(typeof("PokerUtil"), "classifyPokers", typeof("LuaInterface.LuaTable"))
local hand = classify:Call({ "1Q", "2Q", "19", "3Q", "35", "29", "4K" })
classify:Destroy()
local cards = {}
for i, card in ipairs(hand.Rcardlist) do cards[i] = card.Sname end
print("PokerUtil.classifyPokers: " .. tostring(hand.Rtype) .. " " .. table.concat(cards, " "))

-- A callback from work off the main thread comes in a later frame; the host runs frames until it has.
SC_API.CheckFileMD5(debug.getinfo(1, "S").source:sub(2), "0", function(same)
    print("SC_API.CheckFileMD5(game.lua, '0') called back with: " .. tostring(same))
end)
