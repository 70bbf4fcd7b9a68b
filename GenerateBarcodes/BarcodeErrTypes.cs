///******************************************************************************************************
/// PG名      : BarcodeErrTypes
/// プロジェクト : バーコード画像ファイル作成処理
/// クラス名  : BarcodeErrTypes
/// 概要       : バーコード用エラー値
///******************************************************************************************************
namespace GenerateBarcodes
{
    /// <summary>
    /// バーコード関連のエラー値
    /// </summary>
    public enum BarcodeErrTypes
    {
        BarcodeParameterIsNull,
        InvalidBarcodeType,
        /// <summary>
        /// Returned by CreateBarcode when GetCheckDigit rejects the text.
        /// </summary>
        FailureCheckdigitCreation,
        /// <summary>
        /// Returned by CreateBarcode when DrawBarcode or DrawBarcode_Short reports false.
        /// </summary>
        FailureCreateBarcode,
        NoCharactersSpecified,
        InvalidNumberOfDigits,
        NonNumericValueSet,
        NonTargetCharacterSpecified,
        CharacterLimitIs50,
        StartCodeNotBeDetected,
        OneDataCharacterFailure,
        NextOneCharacterFailure,
        FailureBarcodeImageOutput,
        /// <summary>
        /// Returned when CreateBarcode catches an exception.
        /// </summary>
        UnKnownErrorOccurred,
        /// <summary>
        /// Success is the last member, so its value is 14, not 0.
        /// </summary>
        BarcodeSuccess
    }
}
