/*
 * Turns barcode text such as "{STARTB}ABC" into a Code 128 bar pattern, which is a string of
 * module-width digits: six per symbol, plus a seven-digit stop group. GetCodePattern first has
 * GetFirstCodePattern read the eight-character start marker, which picks the starting set, seeds
 * the checksum and emits the start pattern. GetBarcodeCharacter then loops: GetChara cuts the next
 * token from the text, and GetCharaPattern checks it, encodes it through GetBarPattern and
 * switches sets for change and shift codes. The current set and the shift flag are shared by these
 * methods, and the set decides both how GetChara cuts the text and which table column is searched.
 * strMoji collects the readable caption and is only appended to here, so the caller must empty it
 * before each GetCodePattern call.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace GenerateBarcodes
{
    /// <summary>
    /// Code 128 table and encoder. Each row holds the text for set A, set B, set C, then the six
    /// bar widths; the row index is the symbol value used in the checksum.
    /// </summary>
    public class Code128Param
    {
        /// <summary>
        /// Rows are indexed by symbol value, so their order must not change; GetBarPattern and the
        /// checksum both use the index.
        /// </summary>
        private List<List<string>> code = new List<List<string>>();

        /// <summary>
        /// Current character set. Its numeric value is also the column read from each row, so
        /// CodeA, CodeB, CodeC must stay 0, 1, 2.
        /// </summary>
        private codeptn myCode;
        /// <summary>
        /// True after a shift code, so the next character can reset the set.
        /// </summary>
        private bool isOneCharacter = false;

        /// <summary>
        /// Blank space in pixels that the drawer puts on both sides of the bars, so it adds twice
        /// to the bitmap width.
        /// </summary>
        public int D_MARGIN = 50; //余白サイズ
        /// <summary>
        /// Pixels per module: a width digit of 3 becomes 3 * 5 = 15 pixels.
        /// </summary>
        public int D_BAR = 5;     //バー太さ
        /// <summary>
        /// Height in pixels of the band added below the bars when the caption is drawn.
        /// </summary>
        public int D_MOJIHEIGHT = 100;  //文字高さ

        /// <summary>
        /// Caption text, built by GetChara as tokens are read; set C pairs and typed characters are
        /// added, while brace tokens other than {SP} add nothing.
        /// </summary>
        public string strMoji = string.Empty; //文字

        /// <summary>
        /// Start markers are eight characters long; GetFirstCodePattern compares the first eight
        /// characters of the text with these.
        /// </summary>
        private const string codea = "{STARTA}";
        /// <summary>
        /// Each marker row holds the same text in all three columns, so GetChara and GetBarPattern
        /// find a marker whatever the current set is.
        /// </summary>
        private const string codeb = "{STARTB}";
        private const string codec = "{STARTC}";
        /// <summary>
        /// The change and shift tokens are seven characters long; GetChara finds them through the
        /// current set's table column, not through the eight-character prefix check.
        /// </summary>
        private const string chga = "{CODEA}";
        private const string chgb = "{CODEB}";
        private const string chgc = "{CODEC}";
        /// <summary>
        /// Changes the set for one following character only; GetCharaPattern sets isOneCharacter
        /// when it sees this token.
        /// </summary>
        private const string sft = "{SHIFT}";

        #region "コード、ﾊﾞｰの太さリスト"
        /// <summary>
        /// Rows 103, 104 and 105 are the start codes and match the checksum start values set in
        /// GetFirstCodePattern.
        /// </summary>
        public Code128Param()
        {
            // "{SP}"
            code.Add(new List<string>()
            {
            "{SP}","{SP}","00","212222"
            });
            // "!"
            code.Add(new List<string>()
            {
            "!","!","01","222122"
            });
            // "\""
            code.Add(new List<string>()
            {
            "\"","\"","02","222221"
            });

            // "#"
            code.Add(new List<string>()
            {
            "#","#","03","121223"
            });
            // "$"
            code.Add(new List<string>()
            {
            "$","$","04","121322"
            });

            // "%"
            code.Add(new List<string>()
            {
            "%","%","05","131222"
            });

            // "&"
            code.Add(new List<string>()
            {
            "&","&","06","122213"
            });

            // "'"
            code.Add(new List<string>()
            {
            "'","'","07","122312"
            });

            // "("
            code.Add(new List<string>()
            {
            "(","(","08","132212"
            });

            // ")"
            code.Add(new List<string>()
            {
            ")",")","09","221213"
            });

            // "*"
            code.Add(new List<string>()
            {
            "*","*","10","221312"
            });

            // "+"
            code.Add(new List<string>()
            {
            "+","+","11","231212"
            });

            // ","
            code.Add(new List<string>()
            {
            ",",",","12","112232"
            });

            // "-"
            code.Add(new List<string>()
            {
            "-","-","13","122132"
            });

            // "."
            code.Add(new List<string>()
            {
            ".",".","14","122231"
            });

            // "/"
            code.Add(new List<string>()
            {
            "/","/","15","113222"
            });

            // "0"
            code.Add(new List<string>()
            {
            "0","0","16","123122"
            });

            // "1"
            code.Add(new List<string>()
            {
            "1","1","17","123221"
            });

            // "2"
            code.Add(new List<string>()
            {
            "2","2","18","223211"
            });

            // "3"
            code.Add(new List<string>()
            {
            "3","3","19","221132"
            });

            // "4"
            code.Add(new List<string>()
            {
            "4","4","20","221231"
            });

            // "5"
            code.Add(new List<string>()
            {
            "5","5","21","213212"
            });

            // "6"
            code.Add(new List<string>()
            {
            "6","6","22","223112"
            });


            // "7"
            code.Add(new List<string>()
            {
            "7","7","23","312131"
            });
            // "8"
            code.Add(new List<string>()
            {
            "8","8","24","311222"
            });
            // "9"
            code.Add(new List<string>()
            {
            "9","9","25","321122"
            });
            // ":"
            code.Add(new List<string>()
            {
            ":",":","26","321221"
            });
            // ";"
            code.Add(new List<string>()
            {
            ";",";","27","312212"
            });
            // "<"
            code.Add(new List<string>()
            {
            "<","<","28","322112"
            });
            // "="
            code.Add(new List<string>()
            {
            "=","=","29","322211"
            });
            // ">"
            code.Add(new List<string>()
            {
            ">",">","30","212123"
            });
            // "?"
            code.Add(new List<string>()
            {
            "?","?","31","212321"
            });
            // "@"
            code.Add(new List<string>()
            {
            "@","@","32","232121"
            });
            // "A"
            code.Add(new List<string>()
            {
            "A","A","33","111323"
            });
            // "B"
            code.Add(new List<string>()
            {
            "B","B","34","131123"
            });
            // "C"
            code.Add(new List<string>()
            {
            "C","C","35","131321"
            });
            // "D"
            code.Add(new List<string>()
            {
            "D","D","36","112313"
            });
            // "E"
            code.Add(new List<string>()
            {
            "E","E","37","132113"
            });
            // "F"
            code.Add(new List<string>()
            {
            "F","F","38","132311"
            });
            // "G"
            code.Add(new List<string>()
            {
            "G","G","39","211313"
            });

            // "H"
            code.Add(new List<string>()
            {
            "H","H","40","231113"
            });

            // "I"
            code.Add(new List<string>()
            {
            "I","I","41","231311"
            });

            // "J"
            code.Add(new List<string>()
            {
            "J","J","42","112133"
            });

            // "K"
            code.Add(new List<string>()
            {
            "K","K","43","112331"
            });

            // "L"
            code.Add(new List<string>()
            {
            "L","L","44","132131"
            });

            // "M"
            code.Add(new List<string>()
            {
            "M","M","45","113123"
            });

            // "N"
            code.Add(new List<string>()
            {
            "N","N","46","113321"
            });

            // "O"
            code.Add(new List<string>()
            {
            "O","O","47","133121"
            });

            // "P"
            code.Add(new List<string>()
            {
            "P","P","48","313121"
            });

            // "Q"
            code.Add(new List<string>()
            {
            "Q","Q","49","211331"
            });

            // "R"
            code.Add(new List<string>()
            {
            "R","R","50","231131"
            });

            // "S"
            code.Add(new List<string>()
            {
            "S","S","51","213113"
            });

            // "T"
            code.Add(new List<string>()
            {
            "T","T","52","213311"
            });

            // "U"
            code.Add(new List<string>()
            {
            "U","U","53","213131"
            });

            // "V"
            code.Add(new List<string>()
            {
            "V","V","54","311123"
            });

            // "W"
            code.Add(new List<string>()
            {
            "W","W","55","311321"
            });

            // "X"
            code.Add(new List<string>()
            {
            "X","X","56","331121"
            });

            // "Y"
            code.Add(new List<string>()
            {
            "Y","Y","57","312113"
            });

            // "Z"
            code.Add(new List<string>()
            {
            "Z","Z","58","312311"
            });

            // "["
            code.Add(new List<string>()
            {
            "[","[","59","332111"
            });

            // "\"
            code.Add(new List<string>()
            {
            "\\","\\","60","314111"
            });

            // "]"
            code.Add(new List<string>()
            {
            "]","]","61","221411"
            });

            // "^"
            code.Add(new List<string>()
            {
            "^","^","62","431111"
            });

            // "_"
            code.Add(new List<string>()
            {
            "_","_","63","111224"
            });

            // "{NUL}"
            code.Add(new List<string>()
            {
            "{NUL}","`","64","111422"
            });

            // "{SOH}"
            code.Add(new List<string>()
            {
            "{SOH}","a","65","121124"
            });

            // "{STX}"
            code.Add(new List<string>()
            {
            "{STX}","b","66","121421"
            });

            // "{ETX}"
            code.Add(new List<string>()
            {
            "{ETX}","c","67","141122"
            });

            // "{EOT}"
            code.Add(new List<string>()
            {
            "{EOT}","d","68","141221"
            });

            // "{ENQ}"
            code.Add(new List<string>()
            {
            "{ENQ}","e","69","112214"
            });

            // "{ACK}"
            code.Add(new List<string>()
            {
            "{ACK}","f","70","112412"
            });

            // "{BEL}"
            code.Add(new List<string>()
            {
            "{BEL}","g","71","122114"
            });

            // "{BS}"
            code.Add(new List<string>()
            {
            "{BS}","h","72","122411"
            });

            // "{HT}"
            code.Add(new List<string>()
            {
            "{HT}","i","73","142112"
            });

            // "{LF}"
            code.Add(new List<string>()
            {
            "{LF}","j","74","142211"
            });

            // "{VT}"
            code.Add(new List<string>()
            {
            "{VT}","k","75","241211"
            });

            // "{FF}"
            code.Add(new List<string>()
            {
            "{FF}","l","76","221114"
            });

            // "{CR}"
            code.Add(new List<string>()
            {
            "{CR}","m","77","413111"
            });

            // "{SO}"
            code.Add(new List<string>()
            {
            "{SO}","n","78","241112"
            });

            // "{SI}"
            code.Add(new List<string>()
            {
            "{SI}","o","79","134111"
            });

            // "{DLE}"
            code.Add(new List<string>()
            {
            "{DLE}","p","80","111242"
            });

            // "{DC1}"
            code.Add(new List<string>()
            {
            "{DC1}","q","81","121142"
            });

            // "{DC2}"
            code.Add(new List<string>()
            {
            "{DC2}","r","82","121241"
            });

            // "{DC3}"
            code.Add(new List<string>()
            {
            "{DC3}","s","83","114212"
            });

            // "{DC4}"
            code.Add(new List<string>()
            {
            "{DC4}","t","84","124112"
            });

            // "{NAK}"
            code.Add(new List<string>()
            {
            "{NAK}","u","85","124211"
            });

            // "{SYN}"
            code.Add(new List<string>()
            {
            "{SYN}","v","86","411212"
            });

            // "{ETB}"
            code.Add(new List<string>()
            {
            "{ETB}","w","87","421112"
            });

            // "{CAN}"
            code.Add(new List<string>()
            {
            "{CAN}","x","88","421211"
            });

            // "{EM}"
            code.Add(new List<string>()
            {
            "{EM}","y","89","212141"
            });

            // "{SUB}"
            code.Add(new List<string>()
            {
            "{SUB}","z","90","214121"
            });

            // "{ESC}"
            code.Add(new List<string>()
            {
            "{ESC}","{","91","412121"
            });

            // "{FS}"
            code.Add(new List<string>()
            {
            "{FS}","|","92","111143"
            });

            // "{GS}"
            code.Add(new List<string>()
            {
            "{GS}","}","93","111341"
            });

            // "{RS}"
            code.Add(new List<string>()
            {
            "{RS}","~","94","131141"
            });

            // "{US}"
            code.Add(new List<string>()
            {
            "{US}","{DEL}","95","114113"
            });

            // "{FNC3}"
            code.Add(new List<string>()
            {
            "{FNC3}","{FNC3}","96","114311"
            });

            // "{FNC2}"
            code.Add(new List<string>()
            {
            "{FNC2}","{FNC2}","97","411113"
            });

            // "{SHIFT}"
            code.Add(new List<string>()
            {
            sft,sft,"98","411311"
            });

            // "{CODE_C}"
            code.Add(new List<string>()
            {
            chgc,chgc,"99","113141"
            });

            // "{CODE_B}"
            code.Add(new List<string>()
            {
            chgb,"{FNC4}",chgb,"114131"
            });

            // "{FNC4}"
            code.Add(new List<string>()
            {
            "{FNC4}",chga,chga,"311141"
            });

            // "{FNC1}"
            code.Add(new List<string>()
            {
            "{FNC1}","{FNC1}","{FNC1}","411131"
            });

            // "{START_A}"
            code.Add(new List<string>()
            {
            codea,codea,codea,"211412"
            });

            // "{START_B}"
            code.Add(new List<string>()
            {
            codeb,codeb,codeb,"211214"
            });

            // "{START_C}"
            code.Add(new List<string>()
            {
            codec,codec,codec,"211232"
            });

        }
        #endregion

        #region "Codeの各パターンを返す。"

        /// <summary>
        /// The value is the table column index, so the order matters.
        /// </summary>
        public enum codeptn
        {
            CodeA = 0,
            CodeB = 1,
            CodeC = 2,
            /// <summary>
            /// Not a table set: GetCodePattern returns as soon as the start marker yields this
            /// value, so no lookup ever uses it as a column index.
            /// </summary>
            CodeError = 3
        }

        /// <summary>
        /// バーパターン作成
        /// </summary>
        /// <param name="strBarcode"></param>
        /// <param name="strptn"></param>
        /// <returns></returns>
        public BarcodeErrTypes GetCodePattern(string strBarcode, out string strptn)
        {
            // Returns StartCodeNotBeDetected when the text does not begin with a start marker;
            // otherwise the result of encoding the rest.
            strptn = string.Empty;
            // Running checksum, seeded with the start value 103 to 105; each later symbol adds its
            // row index times its position weight.
            int digit = 0;              //モジュロ検査用の数値

            // Receives the text after the start marker, which is all that GetBarcodeCharacter
            // encodes.
            string strCode = string.Empty;

            //スタート文字判定
            myCode = GetFirstCodePattern(strBarcode, ref strCode, ref digit, ref strptn);

            // Also reached when the text is eight characters or shorter, because
            // GetFirstCodePattern needs at least one data character after the marker.
            if (myCode == codeptn.CodeError)
            {
                System.Diagnostics.Trace.WriteLine(">>Error Start code could not be detected.");
                // strptn is still empty here, because GetFirstCodePattern writes it only after a
                // marker matches.
                return BarcodeErrTypes.StartCodeNotBeDetected;
            }

            //バーコード文字PNGパターンの取得
            return GetBarcodeCharacter(strCode, digit, ref strptn);

        }
        /// <summary>
        /// 後続のバーコード文字のパターンを取得
        /// </summary>
        /// <param name="strCode">バーコードテキストから接頭辞を消したもの</param>
        /// <param name="digit">現在まで演算された中での数値</param>
        /// <param name="strptn">バーパターン表記のバーコード</param>
        /// <returns>BarcodeSuccess：成功、それ以外：失敗</returns>
        private BarcodeErrTypes GetBarcodeCharacter(string strCode, int digit, ref string strptn)
        {
            // Resets the one-character flag left by an earlier call.
            this.isOneCharacter = false;
            // Read position in strCode; GetChara advances it by one character, by two digits in
            // set C, or by the whole length of a brace token.
            int cd = 0;
            // Position weight for the checksum: the first data character has weight 1, the next 2,
            // and so on; the start value has weight 1 and is already in digit.
            int wc = 1;
            // The loop relies on GetChara moving cd forward on every non-empty return; an empty
            // return ends the call at once.
            while (cd < strCode.Length)
            {
                // GetChara reads with the current set, which earlier tokens in this loop may have
                // changed, so a shift or change code alters how the following text is cut.
                string strChara = GetChara(strCode, ref cd);
                // GetChara returns empty only when set C has one digit left, which cannot form a
                // pair.
                if (strChara == string.Empty)
                {
                    // Example: "{STARTC}123" reads the pair "12", then cd is 2 with one digit
                    // left, so GetChara returns empty and this error is returned.
                    return BarcodeErrTypes.NextOneCharacterFailure;
                }
                //文字のパターン取得
                if (GetCharaPattern(strChara, wc, ref digit, ref strptn) == false)
                {
                    // Raised for a start marker inside the data, a change code naming the set
                    // already in use, a set C pair that is not a number, or a token missing from
                    // the current set's column.
                    return BarcodeErrTypes.OneDataCharacterFailure;
                }
                // Change and shift codes also take a weight, since they count as symbols in the
                // checksum. Example "{STARTB}AB": 104 + 33*1 + 34*2 = 205, and 205 % 103 = 102, so
                // the check symbol is row 102's pattern.
                wc += 1;
            }

            //チェックディジット
            strptn += code[digit % 103][3];

            //ストップストリング
            strptn += "2331112";

            // On success strptn is the start group, one six-digit group per symbol, the check
            // group and the seven-digit stop group; "{STARTB}AB" gives 4*6 + 7 = 31 digits.
            return BarcodeErrTypes.BarcodeSuccess;
        }
        /// <summary>
        /// 文字から文字パターン作成
        /// </summary>
        /// <param name="s">文字</param>
        /// <param name="weight">ウエイト</param>
        /// <param name="digit">モジュロ除算用数値</param>
        /// <param name="strptn">戻り値作成用、文字パターン辞書</param>
        /// <returns></returns>
        private bool GetCharaPattern(string s, int weight, ref int digit, ref string strptn)
        {
            // Empty text is refused before any table lookup.
            if (s.Length == 0)
            {
                System.Diagnostics.Trace.WriteLine(">>Error The length of barcode data is 0.");
                return false;
            }
            //文字が開始の文字「{STARTA}」「{STARTB}」「{STARTC}」
            if (s == codea || s == codeb || s == codec)
            {
                // GetChara accepts a start marker in any set, because rows 103 to 105 hold it in
                // all three columns, so it has to be refused here.
                System.Diagnostics.Trace.WriteLine(">>Error A start code exists other than at the beginning.");
                return false;
            }

            //文字が文字セット変換の「{CODEA}」「{CODEB}」「{CODEC}」「{SHIFT}」
            if (s == chga || s == chgb || s == chgc || s == sft)
            {
                //Codeが　{CODEA} SHIFT{A}
                if (s == chga && myCode == codeptn.CodeA)
                {
                    // A change code naming the set already in use is refused; {CODEA} read in set
                    // B or C passes and is encoded with that set's row.
                    System.Diagnostics.Trace.WriteLine(">>Error Invalid character pattern change code.");
                    return false;
                }
                //Codeが　{CODEB} SHIFT{B}
                if (s == chgb && myCode == codeptn.CodeB)
                {
                    System.Diagnostics.Trace.WriteLine(">>Error Invalid character pattern change code.");
                    return false;
                }
                //Codeが　{CODEC} SHIFT{C}
                if (s == sft || s == chgc)
                {
                    // Unlike the two checks above, this one also refuses {SHIFT} while the current
                    // set is C.
                    if (myCode == codeptn.CodeC)
                    {
                        System.Diagnostics.Trace.WriteLine(">>Error Invalid character pattern change code.");
                        return false;
                    }
                }
            }
            // i serves only as the out target of TryParse; its value is not used.
            int i;
            // Only two-character tokens are tested; a brace token such as {CODEB} read in set C
            // goes straight to the table lookup.
            if (this.myCode == codeptn.CodeC)
            {
                //charが２字で数字で無い場合はDataが不正
                if (s.Length == 2)
                {
                    // Example: "07" parses and then matches column C of row 7; "0A" fails here.
                    if (int.TryParse(s, out i) == false)
                    {
                        System.Diagnostics.Trace.WriteLine(">>Error Please specify 2 - digit number at CodeC.");
                        return false;
                    }
                }
            }

            //文字のバーコード描画文字を取得
            if (GetBarPattern(s, weight, ref digit, ref strptn) == false)
            {
                // Example: a lower-case "a" in set A fails, because column A holds "{SOH}" in that
                // row and "a" appears only in column B.
                System.Diagnostics.Trace.WriteLine(">>Error Bar code pattern not found.");
                return false;
            }


            //１文字読み込んだら、文字セットをＡ→Ｂ　Ｂ→Ａに戻す
            if (this.isOneCharacter)
            {
                // This runs after the shifted character has been encoded and before the set-change
                // block below, so a {SHIFT} token never undoes itself. Example in set B: {SHIFT}
                // is encoded as 98 and switches to A; then "{CR}" is read and encoded as 77 from
                // column A, and here the set goes back to B.
                switch (myCode)
                {
                    case codeptn.CodeA:
                        myCode = codeptn.CodeB;
                        break;
                    case codeptn.CodeB:
                        myCode = codeptn.CodeA;
                        break;
                }
                // Cleared here so that only one character is read in the shifted set.
                this.isOneCharacter = false;

            }

            // A change code is encoded with the row found in the old set's column, and only then
            // does the set switch. Example: {CODEC} read in set B matches row 99, adding 99 times
            // its weight.
            if (s == chga || s == chgb || s == chgc || s == sft)
            {
                //Startのセット設定
                switch (s)
                {
                    case chga:
                        myCode = codeptn.CodeA;
                        break;
                    case chgb:
                        myCode = codeptn.CodeB;
                        break;
                    case chgc:
                        myCode = codeptn.CodeC;
                        break;
                    // Shift steps A→B, B→A.
                    case sft:
                        // Shift reads the set in force before this token; the one-character revert
                        // above has already run for any earlier shift.
                        switch (myCode)
                        {
                            case codeptn.CodeA:
                                myCode = codeptn.CodeB;
                                break;
                            case codeptn.CodeB:
                                myCode = codeptn.CodeA;
                                break;
                            case codeptn.CodeC:
                                myCode = codeptn.CodeA;
                                break;
                        }
                        break;
                }
                //{SHIFT}のみ１文字だけ文字セットを変換する。
                this.isOneCharacter = (s == sft);

            }

            // True means the symbol was appended, digit was updated and the set state has moved on
            // for the next token.
            return true;
        }
        /// <summary>
        /// １文字分のバーパターン
        /// </summary>
        /// <param name="s"></param>
        /// <param name="weight"></param>
        /// <param name="digit"></param>
        /// <param name="strptn"></param>
        /// <returns></returns>
        bool GetBarPattern(string s, int weight, ref int digit, ref string strptn)
        {
            // Stays false when no row matches, which GetCharaPattern turns into a failure.
            bool strcodests = false;
            // The set value picks the table column to match against.
            int wkCode = (int)myCode;

            //文字を取得できたら、パターンリストにて該当の文字を探す。
            //見つかったら、パターンの追加とdigitのカウントアップ
            for (int i = 0; i < code.Count; i++)
            {

                // Exact, case-sensitive match; GetChara upper-cases brace tokens but leaves single
                // characters as typed.
                if (s == code[i][wkCode])
                {
                    // Row index times position weight goes into the running checksum.
                    digit += i * weight;
                    // Appends the six width digits of that row; the row index is the symbol value.
                    strptn += code[i][3];
                    strcodests = true;
                    // The first matching row ends the search.
                    break;
                }

            }
            // False when the token is not in the current set's column.
            return strcodests;
        }
        /// <summary>
        /// 開始パターンから検査開始文字を取得する
        /// </summary>
        /// <param name="strBarcode"></param>
        /// <param name="strCode"></param>
        /// <param name="digit"></param>
        /// <param name="strptn"></param>
        /// <returns></returns>
        codeptn GetFirstCodePattern(string strBarcode, ref string strCode, ref int digit, ref string strptn)
        {
            // The caller gets this error value unless one of the three markers matches.
            codeptn tmpPtn = codeptn.CodeError;
            // Cleared first so that a failed detection leaves no data text.
            strCode = string.Empty;

            //文字数が「8」以下だったり、先頭の文字数が{STARTC}などではない時はエラー
            if (strBarcode.Length > 8)
            {

                //最初の８は開始文字列のはず
                string strPtn = strBarcode.Substring(0, 8).ToUpper();

                // The prefix is upper-cased first, so "{startb}" is accepted like "{STARTB}".
                switch (strPtn)
                {
                    case codea:
                        tmpPtn = codeptn.CodeA;
                        // Start values 103, 104, 105 are both the first checksum term and the row
                        // of the start pattern.
                        digit = 103;
                        break;
                    case codeb:
                        tmpPtn = codeptn.CodeB;
                        digit = 104;
                        break;
                    case codec:
                        tmpPtn = codeptn.CodeC;
                        digit = 105;
                        break;
                    default:
                        break;
                }

                if (tmpPtn == codeptn.CodeError)
                {
                    // {STAR~~~エラー 
                    return tmpPtn;
                }
                else
                {

                    //文字部分取り出し
                    strCode = strBarcode.Substring(strPtn.Length);
                    //バーパターン文字列作る
                    strptn = code[digit][3];
                }

            }
            else
            {
                // Example: a bare "{STARTA}" has length 8 and is refused, since the check needs at
                // least one data character after the marker.
                return tmpPtn;
            }

            return tmpPtn;
        }
        /// <summary>
        /// Code128で扱う文字取得
        /// </summary>
        /// <param name="code"></param>
        /// <param name="ichi"></param>
        /// <returns></returns>
        string GetChara(string code, ref int ichi)
        {
            // The caller calls this only with ichi inside the text, so one character can always be
            // read.
            string chara = code.Substring(ichi, 1);
            //記号「{」始まりなら「}」が出て来る位置を取得
            if (chara == "{")
            {
                // Finds the first "}" at or after the brace. Example: "{CR}X" at position 0 gives
                // closeIndex 3 and the token "{CR}", and the next read starts at 4.
                int closeIndex = code.IndexOf(@"}", ichi);
                if (closeIndex != -1)
                {
                    // Upper-cased so brace names match the table in any case.
                    string token = code.Substring(ichi, closeIndex - ichi + 1).ToUpper();
                    // Searches every row for the token in any column, then accepts it only if it
                    // sits in the current set's column.
                    foreach (List<string> list in this.code)
                    {
                        //記号が{
                        if (list.Contains(token))
                        {
                            // Example: "{CR}" in set B is found in row 77, but column B there
                            // holds "m", so it is not taken as a token; the code falls through and
                            // reads "{" as a single character.
                            if (list[(int)myCode] == token)
                            {
                                // {SP} is the only brace token that shows in the caption; change
                                // codes and control names add nothing to it.
                                if (token == "{SP}")
                                {
                                    //文字がスペースだった時
                                    strMoji += " ";
                                }
                                // Moves past the closing brace so the next read starts after the
                                // token.
                                ichi = closeIndex + 1;
                                // The token is returned upper-cased, matching the spelling in the
                                // table.
                                return token;
                            }
                        }
                    }
                }
            }
            // Set C also takes this path when a "{" did not form a token for the set; it then
            // reads the "{" with the next character as a pair.
            if (myCode == codeptn.CodeC)
            {
                // One digit left in set C cannot form a pair, so an empty string is returned as
                // failure.
                if (ichi == code.Length - 1)
                {
                    System.Diagnostics.Trace.WriteLine(">>Error No data for 2 characters in CodeC.");
                    return string.Empty;
                }
                else
                {
                    //CodeCのみの取得方法
                    chara = code.Substring(ichi, 2);

                    // The pair is added to the caption before it is checked as a number.
                    strMoji += chara; //見えるべきバーコード文字

                    // Example: "1234" in set C is read as "12" and then "34", two symbols with
                    // values 12 and 34.
                    ichi = ichi + 2;

                }
            }
            else
            {
                //スペース変換
                if (chara == " ")
                {
                    // A plain space becomes the {SP} token used in the table.
                    chara = "{SP}";
                }

                // Here chara is a single character or the converted space, so this matches only a
                // space; a typed "{SP}" was already handled in the brace branch above.
                if (chara == "{SP}")
                {
                    //文字がスペースだった時
                    strMoji += " ";
                }
                else
                {
                    // Any other single character goes into the caption as typed, even if the table
                    // lookup later refuses it.
                    strMoji += chara; //見えるべきバーコード文字
                }

                // Sets A and B consume exactly one character per symbol.
                ichi = ichi + 1;

            }

            // The result is a brace token, a two-digit set C pair, "{SP}" or a single character,
            // and GetCharaPattern looks it up in the current set's column.
            return chara;

        }
        #endregion

    }
}
