using LuaInterface;

/// <summary>
/// A card as PokerUtil hands it to Lua: Sname is the code without "gt_".
/// </summary>
public class PokerInfo : Pokercard
{
}

/// <summary>
/// The hand PokerUtil.classifyPokers found; Rcardlist is a 1-based Lua list of PokerInfo.
/// </summary>
public class PokersInfo
{
    public CardType Rtype;
    public LuaTable Rcardlist;
}
