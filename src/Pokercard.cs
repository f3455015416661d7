/// <summary>
/// Hand ranks from weakest to strongest. 0 is left for "no hand" (an AllPokerInfo or PokersInfo
/// that was never classified).
/// </summary>
public enum CardType
{
    CT_HIGHCARD = 1,
    CT_ONEPAIR,
    CT_TWOPAIRS,
    CT_THREEOFKIND,
    CT_STRAIGHT,
    CT_FLUSH,
    CT_FULLHOUSE,
    CT_FOUROFAKIND,
    CT_STRAIGHTFLUSH,
    CT_ROYALFLUSH
}

/// <summary>
/// One card: Type is the suit digit, Num the rank (2..14, ace 14), Sname "gt_" plus the code.
/// </summary>
public class Pokercard
{
    public string Sname;
    public int Type;
    public int Num;
}

/// <summary>
/// The hand PokerManager.classifyPokers found and the cards that make it.
/// </summary>
public class AllPokerInfo
{
    public CardType Rtype;
    public BetterList<Pokercard> Rcardlist;
}
