/*
 * Turns text into a Code 128 PNG. CreateBarcode asks Code128Param for a string of element widths
 * and traces it in groups. DrawBarcode then sizes a bitmap from the sum of those widths, paints
 * the bars, optionally draws the text below them, and saves the image to the path given in
 * BarcodeParam. Each digit is an element width in modules scaled by D_BAR, and even positions are
 * painted black. Failures come back as BarcodeErrTypes values rather than exceptions.
 */
using System;
using System.Drawing;

namespace GenerateBarcodes
{
    /// <summary>
    /// Draws a Code 128 symbol from the bar pattern built by Code128Param. The bitmap and graphics
    /// live in fields so DrawCharacter can reach them; FinishCreateBarcode disposes them and also
    /// drops code128Para, which the next CreateBarcode call makes again.
    /// </summary>
    class CreateCode128Barcode : ICreateBarcode
    {

        Code128Param code128Para;
        /// <summary>
        /// bm and g are shared by DrawBarcode and DrawCharacter for a single call and are disposed
        /// by FinishCreateBarcode.
        /// </summary>
        Bitmap bm;
        Graphics g;

        public CreateCode128Barcode()
        {
            //初期化
            code128Para = new Code128Param();
        }
        ~CreateCode128Barcode()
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
            string strptn = string.Empty;
            code128Para = code128Para ?? new Code128Param();
            // DrawCharacter draws strMoji, so it starts empty for this call.
            code128Para.strMoji = string.Empty;

            try
            {
                //Codeパターン呼び出し
                BarcodeErrTypes GcpRes = code128Para.GetCodePattern(myParam.BarcodeText ,out strptn);
                // A non-success code from the pattern builder is passed straight back before any
                // bitmap exists.
                if (GcpRes != BarcodeErrTypes.BarcodeSuccess)
                {
                    return GcpRes;
                }

                // This loop only writes trace output, printing the pattern in six-digit groups;
                // the final group takes seven digits when exactly seven remain. If the length does
                // not split this way, Substring throws and the catch returns UnKnownErrorOccurred.
                for (int i = 0; i < strptn.Length;)
                {
                    if (strptn.Length - i == 7)
                    {
                        System.Diagnostics.Trace.WriteLine(">>" + strptn.Substring(i));
                        i = i + 7;
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine(">>" + strptn.Substring(i, 6));
                        i = i + 6;
                    }
                }

                //バーコード画像作成処理
                if (!DrawBarcode(strptn, myParam))
                {
                    return BarcodeErrTypes.FailureCreateBarcode;

                }

            }
            catch
            {
                // Releases the bitmap and graphics when an exception escapes.
                FinishCreateBarcode();
                return BarcodeErrTypes.UnKnownErrorOccurred;
            }

            return BarcodeErrTypes.BarcodeSuccess;

        }

        /// <summary>
        /// バーコードを描画し、PNG形式で保存します
        /// </summary>
        /// <param name="strptn"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        bool DrawBarcode(string strptn, BarcodeParam para)
        {
            // Bars start after the left margin, and GetBitmapWidth adds the same margin on both
            // sides.
            int spx = code128Para.D_MARGIN;
            int width = GetBitmapWidth(strptn);
            // Rounded up, so a 601 px wide bitmap gets ceil(90.15) = 91 px of bars.
            int height = (int)Math.Ceiling(width * 0.150);    //横幅の15% 実験で求めた値ですが、規格に準じて10%にしてもバーコードリーダー（SATO製）で読み取り可能でした。
            bool isSuccess = true;

            //バーコードイメージ
            if (para.IsDataView)
            {
                // With IsDataView the bitmap gets D_MOJIHEIGHT extra rows below the bars for the
                // text; bars are still only height tall.
                bm = new Bitmap(width, height + code128Para.D_MOJIHEIGHT, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            }
            else
            {
                bm = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            }
            g = Graphics.FromImage(bm);
            // The whole bitmap is filled white, so only black bars need painting.
            g.FillRectangle(Brushes.White, g.VisibleClipBounds);

            try
            {
                for (int i = 0; i < strptn.Length; i++)
                {
                    //バーの太さ
                    int px = (int.Parse(strptn.Substring(i, 1)) * code128Para.D_BAR);

                    // Even positions are bars and odd positions are spaces. Spaces stay white from
                    // the fill but still advance spx. int.Parse throws on a non-digit, and the
                    // catch turns that into false.
                    if (i % 2 == 0)
                    {
                        //黒
                        Rectangle r = new Rectangle(spx, 0, px, height);
                        g.FillRectangle(Brushes.Black, r);

                    }
                    //白の場合は塗らない。

                    spx += px;      //位置を進める
                }

                if (para.IsDataView)
                {
                    //文字描画
                    DrawCharacter(width, height);
                }


            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);

                isSuccess = false;
                // Returning from the catch still runs finally; isSuccess is false there, so
                // nothing is saved but the objects are still released.
                return false;
            }
            finally
            {
                if (isSuccess)
                {
                    // The image is saved only on success, and before FinishCreateBarcode disposes
                    // bm.
                    bm.Save(System.IO.Path.Combine(para.tmpPath, para.tmpBarcode), System.Drawing.Imaging.ImageFormat.Png);
                }
                // Runs on every exit, disposing bm and g and dropping code128Para after each
                // drawing, so all drawing, including DrawCharacter, must finish inside the try.
                FinishCreateBarcode();
            }

            return true;
        }
        /// <summary>
        /// バーコード文字描画
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        void DrawCharacter(int w, int h)
        {
            //文字描画
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            Font f = new Font("Arial", 40);
            // The text is centred horizontally at w/2 and vertically in the middle of the
            // D_MOJIHEIGHT strip that starts at row h under the bars.
            g.DrawString(code128Para.strMoji, f, Brushes.Black, new Point((int)Math.Ceiling((double)w / 2), (int)Math.Ceiling(h + (code128Para.D_MOJIHEIGHT / 2.0))),sf);
            f.Dispose();
            sf.Dispose();

        }
        /// <summary>
        /// バーコードのビットマップ横幅取得※文字高さを含まず
        /// </summary>
        /// <returns></returns>
        int GetBitmapWidth(string strptn)
        {
            int sum = 0;
            //バーの太さを合計する。
            for (int i = 0; i < strptn.Length; i++)
            {
                //要素取得
                string ele = strptn.Substring(i, 1);
                sum += int.Parse(ele);
            }
            // For example, element digits summing to 57 give 57 * D_BAR pixels of symbol plus
            // D_MARGIN on each side.
            return (sum * code128Para.D_BAR) + (code128Para.D_MARGIN * 2) ;
        }


        #region "Interface..."

        /// <summary>
        /// Only an empty string is rejected here; a null moji would throw on Length.
        /// </summary>
        public BarcodeErrTypes IsMatchBarcodeText(string moji, int barKind)
        {
            //文字を判定
            if (moji.Length == 0)
            {
                return BarcodeErrTypes.NoCharactersSpecified;
            }
            return BarcodeErrTypes.BarcodeSuccess;
        }
        /// <summary>
        /// オブジェクト解放
        /// </summary>
        public void FinishCreateBarcode()
        {
            // g is disposed before bm, the image it draws on.
            if (g != null)
            {
                g.Dispose();
            }
            if (bm != null)
            {
                bm.Dispose();
            }
            if (code128Para != null)
            {
                code128Para = null;
            }
        }
        #endregion

    }
}
