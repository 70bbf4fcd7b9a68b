/*
 * Renders a JAN barcode for a 12-digit or 7-digit numeric text as a bitmap and saves it to the
 * temporary file named by BarcodeParam. CreateBarcode gets the check digit from a JanParam, picks
 * the 13- or 8-digit layout by text length, and calls DrawBarcode or DrawBarcode_Short. These
 * create the bitmap and Graphics fields, walk ModuleOrder drawing patterns through DrawModuleBar
 * as a shared x position moves right, then print the digits underneath. Every draw ends in
 * FinishCreateBarcode, which disposes both drawing objects and nulls janPara, so CreateBarcode
 * rebuilds janPara on entry.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;

///******************************************************************************************************
/// PG名      : JANBarcodeGenerator
/// プロジェクト : JANバーコードジェネレータ
/// 中クラス名  : CreateJANBarcode
/// 概要       : JANバーコードの生成を行う
///******************************************************************************************************
namespace GenerateBarcodes
{
    /// <summary>
    /// The bm and g fields carry state between the drawing helpers during one CreateBarcode call,
    /// so calls on one instance must not overlap.
    /// </summary>
    public class CreateJANBarcode : ICreateBarcode
    {
        //// --- Field Section ---

        /// <summary>
        /// パラメータクラスオブジェクトを格納する
        /// </summary>
        JanParam janPara;

        /// <summary>
        /// ビットマップを格納する
        /// </summary>
        Bitmap bm;

        /// <summary>
        /// グラフィックスを格納する
        /// </summary>
        Graphics g;

        //// --- Method Section ---

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CreateJANBarcode()
        {
            // Created here and again in CreateBarcode, because FinishCreateBarcode nulls it after
            // every draw.
            janPara = new JanParam();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CreateJANBarcode()
        {
            // The finalizer disposes the drawing objects and drops the parameter object. The next
            // CreateBarcode makes it again.
            FinishCreateBarcode();
        }

        /// <summary>
        /// JANバーコードイメージファイルを作成する
        /// </summary>
        public BarcodeErrTypes CreateBarcode(BarcodeParam myParam)
        {
            int chkdigit;
            // Drops the previous call's bitmap and Graphics, which FinishCreateBarcode disposed
            // but did not set to null.
            this.bm = null;
            this.g = null;
            // Restores the parameter object that the previous FinishCreateBarcode nulled; on the
            // first call the constructor's instance is kept.
            this.janPara = this.janPara ?? new JanParam();

            try
            {
                // The text length picks the layout: 12 digits give a 13-digit code and 7 digits
                // give an 8-digit code. GetCheckDigit already rejects any other length, so the
                // InvalidNumberOfDigits branch below is reached only if those length rules
                // drift apart.
                if (janPara.GetCheckDigit(myParam.BarcodeText, out chkdigit) == false)
                {
                    // Reached for empty or non-numeric text, or for a length other than 12 or 7; a
                    // null text throws inside GetCheckDigit and ends in the catch below.
                    return BarcodeErrTypes.FailureCheckdigitCreation;
                }
                if (myParam.BarcodeText.Length == 12)
                {
                    // The first digit picks the parity string: text 490123456789 has leading digit
                    // 4, which gives parity 0E00EE, and GetCheckDigit gives 4.
                    if (!this.DrawBarcode(myParam.BarcodeText, janPara.GetParityCombination(int.Parse(myParam.BarcodeText.Substring(0, 1))), chkdigit, myParam))
                    {
                        return BarcodeErrTypes.FailureCreateBarcode;
                    }
                }
                else if (myParam.BarcodeText.Length == 7)
                {
                    // The 8-digit layout has no leading parity digit, so only the check digit is
                    // passed.
                    if (!this.DrawBarcode_Short(myParam.BarcodeText, chkdigit, myParam))
                    {
                        return BarcodeErrTypes.FailureCreateBarcode;
                    }
                }
                else
                {
                    return BarcodeErrTypes.InvalidNumberOfDigits;
                }
                return BarcodeErrTypes.BarcodeSuccess;
            }
            catch
            {
                // An exception from a call made outside DrawBarcode (for example, the Save in its
                // finally) lands here. Disposing also nulls janPara until the next call.
                this.FinishCreateBarcode();
                return BarcodeErrTypes.UnKnownErrorOccurred;
            }
        }

        /// <summary>
        /// ビットマップインスタンスに指定されたテキストからバーコードを描画する
        /// </summary>
        /// <returns>成功 ＝ true, 失敗 ＝ false</returns>
        public bool DrawBarcode_Short(string code, int digit, BarcodeParam myParam)
        {
            // Left quiet zone of 9 modules: 9 × 33 = 297 px. The 67 modules drawn (3+28+5+28+3)
            // end at 2508 px, leaving 165 px of the 2673 px width on the right.
            int ichi = janPara.D_MODULEWIDTH * 9;
            bool isSuccess = true;

            try
            {
                //// 描画先とするImageオブジェクトを作成する
                bm = new Bitmap(
                        janPara.D_JANWIDTH_SHORT,
                        janPara.D_JANHEIGHT - janPara.D_BARHEIGHT + (int)(myParam.TruncateSize * 100)
                        , PixelFormat.Format24bppRgb);
                //// Graphicsオブジェクトを作成する
                g = Graphics.FromImage(bm);

                //// 図形を描く前にImageを白でクリアする
                g.FillRectangle(Brushes.White, g.VisibleClipBounds);

                //// 1行描画
                foreach (var item in Enum.GetValues(typeof(ModuleOrder)))
                {
                    // Enum.GetValues returns ModuleOrder in declaration order, so the parts are
                    // drawn left to right and each DrawModuleBar call continues at the ichi left
                    // by the previous one.
                    switch ((ModuleOrder)item)
                    {
                        // 左ガードバー
                        case ModuleOrder.LeftBar: 
                            DrawModuleBar(janPara.D_GUARDBAR, false, ref ichi, myParam.TruncateSize); 
                            break;
                        // 左側キャラクタ
                        case ModuleOrder.LeftCharacter: 
                            // The all-zero parity string makes GetLeftCharacter use the odd table
                            // for all four left digits, and only its first four characters are
                            // read.
                            DrawModuleBar(GetLeftCharacter(code.Substring(0, 4), "000000"), true, ref ichi, myParam.TruncateSize); 
                            break;
                        // 真ん中のバー
                        case ModuleOrder.CenterBar: 
                            DrawModuleBar(janPara.D_CENTERBAR, false, ref ichi, myParam.TruncateSize); 
                            break;
                        // 右側キャラクタ
                        case ModuleOrder.RightCharacter: 
                            // The right half is text digits 5 to 7 plus the check digit: 4901234
                            // gives check digit 7, so 2347 is encoded.
                            DrawModuleBar(GetRightCharacter(code.Substring(4, 3) + digit.ToString()), true, ref ichi, myParam.TruncateSize); 
                            break;
                        // 右ガードバー
                        case ModuleOrder.RightBar: 
                            DrawModuleBar(janPara.D_GUARDBAR, false, ref ichi, myParam.TruncateSize); 
                            break;
                    }
                }
                //// キャラクタを描画する
                DrawCharacter_Short(code + digit.ToString(), myParam.TruncateSize);
            }
            catch (Exception ex)
            {
                // The failure is only written to trace listeners; the caller sees false and
                // reports FailureCreateBarcode.
                Trace.WriteLine(ex.Message);
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    // The file is written only after a clean draw. If Save throws, the disposal
                    // below is skipped and the exception reaches CreateBarcode, whose catch does
                    // the disposal instead.
                    this.bm.Save(System.IO.Path.Combine(myParam.tmpPath, myParam.tmpBarcode));
                }
                // Runs on success and on failure; afterwards janPara is null, so CreateBarcode
                // must rebuild it before a Draw method runs again.
                this.FinishCreateBarcode();
            }

            return isSuccess;
        }

        /// <summary>
        /// ビットマップインスタンスに指定されたテキストからバーコードを描画する
        /// </summary>
        /// <returns>成功 ＝ true, 失敗 ＝ false</returns>
        public bool DrawBarcode(string code, string parity, int digit, BarcodeParam myParam)
        {
            // Left quiet zone of 11 modules: 11 × 33 = 363 px. The 95 modules (3+42+5+42+3) end at
            // 3498 px, leaving 231 px of the 3729 px width.
            int ichi = janPara.D_MODULEWIDTH * 11;
            bool isSuccess = true;

            // Unlike DrawBarcode_Short, this builds the bitmap without a pixel format, so Bitmap's
            // default 32bpp ARGB is used. Height is 2593 − 2285 + TruncateSize × 100, e.g. 1408 px
            // at the minimum 11.0.
            try
            {
                //// 描画先とするImageオブジェクトを作成する
                bm = new Bitmap(janPara.D_JANWIDTH, janPara.D_JANHEIGHT - janPara.D_BARHEIGHT + (int)(myParam.TruncateSize * 100));
                //// Graphicsオブジェクトを作成する
                g = Graphics.FromImage(bm);

                //// 図形を描く前にImageを白でクリアする
                g.FillRectangle(Brushes.White, g.VisibleClipBounds);

                //// 1行描画
                foreach (var item in Enum.GetValues(typeof(ModuleOrder)))
                {
                    switch ((ModuleOrder)item)
                    {
                        // 左ガードバー
                        case ModuleOrder.LeftBar: 
                            DrawModuleBar(janPara.D_GUARDBAR, false, ref ichi, myParam.TruncateSize); 
                            break;
                        // 左側キャラクタ
                        case ModuleOrder.LeftCharacter: 
                            // Only digits 2 to 7 are drawn on the left; the first digit is carried
                            // by which of them use the even table.
                            DrawModuleBar(GetLeftCharacter(code.Substring(1, 6), parity), true, ref ichi, myParam.TruncateSize); 
                            break;
                        // 真ん中のバー
                        case ModuleOrder.CenterBar: 
                            DrawModuleBar(janPara.D_CENTERBAR, false, ref ichi, myParam.TruncateSize); 
                            break;
                        // 右側キャラクタ
                        case ModuleOrder.RightCharacter: 
                            // The right half is text digits 8 to 12 followed by the check digit.
                            DrawModuleBar(GetRightCharacter(code.Substring(7, 5) + digit.ToString()), true, ref ichi, myParam.TruncateSize); 
                            break;
                        // 右ガードバー
                        case ModuleOrder.RightBar: 
                            DrawModuleBar(janPara.D_GUARDBAR, false, ref ichi, myParam.TruncateSize); 
                            break;
                    }
                }
                //// キャラクタを描画する
                DrawCharacter(code + digit.ToString(), myParam.TruncateSize);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                isSuccess = false;
            }
            finally
            {
                if (isSuccess)
                {
                    // Same save-then-dispose order as in DrawBarcode_Short.
                    this.bm.Save(System.IO.Path.Combine(myParam.tmpPath, myParam.tmpBarcode));
                }
                this.FinishCreateBarcode();
            }

            return isSuccess;
        }

        /// <summary>
        /// モジュールバーの描画を行う
        /// </summary>
        /// <param name="module">モジュール</param>
        /// <param name="isShortBar">短いバーの処理を行うのか（ = true）</param>
        private void DrawModuleBar(string module, bool isShortBar, ref int ichi, double trunsize)
        {
            //// モジュールバーの高さを決定する
            int height = (isShortBar == false) ? janPara.D_DIFFHEIGHT + (int)(trunsize * 100) : (int)(trunsize * 100);

            //// モジュール1つを1行取得して分割して、1ビット目から最後まで処理していき、バーコードを描画する
            for (int i = 0; i < module.Length; i++)
            {
                //// 黒色で塗りつぶすところはモジュールを描画する
                if (module.Substring(i, 1) != "0")
                {
                    // Each pattern character is one 33 px column starting at y = 0. Any character
                    // other than '0' is filled black, and ichi advances for every character. Guard
                    // and center patterns (isShortBar false) are 154 px longer than digit
                    // patterns, e.g. 1254 px against 1100 px at TruncateSize 11.0.
                    Rectangle rc = new Rectangle(ichi, 0, janPara.D_MODULEWIDTH, height);
                    //// 色を指名して、背景色の四角を描画する
                    g.FillRectangle(Brushes.Black, rc);
                }
                //// 次の場所に切り替える
                ichi = ichi + janPara.D_MODULEWIDTH;
            }
        }

        /// <summary>
        /// キャラクタを描画する
        /// </summary>
        private void DrawCharacter_Short(string code, double trunsize)
        {
            // Digits are drawn starting at y = TruncateSize × 100, where the digit bars end, in
            // the 308 px band below them.
            var font = new Font("Arial", 210);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            for (int i = 0; i < janPara.D_JANLENGTH_SHORT; i++)
            {
                var str = code.Substring(i, 1);
                // x is the module index for the digit times 33: index 4 gives module 45, or 1485
                // px, the first module after the center bar.
                g.DrawString(str, font, Brushes.Black, janPara.GetModulePosition_Short(i)
                                                    * janPara.D_MODULEWIDTH, (int)(trunsize * 100));

            }

            font.Dispose();
        }

        /// <summary>
        /// キャラクタを描画する
        /// </summary>
        private void DrawCharacter(string code, double trunsize)
        {
            var font = new Font("Arial", 210);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            for (int i = 0; i < janPara.D_JANLENGTH; i++)
            {
                var str = code.Substring(i, 1);
                // Index 0 is at x = 0, left of the guard bar, because the leading digit has no
                // bars of its own; index 7 gives module 61, or 2013 px.
                g.DrawString(str, font, Brushes.Black, janPara.GetModulePosition(i)
                                                    * janPara.D_MODULEWIDTH, (int)(trunsize * 100));

            }

            font.Dispose();
        }

        /// <summary>
        /// 左単位のキャラクタ表現を文字列で取得する
        /// </summary>
        private string GetLeftCharacter(string lcode, string parity)
        {
            var text = new System.Text.StringBuilder("");

            for (int i = 0; i < lcode.Length; i++)
            {
                // Parity character '0' selects the odd table and any other character selects the
                // even table, so parity 0E00EE encodes six digits as odd, even, odd, odd, even,
                // even.
                if (parity.Substring(i, 1) == "0")
                {
                    //// 前半4桁は奇数パターンで表現可能
                    text.Append(janPara.GetLeftOddPattern(int.Parse(lcode.Substring(i, 1))));
                }
                else
                {
                    //// 後半4桁は偶数パターンで表現可能
                    text.Append(janPara.GetLeftEvenPattern(int.Parse(lcode.Substring(i, 1))));
                }
            }

            // The result has seven characters per digit, e.g. 42 for six digits.
            return text.ToString();
        }

        /// <summary>
        /// 右単位のキャラクタ表現を文字列で取得する
        /// </summary>
        private string GetRightCharacter(string rcode)
        {
            var text = new System.Text.StringBuilder("");

            for (int i = 0; i < rcode.Length; i++)
            {
                // Each right pattern is the bitwise inverse of the odd left pattern for the same
                // digit, e.g. 0 gives 1110010.
                text.Append(janPara.GetRightPattern(int.Parse(rcode.Substring(i, 1))));
            }

            return text.ToString();

        }

        #region FinishCreateBarcode 処 理 描 画 後 に 呼 び 出 す

        /// <summary>
        /// 各インスタンスを開放する
        /// </summary>
        public void FinishCreateBarcode()
        {
            //// 各インスタンスを解放する
            if (this.g != null)
            {
                // Disposed but not set to null; CreateBarcode clears the bm and g fields at its
                // start.
                this.g.Dispose();
            }
            if (this.bm != null)
            {
                this.bm.Dispose();
            }
            //// バーコード作成パラメータクラスを開放する
            if (this.janPara != null)
            {
                // Every drawing method reads janPara, so CreateBarcode makes it again.
                this.janPara = null;
            }
        }
        #endregion

        #region IsMatchBarcodeText 精 査 バ ー コ ー ド テ キ ス ト

        /// <summary>
        /// バーコードテキストボックスに格納されているテキストを精査する
        /// </summary>
        /// <param name="moji">バーコードテキスト</param>
        /// <param name="barKind">処理対象バーコード( = 0:JAN13)</param>
        /// <returns>BarcodeErrTypes</returns>
        public BarcodeErrTypes IsMatchBarcodeText(string moji, int barKind)
        {
            //// 文字数が0なら処理しない
            if (moji.Length == 0)
            {
                // Checked before the digit test, which needs at least one character.
                return BarcodeErrTypes.NoCharactersSpecified;
            }

            //// 数字は入力させていないが、念のため
            if (IsNumeric(moji) == false) 
            {
                return BarcodeErrTypes.NonNumericValueSet;
            }

            //// 13バーコードなら文字数チェックする
            if (barKind == (int)BarcodeKind.Jan13)
            {
                if (moji.Length != 12)
                {
                    // Twelve digits are expected because the check digit is computed and appended
                    // later, making 13.
                    return BarcodeErrTypes.InvalidNumberOfDigits;
                }
            }
            //// 8バーコードなら文字数チェックする
            else if (barKind == (int)BarcodeKind.Jan8) 
            {
                if (moji.Length != 7)
                {
                    // Seven digits, for the same reason, making 8.
                    return BarcodeErrTypes.InvalidNumberOfDigits;
                }
            }

            // Any other barKind value passes after only the empty and digit checks.
            return BarcodeErrTypes.BarcodeSuccess;
        }

        /// <summary>
        /// 数字を判定する
        /// </summary>
        private bool IsNumeric(string moji)
        {
            // [0-9] matches ASCII digits only.
            return System.Text.RegularExpressions.Regex.IsMatch(moji, @"^[0-9]+$");
        }

        #endregion
    }
}
