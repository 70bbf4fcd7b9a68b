/*
 * Holds the barcode form's values for MainWindow. Every property setter stores its value and
 * raises PropertyChanged with the property's name, so bindings and code-behind see the same state.
 * Each setter raises the event even when the new value equals the old one. The two measurements
 * are clamped in their setters: TruncateSize to 11.0–22.85 and CharacterGap to 0.25–1.35, starting
 * at 11.0 and 0.28. The flags, the kind and the strings have no checks.
 */
using System.ComponentModel;
using GenerateBarcodes;

namespace Barcodondon
{
    /// <summary>
    /// INotifyPropertyChangedを継承したクラス
    /// </summary>
    class MainWindowViewModel : INotifyPropertyChanged
    {
        // SelectedBarcodeKindのアクセサ格納用
        private BarcodeKind _SelectedBarcodeKind;
        // DataViewEnableのアクセサ格納用
        private bool _IsDataViewEnable;
        // CheckDigitEnableのアクセサ格納用
        private bool _IsCheckDigitEnable;
        // StartStopViewEnableのアクセサ格納用
        private bool _IsCheckStartStopEnable;
        // 切り捨てサイズ格納用
        private double _TruncateSize = 11.0; // デフォルトは11 ミリメートル
        // 文字間隙間格納用
        private double _CharacterGap = 0.28;  // デフォルトは0.28mm
        // バーコード文字列格納用
        private string _BarcodeText = string.Empty;
        // バーコードファイル名格納用
        private string _BarcodeFileName = string.Empty;
        // バーコード拡張子格納用
        private string _BarcodeExtension = string.Empty;

        // プロパティ変更通知時のイベント情報格納用
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, so nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
       
        /// <summary>
        /// バーコード詳細情報：dataView有効アクセサ
        /// </summary>
        public bool IsDataViewEnable
        {
            get
            {
                return _IsDataViewEnable;
            }
            set
            {
                // MainWindow sets this to true whenever Code39 or Code128 is selected.
                _IsDataViewEnable = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(IsDataViewEnable));
            }
        }
        /// <summary>
        /// バーコード詳細情報：チェックディジット有効アクセサ
        /// </summary>
        public bool IsCheckDigitEnable
        {
            get
            {
                return _IsCheckDigitEnable;
            }
            set
            {
                // MainWindow sets this to true on a Code39 selection and never clears it in code.
                _IsCheckDigitEnable = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(IsCheckDigitEnable));
            }
        }
        /// <summary>
        /// バーコード詳細情報：スタートストップコード表示有り無しアクセサ
        /// </summary>
        public bool IsCheckStartStopEnable
        {
            get
            {
                return _IsCheckStartStopEnable;
            }
            set
            {
                // Unlike the other two flags, MainWindow's selection handler never assigns this
                // one.
                _IsCheckStartStopEnable = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(IsCheckStartStopEnable));
            }
        }
        /// <summary>
        /// バーコード詳細情報：切捨サイズアクセサ
        /// </summary>
        public double TruncateSize
        {
            get
            {
                return _TruncateSize;
            }
            // Out-of-range input is replaced by the nearest limit instead of being rejected. The
            // notification is raised after clamping, so a reader of the property gets the clamped
            // value. For example, 5 stores 11.0, 30 stores 22.85 and 15.5 is kept. NaN fails both
            // comparisons and is stored unchanged.
            set
            {
                // 切捨サイズの設定可能範囲以下の場合
                if (value < 11.0)
                {
                    _TruncateSize = 11.0;
                }
                // 切捨サイズの設定可能範囲以上の場合
                else if (22.85 < value)
                {
                    _TruncateSize = 22.85;
                }
                // それ以外の場合
                else
                {
                    _TruncateSize = value;
                }
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(TruncateSize));
            }
        }
        /// <summary>
        /// バーコード詳細情報：文字隙間アクセサ
        /// </summary>
        public double CharacterGap
        {
            get
            {
                return _CharacterGap;
            }
            // Same clamping as TruncateSize: 0.1 becomes 0.25, 2 becomes 1.35, and 0.28 is kept.
            set
            {
                // 文字隙間の設定可能範囲以下の場合
                if (value < 0.25)
                {
                    _CharacterGap = 0.25;
                }
                // 文字隙間の設定可能範囲以上の場合
                else if (1.35 < value)
                {
                    _CharacterGap = 1.35;
                }
                // それ以外の場合
                else
                {
                    _CharacterGap = value;
                }
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(CharacterGap));
            }
        }
        /// <summary>
        /// バーコードタイプアクセサ
        /// </summary>
        public BarcodeKind SelectedBarcodeKind
        {
            get
            {
                return _SelectedBarcodeKind;
            }
            set
            {
                // There is no range check. MainWindow casts the combo index into this property, so
                // -1 is stored when nothing is selected.
                _SelectedBarcodeKind = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(SelectedBarcodeKind));
            }
        }
        /// <summary>
        /// バーコード文字列アクセサ
        /// </summary>
        public string BarcodeText
        {
            get
            {
                return _BarcodeText;
            }
            set
            {
                // Stored as given with no validation. BtnExecute_Click passes it to BarcodeParam
                // unchecked, and empty text comes back from generation as NoCharactersSpecified.
                _BarcodeText = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(BarcodeText));
            }
        }
        /// <summary>
        /// バーコードファイル名アクセサ
        /// </summary>
        public string BarcodeFileName
        {
            get
            {
                return _BarcodeFileName;
            }
            set
            {
                // MainWindow's constructor sets this to the default file name. Like the other
                // strings, it is not validated here.
                _BarcodeFileName = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(BarcodeFileName));
            }
        }
        /// <summary>
        /// バーコード拡張子アクセサ
        /// </summary>
        public string BarcodeExtension
        {
            get
            {
                return _BarcodeExtension;
            }
            set
            {
                _BarcodeExtension = value;
                // プロパティ変更通知
                this.RaisePropertyChanged(nameof(BarcodeExtension));
            }
        }
    }
}
