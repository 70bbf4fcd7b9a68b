/*
 * GenerateBarcodeMain works on the BarcodeParam held in myPara. It picks a drawer by
 * SelectedBarcodeKind, checks the text with that drawer's IsMatchBarcodeText, then calls
 * CreateBarcode, which writes the image to tmpPath/tmpBarcode. That file is loaded, shrunk and
 * saved under BarcodeFilePath, using the base of BarcodeFileName and a format chosen by
 * BarcodeExtension. The final file name is written back into the same BarcodeParam object, so the
 * caller sees it. SetBarcodeParam can swap the parameters between calls, and each call creates a
 * new drawer.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

///******************************************************************************************************
/// PG名      : GenerateBarcode
/// プロジェクト : バーコード画像ファイル作成処理
/// クラス名  : GenerateBarcode
///******************************************************************************************************
namespace GenerateBarcodes
{
    /// <summary>
    /// Runs validation, drawing to a temporary BMP, and downscaling to the final format and name.
    /// </summary>
    public class GenerateBarcode
    {
        #region Field Section

        /// <summary>バーコード作成用パラメータクラスを格納する</summary>
        private BarcodeParam myPara;

        /// <summary>バーコードを作成するクラスを格納する</summary>
        private ICreateBarcode myBarcode;

        #endregion

        //// --- Method Section ---

        #region コ ン ス ト ラ ク タ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="para">バーコード作成用パラメータクラス</param>
        public GenerateBarcode(BarcodeParam para)
        {
            // A null para is stored as is; GenerateBarcodeMain reports it later as
            // BarcodeParameterIsNull.
            this.myPara = para;
        }

        #endregion

        #region SetBarcodeParam バーコードパラメータを設定する

        /// <summary>
        /// バーコードパラメータを設定する
        /// </summary>
        /// <param name="para">バーコード作成用パラメータクラス</param>
        public void SetBarcodeParam(BarcodeParam para)
        {
            this.myPara = para;
        }

        #endregion

        #region GenerateBarcodeMain バ ー コ ー ド を 生 成 す る メ イ ン 処 理

        /// <summary>
        /// バーコードを生成するメイン処理
        /// </summary>
        /// <returns>BarcodeErrTypes</returns>
        public BarcodeErrTypes GenerateBarcodeMain()
        {
            //// パラメータチェック
            if (this.myPara == null)
            {
                return BarcodeErrTypes.BarcodeParameterIsNull;
            }

            BarcodeErrTypes errType;

            //// バーコードの何を生成するか判定する
            switch (this.myPara.SelectedBarcodeKind)
            {
                // Jan13 and Jan8 share one drawer, which picks the 13- or 8-digit layout from the
                // text length, not from this kind.
                case BarcodeKind.Jan13:
                case BarcodeKind.Jan8:
                    //// JAN8/13バーコード生成クラスを作成する
                    this.myBarcode = new CreateJANBarcode();

                    break;

                case BarcodeKind.Code39:
                    //// CODE39バーコード生成クラスを作成する
                    this.myBarcode = new CreateCode39Barcode();

                    break;

                case BarcodeKind.Code128:
                    //// CODE128バーコード生成クラスを作成する
                    this.myBarcode = new CreateCode128Barcode();

                    break;

                // Merge, or any undefined value, ends here before a drawer is made or any file is
                // touched.
                default:
                    return BarcodeErrTypes.InvalidBarcodeType;
            }

            //// テキストボックス精査をする
            errType = this.myBarcode.IsMatchBarcodeText(myPara.BarcodeText, (int)myPara.SelectedBarcodeKind);

            if (errType != BarcodeErrTypes.BarcodeSuccess)
            {
                // A validation error is returned as is, and CreateBarcode is never called.
                return errType;
            }

            //// バーコードを作成する
            errType = this.myBarcode.CreateBarcode(myPara);

            // Any error from CreateBarcode skips the resize and is returned at the end.
            if (errType == BarcodeErrTypes.BarcodeSuccess)
            {
                //// 作成したテンポラリファイルが存在するかチェックする
                if (System.IO.File.Exists(System.IO.Path.Combine(myPara.tmpPath, myPara.tmpBarcode)) == false)
                {
                    // CreateBarcode can report success without leaving a file at the temporary
                    // path; that case becomes FailureBarcodeImageOutput.
                    return BarcodeErrTypes.FailureBarcodeImageOutput;
                }

                //// ファイル拡張子があるかを判定する
                string extension = System.IO.Path.GetExtension(myPara.BarcodeFileName);
                // Only the last extension is removed: "code.png" becomes "code", "a.b.png" becomes
                // "a.b", and "code" stays as it is because GetExtension returns an empty string.
                string fileName = myPara.BarcodeFileName;

                //// ファイル名に拡張子がある場合は除外する
                if (extension != string.Empty)
                {
                    //// 拡張子を除外する
                    fileName = fileName.Substring(0, fileName.Length - extension.Length);
                }

                Bitmap dst = null;          // 新
                Bitmap barcodemap = null;   // 旧
                Graphics gp = null;

                try
                {
                    // 縮小率を計算
                    barcodemap = new Bitmap(System.IO.Path.Combine(myPara.tmpPath, myPara.tmpBarcode));

                    int dstW = 0;
                    int dstH = 0;
                    // Code128 images are halved, while Code39 and JAN images take the quarter
                    // branch below.
                    if (this.myPara.SelectedBarcodeKind == BarcodeKind.Code128)
                    {
                        dstW = barcodemap.Width / 2;
                        dstH = barcodemap.Height / 2;
                    }
                    else
                    {
                        // JAN images are reduced to a quarter. Example: 3729 px wide becomes 932
                        // px. Integer division drops remainders.
                        dstW = barcodemap.Width / 4;
                        // Example for a 13-digit JAN with TruncateSize 22.85: the height is 2593 −
                        // 2285 + 2285 = 2593 px, which becomes 648 px. A source narrower or
                        // shorter than 4 px gives a size of 0, so the Bitmap constructor throws
                        // and the catch returns FailureBarcodeImageOutput.
                        dstH = barcodemap.Height / 4;
                    }

                    //// 描画先とするImageオブジェクト
                    dst = new Bitmap(dstW, dstH);
                    //// Graphicsオブジェクトを作成
                    gp = Graphics.FromImage(dst);
                    gp.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    // The whole source is scaled into dstW × dstH with bicubic interpolation. Both
                    // sides are divided by the same factor, so the aspect ratio holds apart from
                    // rounding.
                    gp.DrawImage(barcodemap,0, 0, dstW, dstH);

                    // BarcodeExtension was upper-cased in the constructor. Any value that is not
                    // PNG or JPG/JPEG produces a BMP.
                    if (this.myPara.BarcodeExtension == "PNG")
                    {
                        //// ファイル拡張子にPNGを付与する
                        fileName += ".png";
                        //// バーコードイメージをPNGファイルに出力する
                        dst.Save(System.IO.Path.Combine(myPara.BarcodeFilePath, fileName), ImageFormat.Png);
                    }
                    else if (this.myPara.BarcodeExtension == "JPG" || this.myPara.BarcodeExtension == "JPEG")
                    {
                        //// ファイル拡張子にJPGを付与する
                        fileName += ".jpg";
                        //// バーコードイメージをJPGファイルに出力する
                        dst.Save(System.IO.Path.Combine(myPara.BarcodeFilePath, fileName), ImageFormat.Jpeg);
                    }
                    else
                    {
                        //// ファイル拡張子にBMPを付与する
                        fileName += ".bmp";
                        //// バーコードイメージをBMPファイルに出力する
                        dst.Save(System.IO.Path.Combine(myPara.BarcodeFilePath, fileName), ImageFormat.Bmp);
                    }

                    //// ファイル拡張子が変わっている可能性があるので、最終的なファイル名を格納する
                    myPara.BarcodeFileName = fileName;
                }
                catch
                {
                    //// ビットマップ取得に失敗
                    return BarcodeErrTypes.FailureBarcodeImageOutput;
                }
                finally
                {
                    // The finally block also runs after the catch returns, so all three objects
                    // are freed on every path. The Graphics is freed before dst, the bitmap it
                    // draws on.
                    if (gp != null)
                    {
                        gp.Dispose();
                    }

                    if (barcodemap != null)
                    {
                        // barcodemap locks the temporary file until it is disposed.
                        barcodemap.Dispose();
                    }

                    if (dst != null)
                    {
                        dst.Dispose();
                    }
                }
            }

            // After a successful save, errType is still BarcodeSuccess, and myPara.BarcodeFileName
            // now holds the name with its new extension.
            return errType;
        }

        #endregion
    }
}
