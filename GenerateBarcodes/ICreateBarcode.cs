///******************************************************************************************************
/// PG名      : ICreateBarcode
/// プロジェクト : バーコード画像ファイル作成処理
/// インタフェース名 : ICreateBarcode
/// 概要       : バーコード生成用インタフェース
///******************************************************************************************************
namespace GenerateBarcodes
{
    /// <summary>
    /// バーコード生成用インタフェース
    /// </summary>
    interface ICreateBarcode
    {
        /// <summary>
        /// インタフェースメソッド
        /// </summary>
        BarcodeErrTypes CreateBarcode(BarcodeParam myParam);

        /// <summary>
        /// インタフェースメソッド
        /// </summary>
        BarcodeErrTypes IsMatchBarcodeText(string moji, int barKind);
        /// <summary>
        /// Implementations dispose their drawing resources here.
        /// </summary>
        void FinishCreateBarcode();
    }
}
