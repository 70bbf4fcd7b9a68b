/*
 * Runs the barcode form. The constructor fills the type list from the BarcodeKind enum and binds
 * the window to one MainWindowViewModel. Each type selection copies the kind into that view model,
 * then enables or dims the option controls that apply to it. The execute button builds a
 * BarcodeParam from the view model and runs GenerateBarcode. It then shows a status message for
 * the returned code and loads the resulting bitmap into the image control. The view model is the
 * state shared by all these steps: the controls only allow or block input, and every value travels
 * through it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Reflection;
using GenerateBarcodes;

namespace Barcodondon
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One instance for the window's lifetime. It is both the binding DataContext and the
        /// object the event handlers read directly, so values set here in code reach the bound
        /// controls through its change notifications.
        /// </summary>
        MainWindowViewModel myVm = new MainWindowViewModel();

        public MainWindow()
        {
            InitializeComponent();
            // The DataContext must be set before SelectedIndex is assigned below, because that
            // assignment raises SelectionChanged, whose handler writes into the view model and
            // sets the initial enable states for the first type.
            this.DataContext = this.myVm;

            // バーコードタイプの種類数分ループし、バーコードタイプをリストへ追加する
            foreach (BarcodeKind value in Enum.GetValues(typeof(BarcodeKind)))
            {
                // 選択項目リストへ追加
                this.ComboBarcodeKind.Items.Add(value.ToString());
            }

            // 先頭にフォーカスを合わせる
            this.ComboBarcodeKind.SelectedIndex = 0;

            // ファイル名初期値設定
            this.myVm.BarcodeFileName = "barcode-image.bmp";
        }

        /// <summary>
        /// バーコードタイプ_選択時の処理
        /// </summary>
        /// <param name="sender">イベント発生時の送信元</param>
        /// <param name="e">イベント情報</param>
        private void ComboBarcodeKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo index is cast straight to BarcodeKind. This holds only while the enum's
            // values run 0, 1, 2… in the order the constructor added them. With nothing selected
            // the index is -1, which is still stored as a BarcodeKind and then falls to the
            // default case.
            this.myVm.SelectedBarcodeKind = (BarcodeKind)this.ComboBarcodeKind.SelectedIndex;
            switch (this.ComboBarcodeKind.SelectedIndex)
            {
                // Both JAN types use only the truncate size, which is reset to 11, the lowest
                // value the view model accepts, each time one is chosen.
                case ((int)BarcodeKind.Jan13):
                    this.SetUIEnable(true, false, false,
                                     false, false);
                    // 切り捨てサイズ初期値設定
                    this.myVm.TruncateSize = 11;
                    break;
                case ((int)BarcodeKind.Jan8):
                    this.SetUIEnable(true, false, false,
                                     false, false);
                    // 切り捨てサイズ初期値設定
                    this.myVm.TruncateSize = 11;
                    break;
                // Code39 enables every option except the truncate size and turns on check digit
                // and data view; the start/stop flag keeps its current value.
                case ((int)BarcodeKind.Code39):
                    this.SetUIEnable(false, true, true,
                                     true, true);
                    // チェックディジット
                    this.myVm.IsCheckDigitEnable = true;
                    // データ表示
                    this.myVm.IsDataViewEnable = true;
                    break;
                // Code128 enables only data view. The check digit and start/stop flags keep
                // whatever an earlier selection set, and BtnExecute_Click still passes them to
                // BarcodeParam although their boxes are disabled.
                case ((int)BarcodeKind.Code128):
                    this.SetUIEnable(false, false, true,
                                     false, false);
                    // データ表示
                    this.myVm.IsDataViewEnable = true;
                    break;
                // Merge changes neither enable states nor view model values, so the controls stay
                // as the previous selection left them.
                case ((int)BarcodeKind.Merge):
                    break;
                default:
                    // 何もしない
                    break;
            }
        }

        /// <summary>
        /// 各UIの入力可/不可を切り替えるメソッド
        /// </summary>
        /// <param name="trunSize">切り捨てサイズ</param>
        /// <param name="charaGap">文字隙間</param>
        /// <param name="datView">データ表示</param>
        /// <param name="chkDigit">チェックディジット</param>
        /// <param name="chkStartStop">スタートストップコード表示</param>
        private void SetUIEnable(bool trunSize, bool charaGap, bool datView, bool chkDigit, bool chkStartStop)
        {
            // 切り捨てサイズ
            this.TxtTruncateSize.IsEnabled = trunSize;
            // 文字隙間
            this.TxtCharacterGap.IsEnabled = charaGap;
            // データ表示
            this.ChkDataView.IsEnabled = datView;
            // チェックディジット
            this.ChkCheckDigit.IsEnabled = chkDigit;
            // スタートストップ表示
            this.ChkStartStopView.IsEnabled = chkStartStop;

            // Each text-box option dims its caption, its explanation label and its box together.
            // The check boxes carry their own text, so only the box itself is dimmed. IsEnabled
            // blocks input; the opacity makes that state visible.
            this.LblTruncateSize.Opacity = this.LblTruncateSizeExplane.Opacity = this.TxtTruncateSize.Opacity = this.GetOpacity(trunSize);
            this.LblCharacterGap.Opacity = this.LblCharacterGapExplane.Opacity = this.TxtCharacterGap.Opacity = this.GetOpacity(charaGap);
            this.ChkDataView.Opacity = this.GetOpacity(datView);
            this.ChkCheckDigit.Opacity = this.GetOpacity(chkDigit);
            this.ChkStartStopView.Opacity = this.GetOpacity(chkStartStop);
        }

        /// <summary>
        /// 引数の入力許可不許可に応じた不透明度を返す
        /// </summary>
        /// <param name="bEnable">入力許可不許可</param>
        /// <returns>不透明度</returns>
        private double GetOpacity(bool bEnable)
        {
            // Disabled controls are drawn at half opacity, enabled ones fully opaque.
            if (bEnable == false)
            {
                return 0.5;
            }
            else
            {
                return 1.0;
            }
        }

        /// <summary>
        /// Generates the barcode synchronously on the UI thread, reports the outcome in TxtStatus,
        /// and then tries to show an image whichever way generation ended.
        /// </summary>
        private void BtnExecute_Click(object sender, RoutedEventArgs e)
        {
            // The output folder is the directory holding the running assembly, and the extension
            // is fixed to bmp. The file name comes from the view model and is "barcode-image.bmp"
            // unless the user changed it.
            BarcodeParam barcodeParam =
                new BarcodeParam(this.myVm.BarcodeText,
                System.IO.Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location),
                this.myVm.SelectedBarcodeKind,
                this.myVm.IsDataViewEnable,
                this.myVm.IsCheckDigitEnable,
                this.myVm.IsCheckStartStopEnable,
                this.myVm.TruncateSize,
                this.myVm.CharacterGap,
                this.myVm.BarcodeFileName,
                "bmp"
                );

            // Assigned on every path before the finally block reads it. It names the written
            // barcode on success, or error.bmp in the same folder for any other return code or an
            // exception.
            string imgFilePath = string.Empty;

            // The finally block reads the whole file into memory first, so the file is not held
            // open. It builds the WriteableBitmap before closing the memory stream, so the pixels
            // are copied while the stream is still readable.
            try
            {
                // Each BarcodeErrTypes value maps to a red bilingual message, and success maps to
                // a black one. A value not listed leaves the previous status text unchanged, and
                // the error image is still shown.
                BarcodeErrTypes rtn =
                // バーコードをイメージファイルへ出力
                new GenerateBarcode(barcodeParam).GenerateBarcodeMain();
                // 各リターンコードに応じたメッセージを表示する
                switch (rtn)
                {
                    case (BarcodeErrTypes.BarcodeParameterIsNull):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Barcode parameter is Null." +
                                            "\r\n" +
                                            "バーコードパラメータが未設定です";
                        break;
                    case (BarcodeErrTypes.InvalidBarcodeType):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Barcode type not recognized." +
                                            "\r\n" +
                                            "認識できないバーコードタイプです";
                        break;
                    case (BarcodeErrTypes.FailureCheckdigitCreation):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Check digit could not be calculated." +
                                            "\r\n" +
                                            "チェックディジットの計算ができませんでした";
                        break;
                    case (BarcodeErrTypes.FailureCreateBarcode):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Barcode image creation failed." +
                                            "\r\n" +
                                            "バーコードイメージ作成に失敗しました";
                        break;
                    case (BarcodeErrTypes.NoCharactersSpecified):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Barcode target character is not set." +
                                            "\r\n" +
                                            "バーコード文字列が未設定です";
                        break;
                    case (BarcodeErrTypes.InvalidNumberOfDigits):
                        this.TxtStatus.Foreground = Brushes.Red;
                        // The counts are JAN lengths without the check digit: 12 for Jan13 and 7
                        // for Jan8.
                        this.TxtStatus.Text = "Enter the JAN Code with 12 or 7 digits." +
                                            "\r\n" +
                                            "JANコードは12桁または7桁が有効です";
                        break;
                    case (BarcodeErrTypes.NonNumericValueSet):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "JAN code is only for numeric values." +
                                            "\r\n" +
                                            "JANコードで設定できるのは数値のみです";
                        break;
                    case (BarcodeErrTypes.NonTargetCharacterSpecified):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "A non-target character was specified in Code39." +
                                            "\r\n" +
                                            "コード39の対象外の文字です";
                        break;
                    case (BarcodeErrTypes.CharacterLimitIs50):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Enter Code39 within 50 digits." +
                                            "\r\n" +
                                            "コード39は50文字以下で設定してください";
                        break;
                    case (BarcodeErrTypes.StartCodeNotBeDetected):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Code128 must start with a start code." +
                                            "\r\n" +
                                            "コード128でスタートコードが指定されていません";
                        break;
                    case (BarcodeErrTypes.OneDataCharacterFailure):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Code128 character could not be obtained." +
                                            "\r\n" +
                                            "コード128で指定文字が見つかりませんでした";
                        break;
                    case (BarcodeErrTypes.NextOneCharacterFailure):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Code128 character pattern could not be obtained." +
                                                "\r\n" +
                                                "コード128で指定文字パターンが見つかりませんでした";
                        break;
                    case (BarcodeErrTypes.FailureBarcodeImageOutput):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "Barcode image file output failed." +
                                            "\r\n" +
                                            "バーコードイメージの出力に失敗しました";
                        break;
                    case (BarcodeErrTypes.UnKnownErrorOccurred):
                        this.TxtStatus.Foreground = Brushes.Red;
                        this.TxtStatus.Text = "An unexpected error has occurred." +
                                            "\r\n" +
                                            "予期しないエラーが発生しました";
                        break;
                    case (BarcodeErrTypes.BarcodeSuccess):
                        this.TxtStatus.Foreground = Brushes.Black;
                        this.TxtStatus.Text = "Successfully created barcode." +
                                            "\r\n" +
                                            "バーコードイメージ作成が終了しました";
                        break;
                    default:
                        // 何もしない
                        break;
                }

                // バーコードイメージの出力が正常終了してた場合のみ
                if (rtn == (BarcodeErrTypes.BarcodeSuccess))
                {
                    // 出力パス格納
                    imgFilePath = barcodeParam.BarcodeFilePath + @"\" // 出力パス＋ディレクトリ区切り文字
                                + barcodeParam.BarcodeFileName;       // 出力したファイル名
                }
                else
                {
                    // バーコード正常出力以外 エラー画像パス格納
                    imgFilePath = barcodeParam.BarcodeFilePath + @"\" // 出力パス＋ディレクトリ区切り文字
                                + "error.bmp";                        // 取得に失敗した場合のエラー画像名
                }
            }
            catch (Exception exc)
            {
                // An exception thrown during generation is reported with its message, and the
                // error image is chosen instead of the barcode.
                this.TxtStatus.Foreground = Brushes.Red;
                this.TxtStatus.Text = "Error was handled in the image display." +
                                      "\r\n" +
                                      exc.Message;

                // 取得に失敗した場合のエラー画像名をパスへ格納
                imgFilePath = barcodeParam.BarcodeFilePath + @"\" // 出力パス＋ディレクトリ区切り文字
                            + "error.bmp";                        // 取得に失敗した場合のエラー画像名
            }
            finally
            {
                // バーコードイメージの読込用にストリームを生成する
                MemoryStream imgBarcode = new MemoryStream(File.ReadAllBytes(imgFilePath));
                // バーコード読込
                WriteableBitmap image = new WriteableBitmap(BitmapFrame.Create(imgBarcode));
                // ストリームを閉じる
                imgBarcode.Close();
                // 画像を表示
                this.ImageBarcode.Source = image;

                // バーコード出力オブジェクトを解放
                if (barcodeParam != null)
                {
                    barcodeParam = null;
                }
            }
        }
    }
}
