/*
 * Carries the inputs for one barcode image: text, BarcodeKind, display and check-digit flags,
 * size, gap and output file naming. The constructor copies every argument, routing size and gap
 * through setters that clamp them to fixed ranges. CreateJANBarcode combines the public tmpPath
 * and tmpBarcode fields into the path where it saves the drawn bitmap, which is in the directory
 * of the executing assembly.
 */
using System;
using System.Reflection;
using System.IO;
using System.Drawing.Imaging;

///******************************************************************************************************
/// PG名      : BarcodeParam
/// プロジェクト : バーコード画像ファイル作成処理
/// クラス名  : BarcodeParam
/// 概要       : バーコード用パラメータクラス
///******************************************************************************************************
namespace GenerateBarcodes
{
    /// <summary>
    /// バーコードの種類Enum
    /// </summary>
    public enum BarcodeKind
    {
        /// <summary>JAN 13</summary>
        Jan13 = 0,
        /// <summary>JAN 8</summary>
        Jan8,
        /// <summary>CODE 39</summary>
        Code39,
        /// <summary>CODE 128</summary>
        Code128,
        /// <summary>MERGE</summary>
        Merge
    }

    /// <summary>
    /// バーコード作成用パラメータ格納クラス
    /// </summary>
    public class BarcodeParam
    {
        #region 定 数

        /// <summary>テンポラリファイルのファイル名を定数とする</summary>
        public string tmpBarcode = "tmp-barcode.bmp";

        /// <summary>共通カレントパスを定数とする</summary>
        /// <remarks>アプリケーションの実行ファイルの存在するパスを取得する</remarks>
        public string tmpPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        #endregion

        #region バーコード作成用パラメータ

        /// <summary>
        /// Backing field written only through the TruncateSize setter, so once set it always holds
        /// a value from 11.0 to 22.85.
        /// </summary>
        private double _TruncateSize;
        /// <summary>
        /// Backing field for CharacterGap, kept within 0.25 to 1.35 by its setter.
        /// </summary>
        private double _CharacterGap;

        /// <summary>バーコードテキスト</summary>
        public string BarcodeText { get; set; }
        /// <summary>データ表示 => 可／不可</summary>
        public bool IsDataView { get; set; }
        /// <summary>チェック・デジット => 付ける／付けない</summary>
        public bool IsCheckDigit { get; set; }
        /// <summary>開始・終了文字を付加 => 付ける／付けない</summary>
        public bool IsCheckStartStop { get; set; }
        /// <summary>バーコードの大きさ</summary>
        public double TruncateSize
        {
            get
            {
                return this._TruncateSize;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: 5 gives 11.0, 30 gives
                // 22.85, and 15.5 is kept. CreateJANBarcode multiplies this by 100 to get the
                // digit-bar height in pixels, so the upper bound matches the 2285 px D_BARHEIGHT.
                if (value < 11.0)
                {
                    this._TruncateSize = 11.0;
                }
                else if (value > 22.85)
                {
                    this._TruncateSize = 22.85;
                }
                else
                {
                    this._TruncateSize = value;
                }
            }
        }
        /// <summary>バーコードの取取り幅</summary>
        public double CharacterGap
        {
            get
            {
                return this._CharacterGap;
            }
            set
            {
                // Clamped the same way: 0.1 gives 0.25, 2 gives 1.35.
                if (value < 0.25)
                {
                    this._CharacterGap = 0.25;
                }
                else if (value > 1.35)
                {
                    this._CharacterGap = 1.35;
                }
                else
                {
                    this._CharacterGap = value;
                }
            }
        }
        /// <summary>バーコードの種類</summary>
        public BarcodeKind SelectedBarcodeKind { get; set; }
        /// <summary>バーコードファイルパス</summary>
        public string BarcodeFilePath { get; set; }
        /// <summary>バーコードファイル名</summary>
        public string BarcodeFileName { get; set; }
        /// <summary>バーコードファイル拡張子</summary>
        public string BarcodeExtension { get; set; }

        #endregion

        #region コ ン ス ト ラ ク タ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="code">コード番号</param>
        /// <param name="path">ファイルパス</param>
        /// <param name="kind">バーコードの種別</param>
        /// <param name="dataview">データ作出力</param>
        /// <param name="chkdigit">チェックデジット出力</param>
        /// <param name="startstop">開始・終了文字の付記</param>
        /// <param name="truncate">バーコードの大きさ</param>
        /// <param name="chargap">バーコードの取取り幅</param>
        /// <param name="name">ファイル名</param>
        /// <param name="ext">拡張子名</param>
        public BarcodeParam(string code, string path, BarcodeKind kind
                        , bool dataview, bool chkdigit, bool startstop, double truncate, double chargap
                        , string name, string ext)
        {
            this.BarcodeText = code;
            this.BarcodeFilePath = path;
            this.SelectedBarcodeKind = kind;
            this.IsDataView = dataview;
            this.IsCheckDigit = chkdigit;
            this.IsCheckStartStop = startstop;
            // Assigned through the properties, so the clamping setters also apply to constructor
            // arguments.
            this.TruncateSize = truncate;
            this.CharacterGap = chargap;
            this.BarcodeFileName = name;
            // The extension is stored in uppercase, e.g. png becomes PNG; a null ext throws here.
            this.BarcodeExtension = ext.ToUpper();
        }

        #endregion
    }
}
