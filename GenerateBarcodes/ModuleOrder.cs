///******************************************************************************************************
/// PG名      : ModuleOrder
/// プロジェクト : バーコード画像ファイル作成処理
/// クラス名  : ModuleOrder
/// 概要       : バーコードのイメージ
///******************************************************************************************************
namespace GenerateBarcodes
{
    /// <summary>
    /// Enum.GetValues returns these members in declaration order, which is the left-to-right order
    /// in which both JAN drawing methods lay out the bars.
    /// </summary>
    public enum ModuleOrder
    {
        LeftBar,
        LeftCharacter,
        CenterBar,
        RightCharacter,
        RightBar
    }
}
