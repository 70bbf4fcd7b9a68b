/*
 * Turns text into a Code 39 PNG. CreateBarcode sets the character gap, optionally appends the
 * modulo-43 check character, wraps the text in "*" and hands it to DrawBarcode. DrawBarcode sizes
 * a bitmap from the character count and draws each character's nine-element pattern through
 * DrawModuleBar, which carries the x position between calls by ref. DrawCharacter can then write
 * each character under its bars. The image is saved to the path given in BarcodeParam and the GDI+
 * objects are released in a finally block, with failures reported as BarcodeErrTypes values.
 */
using System;
using System.Text.RegularExpressions;
using System.Drawing;

namespace GenerateBarcodes
{
    /// <summary>
    /// Draws a Code 39 symbol, framing the text with "*" start and stop characters. Like the Code
    /// 128 drawer, CreateBarcode makes code39Para again after FinishCreateBarcode has dropped it.
    /// </summary>
    class CreateCode39Barcode : ICreateBarcode
    {

        Code39Param code39Para;
        /// <summary>
        /// bm and g are shared by DrawBarcode, DrawModuleBar and DrawCharacter for a single call
        /// and are disposed by FinishCreateBarcode.
        /// </summary>
        Bitmap bm;
        Graphics g;


        public CreateCode39Barcode()
        {
            //初期化
            code39Para = new Code39Param();
        }
        ~CreateCode39Barcode()
        {
            //メモリ解放忘れ対策
            FinishCreateBarcode();
        }

        /// <summary>
        /// バーコードを作り、PNG形式のファイルとして出力します
        /// </summary>
        /// <param name="myParam"></param>
        /// <returns></returns>
        public BarcodeErrTypes CreateBarcode(BarcodeParam myParam)
        {
            string chkdigit = string.Empty;
            string drawCode = string.Empty;
            code39Para = code39Para ?? new Code39Param();

            // Setting gapMili first recomputes gapPixel, which the width calculation and every
            // character step read.
            try
            {
                //文字間の隙間(mm)
                code39Para.gapMili = myParam.CharacterGap;

                //チェックディジット作成
                if (myParam.IsCheckDigit)
                {
                    //チェックディジットを算出
                    if (code39Para.GetCheckDigit(myParam.BarcodeText, out chkdigit) == false)
                    {
                        // Empty, lower-case or otherwise unsupported text fails here, before any
                        // drawing starts.
                        return BarcodeErrTypes.FailureCheckdigitCreation;
                    }
                    // The check character goes just before the stop "*", so "AB" becomes "*ABL*".
                    drawCode = "*" + myParam.BarcodeText + chkdigit + "*";
                }
                else
                {
                    // The text is not validated on this path; a character missing from the pattern
                    // table makes DrawBarcode return false, giving FailureCreateBarcode.
                    drawCode = "*" + myParam.BarcodeText + "*";
                }

                //バーコード画像の作る
                if (DrawBarcode(drawCode, myParam) == false)
                {
                    return BarcodeErrTypes.FailureCreateBarcode;
                }
            }
            catch
            {
                FinishCreateBarcode();
                return BarcodeErrTypes.UnKnownErrorOccurred;
            }
            return BarcodeErrTypes.BarcodeSuccess;
        }

        #region "描画系処理"
        /// <summary>
        /// バーコード作成
        /// </summary>
        /// <param name="code"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public bool DrawBarcode(string code, BarcodeParam para)
        {
            // x position of the next bar, starting after the left quiet zone; DrawModuleBar
            // advances it.
            int px = code39Para.D_QUIETZONEPIX;
            int width = 0;
            int height = 0;
            bool isSuccess = true;

            // The width is two quiet zones, 15 modules per character, and one gap between
            // neighbours. For example, "*A*" with a 10 px gap gives 100 * 2 + 3 * 150 + 2 * 10 =
            // 670 px.
            try
            {
                //横幅はマージン＋(文字＋隙間＊文字数-隙間)＋マージンで計算する                   
                width = code39Para.D_QUIETZONEPIX * 2 + code.Length * code39Para.D_ELEMENTPIX * 15 + (code.Length - 1) * code39Para.gapPixel;

                //縦幅はバー高さ。
                //文字描画の時はその下にも文字表示を追加する。

                if (para.IsDataView)
                {
                    // With IsDataView, 150 rows are added under the fixed bar height;
                    // DrawCharacter writes the text there, starting at that height.
                    height = code39Para.CalcBarcodeHeight(code) + 150;
                }
                else
                {
                    height = code39Para.CalcBarcodeHeight(code);
                }

                //バーコードイメージ
                bm = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(bm);
                g.FillRectangle(Brushes.White, g.VisibleClipBounds);

                //文字ごとにパターンの取得
                for (int i = 0; i < code.Length; i++)
                {
                    //文字ごとにパターン作成
                    string ptn = code39Para.GetPattern(code.Substring(i, 1));
                    if (ptn == string.Empty)
                    {
                        // Characters not in the table stop drawing, and nothing is saved.
                        isSuccess = false;
                        return false;
                    }
                    // Every character uses the same bar height; px is passed by ref so each
                    // pattern starts where the previous pattern and its gap ended.
                    DrawModuleBar(ptn, code39Para.CalcBarcodeHeight(code), ref px);
                }

                //文字描画
                if (para.IsDataView)
                {
                    // IsCheckStartStop decides whether the "*" characters are printed as well.
                    DrawCharacter(code, para.IsCheckStartStop);
                }


            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

                isSuccess = false;
                // Like the early return above, this leaves isSuccess false, so finally skips the
                // save but still disposes.
                return false;
            }
            finally
            {
                if (isSuccess)
                {
                    bm.Save(System.IO.Path.Combine(para.tmpPath, para.tmpBarcode), System.Drawing.Imaging.ImageFormat.Png);
                }
                // Runs on every exit, so all drawing, DrawCharacter included, must finish inside
                // the try.
                FinishCreateBarcode();
            }

            return true;
        }
        void DrawCharacter(string code, bool startstop)
        {
            // Text positions advance by the same step as the bars, so each character sits at the
            // left edge of its own pattern.
            int px = code39Para.D_QUIETZONEPIX;
            Font f = new Font("Arial", 80);
            //文字描画
            for (int i = 0; i < code.Length; i++)
            {
                string chara = code.Substring(i, 1);
                // & binds tighter than ||, so characters other than "*" are always drawn and "*"
                // is drawn only when startstop is true.
                if (chara != "*" || chara == "*" & startstop == true)
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    // Drawn from y equal to the bar height, inside the 150 rows that DrawBarcode
                    // adds when IsDataView is set.
                    g.DrawString(chara, f, Brushes.Black, px, code39Para.CalcBarcodeHeight(code));
                }
                // Moves 15 modules for the bars plus the gap between characters.
                px += code39Para.D_ELEMENTPIX * 15 + code39Para.gapPixel;
            }

            f.Dispose();

        }
        /// <summary>
        /// Draws one character starting at ichi and leaves ichi after its bars plus one gap; the
        /// gap after the stop character falls inside the right quiet zone.
        /// </summary>
        void DrawModuleBar(string strPtn, int bmpHeight, ref int ichi)
        {
            // '0' is one module wide and any other digit three modules, so "A" = 100001001 gives
            // 30, 10, 10, 10, 10, 30, 10, 10, 30 px, 150 px in all.
            int px = 0;
            //変換された値を検索し、バーを描画する。
            for (int i = 0; i < strPtn.Length; i++)
            {
                //要素取得
                string ele = strPtn.Substring(i, 1);
                //値が１の時はワイドモジュール
                if (ele == "0")
                {
                    //細いモジュール
                    px = code39Para.D_ELEMENTPIX;
                }
                else
                {
                    //太いモジュール
                    px = code39Para.D_ELEMENTPIX * 3;
                }

                // Even elements (five per pattern) are bars and odd ones (four) are spaces left
                // white, but every element advances ichi.
                if (i % 2 == 0)
                {
                    //黒
                    Rectangle r = new Rectangle(ichi, 0, px, bmpHeight);
                    g.FillRectangle(Brushes.Black, r);

                }
                //白は書かない

                ichi = ichi + px;
            }

            //キャラクタ間の隙間
            ichi = ichi + code39Para.gapPixel;

        }
        #endregion "描画系処理"

        #region "Interface..."

        /// <summary>
        /// Checks run in order: empty, then longer than 50, then the character set, so a
        /// 60-character text with bad characters reports the length error.
        /// </summary>
        public BarcodeErrTypes IsMatchBarcodeText(string moji, int barKind)
        {
            //文字を判定
            if (moji.Length == 0)
            {
                return BarcodeErrTypes.NoCharactersSpecified;
            }
            if (moji.Length > 50)
            {
                return BarcodeErrTypes.CharacterLimitIs50;
            }
            if (!Regex.IsMatch(moji, @"^[0-9A-Z-. $/+%]+$"))
            {
                return BarcodeErrTypes.NonTargetCharacterSpecified;

            }
            return BarcodeErrTypes.BarcodeSuccess;
        }
        /// <summary>
        /// オブジェクト解放
        /// </summary>
        public void FinishCreateBarcode()
        {
            if (g != null)
            {
                g.Dispose();
            }
            if (bm != null)
            {
                bm.Dispose();
            }
            if (code39Para != null)
            {
                code39Para = null;
            }
        }
        #endregion

    }
}
