/*
 * Holds the Code 39 settings and tables that the Code 39 drawer reads: a bar pattern per
 * character, module and quiet-zone sizes in pixels, the gap between characters, and the modulo-43
 * check character. The gap is given in millimetres through gapMili, which converts it to gapPixel
 * using the pixels-per-millimetre ratio of one module. GetPattern and GetCheckDigit are lookups
 * that change no state, so one instance can serve repeated calls.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GenerateBarcodes
{
    public class Code39Param
    {

        /// <summary>
        /// Each pattern has nine elements that alternate bar and space, starting with a bar; '1'
        /// marks a wide element and '0' a narrow one. Every entry has exactly three wide elements,
        /// so each character is 6 narrow plus 3 wide = 15 module widths, which the drawer relies on
        /// when sizing the image.
        /// </summary>
        Dictionary<string, string> codePattern = new Dictionary<string, string>() {
        {"0","000110100" },//0-9
        {"1","100100001" },
        {"2","001100001" },
        {"3","101100000" },
        {"4","000110001" },
        {"5","100110000" },
        {"6","001110000" },
        {"7","000100101" },
        {"8","100100100" },
        {"9","001100100" },
        {"A","100001001" }, //A-Z
        {"B","001001001" },
        {"C","101001000" },
        {"D","000011001" },
        {"E","100011000" },
        {"F","001011000" },
        {"G","000001101" },
        {"H","100001100" },
        {"I","001001100" },
        {"J","000011100" },
        {"K","100000011" },
        {"L","001000011" },
        {"M","101000010" },
        {"N","000010011" },
        {"O","100010010" },
        {"P","001010010" },
        {"Q","000000111" },
        {"R","100000110" },
        {"S","001000110" },
        {"T","000010110" },
        {"U","110000001" },
        {"V","011000001" },
        {"W","111000000" },
        {"X","010010001" },
        {"Y","110010000" },
        {"Z","011010000" },
        {"-","010000101" },//-
        {".","110000100" },//.
        {" ","011000100" },// space
        {"$","010101000" },//$
        {"/","010100010" },// /
        {"+","010001010" },// +
        {"%","000101010" },// %
        {"*","010010100" }//*
        };


        /// <summary>
        /// A character's index here is its check value: '0'-'9' are 0-9, 'A'-'Z' are 10-35, and '-'
        /// through '%' are 36-42, giving 43 characters; '*' is absent.
        /// </summary>
        string checkCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
        public int D_ELEMENTPIX { get; }
        public double D_ELEMENTMILI { get; }
        public int D_QUIETZONEPIX { get; }
        /// <summary>
        /// Derived from gapMili, so set it through gapMili to keep the two in step.
        /// </summary>
        public int gapPixel = 0;
        private double _gapMili = 0.25;

        public double gapMili
        {
            get
            {
                return _gapMili;
            }
            set
            {
                _gapMili = value;
                // Converts millimetres to pixels and rounds up, e.g. 0.5 mm gives ceil(0.5 * 10 /
                // 0.25) = 20 px.
                gapPixel = (int)Math.Ceiling(value * D_ELEMENTPIX / D_ELEMENTMILI);
            }
        }

        /// <summary>
        /// Code39のパターン取得クラスのコンストラクタ
        /// </summary>
        public Code39Param()
        {
            //1要素あたりの太さ
            D_ELEMENTPIX = 10;                      //0.25mm/要素あたり10ピクセル=１０ドット指定。※印刷のカスレとＯＣＲ読み取り精度の低下を防ぐため、ベストで選んでます
            D_ELEMENTMILI = 0.25;                   //要素は0.25mm

            //クワイエットゾーンサイズ
            D_QUIETZONEPIX = 100;                   //印刷のカスレとＯＣＲ読み取り精度の低下を防ぐため

            //文字間のスペースそのものの大きさ
            gapPixel = (int)Math.Ceiling(_gapMili * D_ELEMENTPIX / D_ELEMENTMILI);

        }

        /// <summary>
        /// Code39の文字ごとのパターンを取得
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetPattern(string key)
        {
            string ref_Str = string.Empty;

            // Lookup is by exact string, so a lower-case letter misses and the result is the empty
            // string, which the drawer treats as failure.
            if (codePattern.ContainsKey(key) == true)
            {
                ref_Str = codePattern[key];
            }

            return ref_Str;
        }

        /// <summary>
        /// チェックディジット作成
        /// </summary>
        /// <param name="code"></param>
        /// <param name="chkdigit"></param>
        /// <returns></returns>
        public bool GetCheckDigit(string code, out string chkdigit)
        {
            chkdigit = string.Empty;
            // The regex's + rejects an empty code, so a true result always has at least one
            // character.
            if (IsMatchText(code) == false)
            {
                return false;
            }

            int cnt = 0;

            //文字の算出
            for (int i = 0; i < code.Length; i++)
            {
                string s = code.Substring(i, 1);

                bool isFound = false;
                for (int j = 0; j < checkCharacters.Length; j++)
                {
                    if (s == checkCharacters.Substring(j, 1))
                    {
                        isFound = true;
                        // Adds the character's position in checkCharacters, e.g. "AB" gives 10 +
                        // 11 = 21.
                        cnt = cnt + j;      //0から数え上げていったもの
                        break;
                    }
                }

                // A character not in checkCharacters ends the call with false and chkdigit left
                // empty.
                if (isFound == false)
                {
                    return false;
                }
            }
            // The sum modulo 43 picks the check character: 21 gives "L", and "Z9" gives 35 + 9 =
            // 44, 44 % 43 = 1, so "1".
            chkdigit = checkCharacters.Substring(cnt % 43, 1);

            return true;

        }
        private bool IsMatchText(string moji)
        {
            if (!Regex.IsMatch(moji, @"^[0-9A-Z-. $/+%]+$"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Code39バー高さ
        /// </summary>
        /// <param name="moji"></param>
        /// <returns></returns>
        public int CalcBarcodeHeight(string moji)
        {
            //縦幅は固定
            return 254;
        }

    }
}
