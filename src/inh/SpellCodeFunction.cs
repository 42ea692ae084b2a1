/*
 * Holds static tables of Thai character groups for this partial class, along with MakeSpellCode,
 * which returns its input text as it is.
 */
namespace ControlLib.inh
{
    public abstract partial class SpellCodeFunction
    {

        /// <summary>
        /// Each row pairs a key string with a set of characters. The key column lists the same
        /// strings, in the same order, as CharIndex2.
        /// </summary>
        static string[,] ArrSpell = {
            {"สนนาม","กขฅซต"},
            {"เลน","ลฬ"},
            {"หนัง","นณฎดทธความัง"},
            {"ใหวใบใบไม","ฉชฌญรจ"},
            {"โปสเตอ","ปพภผฝ"},
            {"สตาร","ฟ"},
            {"สแหลวๆ","หฮ"},
            {"เอกซเรย","ศษส"},
        };

        static string[] CharIndex =
        {
        "กขฃคฅฆ",		// 0
        "งจฉชซญ",		// 1
        "ฎฏฐฑฒณ",		// 2
        "ดตถทธน" ,	// 3
        "ีึืุมบ",		// 4
        "ปผฝพฟภ",	// 5
        "่้๊๋ฬฤ",	// 6
        "รลวศษส",	// 7
        "ฮ๑๒๓๔๕๖-.๗",		// 8
        ".",		// 9
        };

        static string[] CharIndex2 = 
		{
			"สนนาม",
			"เลน",
			"หนัง",
			"ใหวใบใบไม",
			"โปสเตอ",
			"สตาร",
			"สแหลวๆ",
			"เอกซเรย",
		};

        
        
        public static string MakeSpellCode(string stText, int max)
        {
            // The text is returned unchanged whatever max holds, so a null input gives a null
            // result.
            return stText;
        }
    }
}
