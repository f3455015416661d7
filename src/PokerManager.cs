/*
 * Evaluates poker hands of two to seven cards. convertPoker turns two-character codes into
 * Pokercard values. classifyPokers runs finder methods that each return the cards making one hand
 * kind, or an empty list, and keeps the best non-empty result in rank order. Most finders sort the
 * list they receive in place, by value high to low or, in getFlush, by suit, so the caller's list
 * is reordered and each finder sorts again before it scans. Results are new lists holding the same
 * Pokercard objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class PokerManager : MonoBehaviour
{
    /// <summary>
    /// The first character is a digit giving the suit in Type; the second is the rank, with '1'
    /// mapped to 14 so the ace ranks above the king. Example: "3K" gives Type 3, Num 13 and Sname
    /// "gt_3K". An unlisted rank character leaves Num unassigned, a non-digit first character
    /// throws FormatException, and a code shorter than two characters throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static Pokercard convertPoker(string info)
    {
        Pokercard c = new Pokercard();
        c.Sname = "gt_" + info;
        c.Type = int.Parse(info [0].ToString());
        switch (info [1]) {
            case '1':
                c.Num = 14;
                break;
            case '2':
                c.Num = 2;
                break;
            case '3':
                c.Num = 3;
                break;
            case '4':
                c.Num = 4;
                break;
            case '5':
                c.Num = 5;
                break;
            case '6':
                c.Num = 6;
                break;
            case '7':
                c.Num = 7;
                break;
            case '8':
                c.Num = 8;
                break;
            case '9':
                c.Num = 9;
                break;
            case 'T':
                c.Num = 10;
                break;
            case 'J':
                c.Num = 11;
                break;
            case 'Q':
                c.Num = 12;
                break;
            case 'K':
                c.Num = 13;
                break;
            default:
                break;
        }
        return c;
    }

    public static AllPokerInfo classifyPokers(BetterList<Pokercard> pokers)
    {
        AllPokerInfo info = new AllPokerInfo();
        BetterList<Pokercard> highCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> pairCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> twoPairsCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> threeOfKindCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> straightCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> flushCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> fullHouseCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> fourOfKindCardList = new BetterList<Pokercard>();
        BetterList<Pokercard> straightFlushCardList = new BetterList<Pokercard>();

        highCardList.Clear();
        pairCardList.Clear();
        twoPairsCardList.Clear();
        threeOfKindCardList.Clear();
        straightCardList.Clear();
        flushCardList.Clear();
        fullHouseCardList.Clear();
        fourOfKindCardList.Clear();
        straightFlushCardList.Clear();
        // Counts outside two to seven are logged and return the AllPokerInfo as constructed, with
        // Rtype and Rcardlist never assigned here.
        if (pokers.size > 7 || pokers.size < 2) {
            for (int i = 0; i < pokers.size; i++) {
                UnityEngine.Debug.Log(pokers [i].Sname + ",t:" + pokers [i].Type + ",n:" + pokers [i].Num);
            }
            UnityEngine.Debug.Log("Poker is wrong ");
            return info;
        }
        // Smaller hands test only the kinds they can hold: two cards a pair, three cards a set,
        // four cards also two pairs and four of a kind. Straights and flushes need five cards, so
        // only the five-to-seven branch looks for them.
        switch (pokers.size) {
            case 2:
                pairCardList = getOnePair(pokers);
                highCardList = getHighPoker(pokers);
                // With two cards the result is the pair if their values match, otherwise both
                // cards high to low.
                if (pairCardList.size != 0) {
                    info.Rtype = CardType.CT_ONEPAIR;
                    info.Rcardlist = pairCardList;
                } else {
                    
                    info.Rtype = CardType.CT_HIGHCARD;
                    info.Rcardlist = highCardList;
                }
                break;
            case 3:
                threeOfKindCardList = getThreeofKind(pokers);
                pairCardList = getOnePair(pokers);
                highCardList = getHighPoker(pokers);
                if (threeOfKindCardList.size != 0) {
                    info.Rtype = CardType.CT_THREEOFKIND;
                    info.Rcardlist = threeOfKindCardList;
                } else if (pairCardList.size != 0) {
                    info.Rtype = CardType.CT_ONEPAIR;
                    info.Rcardlist = pairCardList;
                } else {
                    info.Rtype = CardType.CT_HIGHCARD;
                    info.Rcardlist = highCardList;
                }
                break;
            case 4:
                fourOfKindCardList = getFourofKind(pokers);
                twoPairsCardList = getTwoPairs(pokers);
                threeOfKindCardList = getThreeofKind(pokers);
                pairCardList = getOnePair(pokers);
                highCardList = getHighPoker(pokers);
                if (fourOfKindCardList.size != 0) {
                    info.Rtype = CardType.CT_FOUROFAKIND;
                    info.Rcardlist = fourOfKindCardList;
                } else if (threeOfKindCardList.size != 0) {
                    info.Rtype = CardType.CT_THREEOFKIND;
                    info.Rcardlist = threeOfKindCardList;
                } else if (twoPairsCardList.size != 0) {
                    info.Rtype = CardType.CT_TWOPAIRS;
                    info.Rcardlist = twoPairsCardList;
                } else if (pairCardList.size != 0) {
                    info.Rtype = CardType.CT_ONEPAIR;
                    info.Rcardlist = pairCardList;
                } else {
                    info.Rtype = CardType.CT_HIGHCARD;
                    info.Rcardlist = highCardList;
                }
                break;
            case 5:
            case 6:
            case 7:
                // Every finder runs before any test. getFlush leaves the list sorted by suit, and
                // getStraight and the finders after it sort it by value again.
                straightFlushCardList = getStraightFlush(pokers);
                fourOfKindCardList = getFourofKind(pokers);
                fullHouseCardList = getFullhouse(pokers);
                flushCardList = getFlush(pokers);
                straightCardList = getStraight(pokers);
                UnityEngine.Debug.Log("Straight.size_________" + straightCardList.size);
                threeOfKindCardList = getThreeofKind(pokers);
                twoPairsCardList = getTwoPairs(pokers);
                pairCardList = getOnePair(pokers);
                highCardList = getHighPoker(pokers);
                if (straightFlushCardList.size != 0) {
                    UnityEngine.Debug.Log("STRAIGHTFLUSH");
                    // Straight lists run high to low, so index 4 is the lowest card. A lowest card
                    // of 10 means 10-J-Q-K-A and a royal flush; the ace-low straight ends in 5 and
                    // stays a straight flush.
                    if (straightFlushCardList [4].Num == 10) {
                        info.Rtype = CardType.CT_ROYALFLUSH;
                    }

                    else {
                        info.Rtype = CardType.CT_STRAIGHTFLUSH;
                    }

                    info.Rcardlist = straightFlushCardList;
                } else if (fourOfKindCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_FOUROFAKIND");
                    info.Rtype = CardType.CT_FOUROFAKIND;
                    info.Rcardlist = fourOfKindCardList;
                } else if (fullHouseCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_FULLHOUSE");
                    info.Rtype = CardType.CT_FULLHOUSE;
                    info.Rcardlist = fullHouseCardList;
                } else if (flushCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_FLUSH");
                    info.Rtype = CardType.CT_FLUSH;
                    info.Rcardlist = flushCardList;
                } else if (straightCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_STRAIGHT");
                    info.Rtype = CardType.CT_STRAIGHT;
                    info.Rcardlist = straightCardList;
                } else if (threeOfKindCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_THREEOFKIND");
                    info.Rtype = CardType.CT_THREEOFKIND;
                    info.Rcardlist = threeOfKindCardList;
                } else if (twoPairsCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_TWOPAIRS");
                    info.Rtype = CardType.CT_TWOPAIRS;
                    info.Rcardlist = twoPairsCardList;
                } else if (pairCardList.size != 0) {
                    UnityEngine.Debug.Log("CT_ONEPAIR");
                    info.Rtype = CardType.CT_ONEPAIR;
                    info.Rcardlist = pairCardList;
                } else {
                    UnityEngine.Debug.Log("CT_HIGHCARD");
                    info.Rtype = CardType.CT_HIGHCARD;
                    info.Rcardlist = highCardList;
                }
                break;
        }
        return info;
    }

    /// <summary>
    /// Orders by value high to low, so sorting with it puts aces first.
    /// </summary>
    public static int CardValueComparer(Pokercard x, Pokercard y)
    {
        if (x.Num > y.Num) {
            return -1;
        } else if (x.Num < y.Num) {
            return 1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Orders by suit number low to high, which groups each suit together.
    /// </summary>
    public static int CardTypeComparer(Pokercard x, Pokercard y)
    {
        if (x.Type > y.Type) {
            return 1;
        } else if (x.Type < y.Type) {
            return -1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Returns every card sorted high to low, not just the top five: seven cards in gives seven
    /// out.
    /// </summary>
    public static BetterList<Pokercard> getHighPoker(BetterList<Pokercard> cards)
    {
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        BetterList<Pokercard> res = new BetterList<Pokercard>();
        for (int i = 0; i < cards.size; i++) {
            res.Add(cards [i]);
        }
        return res;
    }

    /// <summary>
    /// After sorting, equal values sit side by side, so the first adjacent match is the highest
    /// pair: K,K,9,9,4 gives K,K. A set of three also matches and yields two of its cards.
    /// </summary>
    public static BetterList<Pokercard> getOnePair(BetterList<Pokercard> cards)
    {
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        int size = cards.size;
        int i = 0;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();

        for (; i < size - 1; i++) {
            if (cards [i].Num == cards [i + 1].Num) {
                tempCards.Add(cards [i]);
                tempCards.Add(cards [i + 1]);
                break;
            }
        }
        return tempCards;
    }

    public static BetterList<Pokercard> getThreeofKind(BetterList<Pokercard> cards)
    {
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        int size = cards.size;
        int i = 0;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();

        for (; i < size - 2; i++) {
            // In a list sorted by value, equal cards at i and i+2 mean the card at i+1 is equal
            // too, so one comparison finds three of a kind. Four of a kind also matches and
            // returns three of its cards.
            if (cards [i].Num == cards [i + 2].Num) {
                tempCards.Add(cards [i]);
                tempCards.Add(cards [i + 1]);
                tempCards.Add(cards [i + 2]);
                break;
            }
        }
        return tempCards;
    }

    public static BetterList<Pokercard> getTwoPairs(BetterList<Pokercard> cards)
    {
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        int size = cards.size;
        int i = 0;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();
        tempCards.Clear();
        // Takes the first two pairs found, which are the two highest. After a pair, i jumps by two
        // so its cards are not reused: 8,8,8,5,5 gives 8,8, skips the third 8 and finds 5,5. Four
        // equal cards count as two pairs of one value.
        while (i < size - 1) {
            if (cards [i].Num == cards [i + 1].Num) {
                tempCards.Add(cards [i]);
                tempCards.Add(cards [i + 1]);
                i += 2;
                if (tempCards.size == 4) {
                    break;
                }
            } else {
                i++;
            }
        }
        // Fewer than four cards means at most one pair was found, and it is discarded so the
        // caller sees an empty list.
        if (tempCards.size < 4) {
            tempCards.Clear();
        }
        return tempCards;
    }

    public static BetterList<Pokercard> getFourofKind(BetterList<Pokercard> cards)
    {
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        int size = cards.size;
        int i = 0;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();

        for (; i < size - 3; i++) {
            // As with three of a kind, equal cards three apart in sorted order mean the two cards
            // between them match as well.
            if (cards [i].Num == cards [i + 3].Num) {
                tempCards.Add(cards [i]);
                tempCards.Add(cards [i + 1]);
                tempCards.Add(cards [i + 2]);
                tempCards.Add(cards [i + 3]);
                break;
            }
        }
        return tempCards;
    }

    public static BetterList<Pokercard> getStraight(BetterList<Pokercard> allCards)
    {
        BetterList<Pokercard> cards = new BetterList<Pokercard>();
        allCards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        int size = allCards.size;
        int i = 0;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();
        int lastValue = -1;
        // Keeps the first card of each value so duplicates cannot break a run. size drops once per
        // skipped card, so it ends equal to cards.size. Example: K,Q,Q,J,T,9 becomes K,Q,J,T,9
        // with size 5.
        for (int j = 0; j < allCards.size; j++) {
            if (lastValue != -1) {
                if (lastValue == allCards [j].Num) {
                    size--;
                    continue;
                }
            }
            cards.Add(allCards [j]);
            lastValue = allCards [j].Num;
        }
        // Fewer than five distinct values cannot form a straight. Returning here also keeps the
        // index reads below within the list.
        if (size < 5) {
            return tempCards;
        }
        // Windows of five are tested from the top, so the first match is the highest straight:
        // 9,8,7,6,5,4 gives 9 down to 5.
        for (; i < size - 4; i++) {
            if (cards [i].Num - 1 == cards [i + 1].Num) {
                if (cards [i + 1].Num - 1 == cards [i + 2].Num) {
                    if (cards [i + 2].Num - 1 == cards [i + 3].Num) {
                        if (cards [i + 3].Num - 1 == cards [i + 4].Num) {
                            tempCards.Add(cards [i]);
                            tempCards.Add(cards [i + 1]);
                            tempCards.Add(cards [i + 2]);
                            tempCards.Add(cards [i + 3]);
                            tempCards.Add(cards [i + 4]);
                            break;
                        }
                    }
                }
            }
        }
        // Ace-to-five check: the ace comes first, and firstIndex maps each value to its first
        // index. The list comes out as A,2,3,4,5.
        if (tempCards.size == 0) {
            Dictionary<int, int> nums = new Dictionary<int, int>();
            for (int j = 0; j < size; j++) {
                nums.Add(j, cards [j].Num);
            }
            if (cards [0].Num == 14 && nums.ContainsValue(5) && nums.ContainsValue(4) && nums.ContainsValue(3) && nums.ContainsValue(2)) {
                tempCards.Add(cards [0]);
                Dictionary<int, int> firstIndex = new Dictionary<int, int>();
                // Values in cards are already distinct, so firstIndex is simply nums turned
                // around.
                foreach (int j in nums.Keys) {
                    if (!firstIndex.ContainsKey(nums [j])) {
                        firstIndex.Add(nums [j], j);
                    }
                }
                tempCards.Add(cards [firstIndex [2]]);
                tempCards.Add(cards [firstIndex [3]]);
                tempCards.Add(cards [firstIndex [4]]);
                tempCards.Add(cards [firstIndex [5]]);
            }
        }
        return tempCards;
    }

    public static BetterList<Pokercard> getFlush(BetterList<Pokercard> cards)
    {
        // Sorting by suit makes each suit contiguous, so equal suits four places apart mean five
        // cards of one suit. The five returned are the first five of that suit in the sorted list;
        // with six or seven of a suit, the rest are left out.
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardTypeComparer));
        int size = cards.size;
        int i = 0;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();

        for (; i < size - 4; i++) {
            if (cards [i].Type == cards [i + 4].Type) {
                tempCards.Add(cards [i]);
                tempCards.Add(cards [i + 1]);
                tempCards.Add(cards [i + 2]);
                tempCards.Add(cards [i + 3]);
                tempCards.Add(cards [i + 4]);
                break;
            }
        }
        return tempCards;
    }

    /// <summary>
    /// Splits the cards by suit numbers 0 to 4 and runs getStraight on each suit holding at least
    /// five cards. If more than one suit yields a straight, the last one tested is returned; an
    /// empty list means none did.
    /// </summary>
    public static BetterList<Pokercard> getStraightFlush(BetterList<Pokercard> cards)
    {
        int i = 0;
        BetterList<Pokercard> suited = new BetterList<Pokercard>();
        BetterList<Pokercard> straight = new BetterList<Pokercard>();
        BetterList<Pokercard> result = new BetterList<Pokercard>();
        for (; i <= 4; i++) {
            suited = getPokersByType(cards, i);
            if (suited.size > 4) {
                suited.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
                straight = getStraight(suited);
                if (straight.size != 0) {
                    result = straight;
                }
            }
        }
        return result;
    }

    public static BetterList<Pokercard> getFullhouse(BetterList<Pokercard> cards)
    {
        int i = 0;
        cards.Sort(new BetterList<Pokercard>.CompareFunc(CardValueComparer));
        int size = cards.size;
        BetterList<Pokercard> tempCards = new BetterList<Pokercard>();
        // The highest set of three comes first. It is joined with the highest pair of another
        // value, which may be two cards of a second set of three. The scan stops at the first
        // full house; a set of three with no pair moves i past it.
        for (; i < size - 2 && tempCards.size == 0; i++) {
            // Example: sorted K,K,7,7,7,2 has no three at i=0 or i=1; at i=2 the 7s match and j=0
            // finds the K pair, giving 7,7,7,K,K. With Q,Q,Q,9,9,9 the j scan skips the Q pairs
            // and returns Q,Q,Q,9,9.
            if (cards [i].Num == cards [i + 2].Num) {
                for (int j = 0; j < size - 1; j++) {
                    if (cards [j].Num == cards [j + 1].Num) {
                        if (cards [i].Num != cards [j].Num) {
                            tempCards.Add(cards [i]);
                            tempCards.Add(cards [i + 1]);
                            tempCards.Add(cards [i + 2]);
                            tempCards.Add(cards [j]);
                            tempCards.Add(cards [j + 1]);
                            break;
                        }
                    }
                }
                // Together with the loop's own increment this moves i four places on. The loop
                // condition ends the scan once tempCards holds a hand.
                i += 3;
            }
        }
        return tempCards;
    }

    /// <summary>
    /// Filters by suit in the given order without sorting, so the list passed in keeps its order.
    /// </summary>
    private static BetterList<Pokercard> getPokersByType(BetterList<Pokercard> cards, int type)
    {
        BetterList<Pokercard> temp = new BetterList<Pokercard>();
        foreach (Pokercard card in cards) {
            if (card.Type == type) {
                temp.Add(card);
            }
        }
        return temp;
    }
}
