/*
 * Supplies the fixed pixel geometry and the JAN encoding tables that CreateJANBarcode draws from.
 * The constructor sets the dimensions once: modules are 33 px wide, and images are 3729 px wide
 * for 13 digits or 2673 px for 8. The lookup methods index arrays directly, so an argument outside
 * their range throws IndexOutOfRangeException. GetCheckDigit validates the text and computes the
 * modulo-10 check digit that both layouts append.
 */
using System.Text.RegularExpressions;

namespace GenerateBarcodes
{
    public class JanParam
    {
        #region const パ ラ メ ー タ

        /// <summary>
        /// JANバーコードの幅
        /// </summary>
        public int D_JANWIDTH { get; }

        /// <summary>
        /// モジュールの幅
        /// </summary>
        public int D_MODULEWIDTH { get; }

        /// <summary>
        /// JANバーコードの短いバーの高さ
        /// </summary>
        public int D_BARHEIGHT { get; }

        /// <summary>
        /// JANバーコードの高さ
        /// </summary>
        public int D_JANHEIGHT { get; }

        /// <summary>
        /// 長さの差分
        /// </summary>
        public int D_DIFFHEIGHT { get; }

        /// <summary>
        /// JANバーコードの桁数
        /// </summary>
        public int D_JANLENGTH { get; }

        /// <summary>
        /// JANバーコードの桁数（ショート）
        /// </summary>
        public int D_JANLENGTH_SHORT { get; }

        /// <summary>
        /// JANバーコードの幅（ショート）
        /// </summary>
        public int D_JANWIDTH_SHORT { get; }

        /// <summary>
        /// ガードバーのパターン
        /// </summary>
        public string D_GUARDBAR = "101";

        /// <summary>
        /// センターのバーのパターン
        /// </summary>
        public string D_CENTERBAR = "01010";

        /// <summary>
        /// パリティの組み合わせ(前半6桁の並びによるパリティ配置パターン)
        /// </summary>
        private string[] _ParityCombination = new string[10]{ 
															   "000000",
															   "00E0EE",
															   "00EE0E",
															   "00EEE0",
															   "0E00EE",
															   "0EE00E",
															   "0EEE00",
															   "0E0E0E",
															   "0E0EE0",
															   "0EE0E0"
															 };

        /// <summary>
        /// 左単位のキャラクタ表現(奇数パターン,0)
        /// </summary>
        private string[] _LeftOddPattern = new string[10]{ 
															 "0001101",
															 "0011001",
															 "0010011",
															 "0111101",
															 "0100011",
															 "0110001",
															 "0101111",
															 "0111011",
															 "0110111",
															 "0001011"
														   };

        /// <summary>
        /// 左単位のキャラクタ表現(偶数パターン,E)
        /// </summary>
        private string[] _LeftEvenPattern = new string[10]{ 
															 "0100111",
															 "0110011",
															 "0011011",
															 "0100001",
															 "0011101",
															 "0111001",
															 "0000101",
															 "0010001",
															 "0001001",
															 "0010111"
														   };

        /// <summary>
        /// 右単位のキャラクタ表現(R)
        /// </summary>
        private string[] _RightPattern = new string[10]{ 
															"1110010",
															"1100110",
															"1101100",
															"1000010",
															"1011100",
															"1001110",
															"1010000",
															"1000100",
															"1001000",
															"1110100"
														  };

        /// <summary>
        /// モジュールの開始位置(ショート)
        /// </summary>
        private int[] _POS_SHORT = new int[8]{ 
												12, 19, 26, 33, 45, 52, 59, 66
											 };

        /// <summary>
        /// モジュールの開始位置(13)
        /// </summary>
        private int[] _POS = new int[13]{ 
												0, 14, 21, 28, 35, 42, 49, 61, 68, 75, 82, 89, 96
											 };

        #endregion

        #region JanParam コ ン ス ト ラ ク タ

        /// <summary>
        /// Jan設定定義を行うための固定値を記載する
        /// </summary>
        public JanParam()
        {
            //// JANバーコードの幅
            D_JANWIDTH = 3729;

            //// モジュールの幅
            D_MODULEWIDTH = 33;

            //// JANバーコードの短いバーの高さ
            D_BARHEIGHT = 2285;

            //// JANバーコードの高さ
            D_JANHEIGHT = 2593;

            //// 長さの差分
            D_DIFFHEIGHT = 154;

            //// JANバーコードの桁数(1＋6＋1＋5＋1)
            D_JANLENGTH = 13;

            //// JANバーコードの幅（ショート）
            D_JANWIDTH_SHORT = 2673;

            //// JANバーコードの桁数（ショート）
            D_JANLENGTH_SHORT = 8;

            //// ガードバーのパターン
            D_GUARDBAR = "101";

            //// センターのバーのパターン
            D_CENTERBAR = "01010";
        }

        #endregion

        #region メ ソ ッ ド

        /// <summary>
        /// パリティの組み合わせ(0-E)を文字列で取得する
        /// </summary>
        public string GetParityCombination(int val)
        {
            // Indexed by the leading digit of a 13-digit code; each of the six characters picks
            // the table for digits 2 to 7, '0' for odd and 'E' for even.
            return _ParityCombination[val];
        }

        /// <summary>
        /// 左単位のキャラクタ表現を文字列で取得する
        /// </summary>
        public string GetLeftOddPattern(int val)
        {
            // Seven modules per digit, where 1 is black; each odd pattern starts with 0 and ends
            // with 1.
            return _LeftOddPattern[val];
        }

        /// <summary>
        /// 左単位のキャラクタ表現を文字列で取得する
        /// </summary>
        public string GetLeftEvenPattern(int val)
        {
            // The even pattern for a digit is its right pattern read backwards: 1110010 reversed
            // is 0100111 for digit 0.
            return _LeftEvenPattern[val];
        }

        /// <summary>
        /// 右単位のキャラクタ表現を文字列で取得する
        /// </summary>
        public string GetRightPattern(int val)
        {
            // Right patterns start with 1 and end with 0.
            return _RightPattern[val];
        }

        /// <summary>
        /// モジュールの開始位置を取得する
        /// </summary>
        public int GetModulePosition_Short(int val)
        {
            // Takes a digit index from 0 to 7 and returns the module column where that digit is
            // printed: 12 to 33 for the left four, 45 to 66 for the right four.
            return _POS_SHORT[val];
        }

        /// <summary>
        /// モジュールの開始位置を取得する
        /// </summary>
        public int GetModulePosition(int val)
        {
            // Index 0 returns module 0 for the leading digit; indexes 1 to 6 start at module 14
            // and indexes 7 to 12 at module 61.
            return _POS[val];
        }

        /// <summary>
        /// チェックデジットを取得する
        /// </summary>
        public bool GetCheckDigit(string code, out int chkdigit)
        {
            int even = 0;
            int odd = 0;
            chkdigit = 0;

            // Empty text fails the pattern and returns false; null makes Regex.IsMatch throw.
            if (IsNumeric(code) == false)
            {
                return false;
            }

            // Only 12 or 7 digits are accepted, one fewer than the 13 or 8 printed.
            if (code.Length != D_JANLENGTH - 1 && code.Length != D_JANLENGTH_SHORT - 1)
            {
                return false;
            }

            // i counts positions from the right, starting at 1.
            for (int i = 1; i <= code.Length; i++)
            {
                //// 右から桁数取出し
                string digitText = code.Substring(code.Length - i, 1);

                //// 左から奇数番目と偶数番目を足して合計する
                if ((code.Length + 1 - (code.Length - i)) % 2 == 0)
                {
                    // The test reduces to (i + 1) % 2 == 0, so the 1st, 3rd and 5th digits from
                    // the right, and so on, collect in odd and get weight 3.
                    odd = odd + int.Parse(digitText);
                }
                else
                {
                    // Digits at even positions from the right get weight 1.
                    even = even + int.Parse(digitText);
                }
            }

            //// 奇数番目は３倍にして足し、偶数型番目は足し合わせる。
            //// === 10 - ((odd * 3 + even) % 10) で求められる。10進でMODを取る。
            chkdigit = 10 - ((odd * 3 + even) % 10);

            //// チェックデジットの計算結果が10になる場合は、0にする。このタイミングで除数10でいい
            if (chkdigit == 10)
            {
                // A weighted sum ending in 0 gives 10 − 0 = 10, which becomes 0. For 490123456789:
                // odd = 34, even = 24, 34 × 3 + 24 = 126, and 10 − 6 = 4.
                chkdigit = 0;
            }

            // chkdigit stays 0 on every false return.
            return true;
        }

        /// <summary>
        /// 引数を数値チェックする
        /// </summary>
        private bool IsNumeric(string moji)
        {
            // Matches one or more ASCII digits 0 to 9 only.
            return System.Text.RegularExpressions.Regex.IsMatch(moji, @"^[0-9]+$");
        }

        #endregion


    }
}
