/*
 * Holds the fixed catalogue of goods identifiers and hands out random picks or copies of it. The
 * static constructor fills the list once with zero-padded strings from "001" to "107", 107 entries
 * in all. HomeManager draws one per house through RandomSelect. PlayerManager samples from the
 * copy returned by Values to build the player's choices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Exp.Domain
{
    public class Goods
    {
        /// <summary>
        /// Built once in the static constructor and never changed afterwards. Callers only receive
        /// single entries or a copy.
        /// </summary>
        private static readonly IList<string> VALUES;

        /// <summary>
        /// Identifiers are compared by string value across Home, Player and this list, so the
        /// padding must stay consistent. PlayerManager.Next draws up to 8 distinct entries plus the
        /// target's goods, so the catalogue must keep at least 9 entries or that draw runs out.
        /// </summary>
        static Goods()
        {
            var goods = new List<string>();
            goods.Add("001");
            goods.Add("002");
            goods.Add("003");
            goods.Add("004");
            goods.Add("005");
            goods.Add("006");
            goods.Add("007");
            goods.Add("008");
            goods.Add("009");
            goods.Add("010");
            goods.Add("011");
            goods.Add("012");
            goods.Add("013");
            goods.Add("014");
            goods.Add("015");
            goods.Add("016");
            goods.Add("017");
            goods.Add("018");
            goods.Add("019");
            goods.Add("020");
            goods.Add("021");
            goods.Add("022");
            goods.Add("023");
            goods.Add("024");
            goods.Add("025");
            goods.Add("026");
            goods.Add("027");
            goods.Add("028");
            goods.Add("029");
            goods.Add("030");
            goods.Add("031");
            goods.Add("032");
            goods.Add("033");
            goods.Add("034");
            goods.Add("035");
            goods.Add("036");
            goods.Add("037");
            goods.Add("038");
            goods.Add("039");
            goods.Add("040");
            goods.Add("041");
            goods.Add("042");
            goods.Add("043");
            goods.Add("044");
            goods.Add("045");
            goods.Add("046");
            goods.Add("047");
            goods.Add("048");
            goods.Add("049");
            goods.Add("050");
            goods.Add("051");
            goods.Add("052");
            goods.Add("053");
            goods.Add("054");
            goods.Add("055");
            goods.Add("056");
            goods.Add("057");
            goods.Add("058");
            goods.Add("059");
            goods.Add("060");
            goods.Add("061");
            goods.Add("062");
            goods.Add("063");
            goods.Add("064");
            goods.Add("065");
            goods.Add("066");
            goods.Add("067");
            goods.Add("068");
            goods.Add("069");
            goods.Add("070");
            goods.Add("071");
            goods.Add("072");
            goods.Add("073");
            goods.Add("074");
            goods.Add("075");
            goods.Add("076");
            goods.Add("077");
            goods.Add("078");
            goods.Add("079");
            goods.Add("080");
            goods.Add("081");
            goods.Add("082");
            goods.Add("083");
            goods.Add("084");
            goods.Add("085");
            goods.Add("086");
            goods.Add("087");
            goods.Add("088");
            goods.Add("089");
            goods.Add("090");
            goods.Add("091");
            goods.Add("092");
            goods.Add("093");
            goods.Add("094");
            goods.Add("095");
            goods.Add("096");
            goods.Add("097");
            goods.Add("098");
            goods.Add("099");
            goods.Add("100");
            goods.Add("101");
            goods.Add("102");
            goods.Add("103");
            goods.Add("104");
            goods.Add("105");
            goods.Add("106");
            goods.Add("107");
            VALUES = goods;
        }

        /// <summary>
        /// Integer Random.Range excludes the upper bound, so the index runs from 0 to 106 and every
        /// entry is equally likely.
        /// </summary>
        public static string RandomSelect()
        {
            var index = Random.Range(0, VALUES.Count);
            return VALUES[index];
        }

        /// <summary>
        /// Returns a fresh copy, so PlayerManager.Next can remove entries while sampling without
        /// drawing duplicates or touching the shared list.
        /// </summary>
        public static IList<string> Values()
        {
            return new List<string>(VALUES);
        }
    }
}
