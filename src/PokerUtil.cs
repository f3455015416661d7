/*
 * Lets Lua classify a hand. Card codes from a Lua table go through PokerManager.convertPoker and
 * PokerManager.classifyPokers, and come back as a PokersInfo holding the hand kind and a Lua table
 * of the chosen cards. A null table returns a PokersInfo with nothing set.
 */
using UnityEngine;
using LuaInterface;
using SLua;
[CustomLuaClass]
public class PokerUtil : MonoBehaviour {

	public PokerUtil () {}

	public static PokersInfo classifyPokers(LuaTable pokers)
	{
		PokersInfo pInfo = new PokersInfo();
		if (pokers!=null) 
    	{
			BetterList<Pokercard> pcs = new BetterList<Pokercard>();
			foreach (LuaTable.TablePair pok in pokers) 
        	{
	            string pkInfo = pok.value.ToString();
	            Pokercard pc = PokerManager.convertPoker(pkInfo);
	            pcs.Add(pc);
        	}

	        AllPokerInfo pkRes = PokerManager.classifyPokers(pcs);

			pInfo.Rtype = pkRes.Rtype;

			pcs = pkRes.Rcardlist;
			LuaTable rclist = new LuaTable(Lua.main);
			if (pcs!=null) 
	        {
	            for (int i = 0; i < pcs.size; i++)
	            {
	                Pokercard pc = pcs[i];
	                PokerInfo pi = new PokerInfo();
	                pi.Type = pc.Type;
	                pi.Num = pc.Num;
	                // Strips the "gt_" prefix that convertPoker adds, so "gt_3K" goes back to
	                // "3K".
	                pi.Sname = pc.Sname.Substring(3);
	                // Lua arrays start at 1, hence i + 1.
	                rclist[i + 1] = pi;
	            }
        	}
        	pInfo.Rcardlist = rclist;
		}
        return pInfo;
	}
}
