/*
 * Tests hand classification. A code is a suit digit followed by a rank character, convertPoker
 * turns it into a Pokercard, and classifyPokers returns the best hand type with its cards.
 * Classify builds a BetterList from space-separated codes, and Codes joins the chosen cards' names
 * up to cards.size. The Lua-facing PokerUtil version runs last, on a private state set as API.env.
 */
using System.Collections.Generic;
using LuaInterface;
using Xunit;

public class PokerTests
{
    static AllPokerInfo Classify(string codes)
    {
        BetterList<Pokercard> cards = new BetterList<Pokercard>();
        foreach (string code in codes.Split(' '))
        {
            cards.Add(PokerManager.convertPoker(code));
        }
        return PokerManager.classifyPokers(cards);
    }

    static string Codes(BetterList<Pokercard> cards)
    {
        List<string> codes = new List<string>();
        for (int i = 0; i < cards.size; i++)
        {
            codes.Add(cards[i].Sname);
        }
        return string.Join(" ", codes);
    }

    [Fact]
    public void ConvertPokerReadsSuitAndRank()
    {
        // '3K' gives suit 3, rank 13 and a name with a gt_ prefix. Rank '1' is the ace at 14, and
        // 'T' is 10.
        Pokercard king = PokerManager.convertPoker("3K");
        Assert.Equal(("gt_3K", 3, 13), (king.Sname, king.Type, king.Num));
        Assert.Equal(14, PokerManager.convertPoker("21").Num);
        Assert.Equal(10, PokerManager.convertPoker("4T").Num);
    }

    // Expected cards are the best hand by the rules, highest first; ties keep their earlier order.
    [Theory]
    [InlineData("3K 29", CardType.CT_HIGHCARD, "3K 29")]
    [InlineData("15 37 25", CardType.CT_ONEPAIR, "15 25")]
    [InlineData("19 29 39 49", CardType.CT_FOUROFAKIND, "19 29 39 49")]
    [InlineData("2T 2J 2Q 2K 21 35 49", CardType.CT_ROYALFLUSH, "21 2K 2Q 2J 2T")]
    [InlineData("31 32 33 34 35", CardType.CT_STRAIGHTFLUSH, "31 32 33 34 35")]
    [InlineData("11 22 33 44 35 2K 39", CardType.CT_STRAIGHT, "11 22 33 44 35")]
    [InlineData("22 25 27 29 2J 2K 31", CardType.CT_FLUSH, "2K 2J 29 27 25")]
    [InlineData("1K 2K 35 45 19 29 33", CardType.CT_TWOPAIRS, "1K 2K 19 29")]
    [InlineData("16 26 3Q 46 4Q 12", CardType.CT_FULLHOUSE, "16 26 46 3Q 4Q")]
    public void ClassifyPokersFindsTheBestHand(string codes, CardType type, string best)
    {
        AllPokerInfo info = Classify(codes);
        Assert.Equal(type, info.Rtype);
        // The expected codes get the gt_ prefix added to each before comparing. In the straight
        // case the ace in 11 counts low to make 1 to 5. In the flush case the five highest of six
        // suit-2 cards are kept.
        Assert.Equal("gt_" + best.Replace(" ", " gt_"), Codes(info.Rcardlist));
    }

    // Two sets of three gave both full houses (ten cards).
    [Fact]
    public void FullHouseStopsAtTheFirstOne()
    {
        // Three queens come first; the pair comes from the three fives, and the first two, 15 and
        // 25, complete the hand while 35 and 19 are left out.
        AllPokerInfo info = Classify("1Q 2Q 3Q 19 15 25 35");
        Assert.Equal(CardType.CT_FULLHOUSE, info.Rtype);
        Assert.Equal("gt_1Q gt_2Q gt_3Q gt_15 gt_25", Codes(info.Rcardlist));
    }

    [Theory]
    [InlineData("3K")]
    [InlineData("11 12 13 14 15 16 17 18")]
    public void SizesOutsideTwoToSevenGiveNoHand(string codes)
    {
        // One card and eight cards both give the default CardType and a null card list.
        AllPokerInfo info = Classify(codes);
        Assert.Equal(default(CardType), info.Rtype);
        Assert.Null(info.Rcardlist);
    }

    [Fact]
    public void PokerUtilGivesAOneBasedLuaListWithoutPrefix()
    {
        // PokerUtil takes a LuaTable and returns its list through the state on API.env, so a
        // private state replaces it and the old one is restored in finally.
        LuaState old = API.env;
        LuaState lua = new LuaState();
        lua.Start();
        API.env = lua;
        try
        {
            LuaTable codes = new LuaTable(lua);
            string[] hand = { "3K", "21", "31", "2K", "45" };
            for (int i = 0; i < hand.Length; i++)
            {
                // Lua tables are one-based, so the hand goes in at keys 1 to 5.
                codes[i + 1] = hand[i];
            }
            PokersInfo info = PokerUtil.classifyPokers(codes);
            Assert.Equal(CardType.CT_TWOPAIRS, info.Rtype);
            Assert.Equal(4, info.Rcardlist.Length);
            List<string> cards = new List<string>();
            for (int i = 1; i <= 4; i++)
            {
                PokerInfo card = (PokerInfo)info.Rcardlist[i];
                cards.Add(card.Sname + ":" + card.Type + ":" + card.Num);
            }
            // Aces come before kings, 45 is dropped, and names carry no gt_ prefix. Type is the
            // suit and Num the rank, with the ace at 14.
            Assert.Equal("21:2:14 31:3:14 2K:2:13 3K:3:13", string.Join(" ", cards));
        }
        finally
        {
            API.env = old;
            lua.Dispose();
        }
    }
}
