/*
 * Generates sample barcode image files through the GenerateBarcodes library. Four groups of sample
 * strings (JAN-13, JAN-8, Code 39, Code 128) run in that order through one GenerateBarcode
 * instance. All iterations share a single BarcodeParam object: each one overwrites its kind, file
 * name and text, passes it to SetBarcodeParam, and only then calls GenerateBarcodeMain. The first
 * non-success result is turned into a bilingual message by GetMessage, written to trace output and
 * the console, and ends the program after a key press.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GenerateBarcodes;

namespace BarcodeCSharpSample {
    /// <summary>
    /// Console entry point; it keeps no state beyond the locals inside Main.
    /// </summary>
    internal class Program {

        #region メインメソッド
        /// <summary>
        /// メインメソッド
        /// </summary>
        /// <param name="args">コマンドライン引数配列</param>
        private static void Main(string[] args) {
            /* 出力サンプル(JANコード13桁)  */
            List<string> jan13BarcodeTexts = new List<string>();
            // Each JAN-13 sample has 12 digits, matching the 12-or-7-digit rule in the
            // InvalidNumberOfDigits message; the check-digit flag in the parameters below is set
            // to true.
            jan13BarcodeTexts.Add("490175041295");
            jan13BarcodeTexts.Add("453171407022");
            jan13BarcodeTexts.Add("496988726825");
            jan13BarcodeTexts.Add("451460330781");

            /* 出力サンプル(JANコード8桁)  */
            List<string> jan8BarcodeTexts = new List<string>();
            // Each JAN-8 sample has 7 digits, the other length that the same rule allows.
            jan8BarcodeTexts.Add("4901234");
            jan8BarcodeTexts.Add("4996871");
            jan8BarcodeTexts.Add("4900000");
            jan8BarcodeTexts.Add("4946122");

            /* 出力サンプル(コード39) */
            List<string> code39BarcodeTexts = new List<string>();
            // These Code 39 samples use only digits, capital letters, space and the symbols / + %
            // - . , and the longest (13 characters) is far below the 50-character limit named by
            // CharacterLimitIs50.
            code39BarcodeTexts.Add("012345ABCDEFG");
            code39BarcodeTexts.Add("MNOPQRSTU");
            code39BarcodeTexts.Add("XYZ/+% -.");
            code39BarcodeTexts.Add("1 2 3 4 5 6");

            /* 出力サンプル(コード128) */
            List<string> code128BarcodeTexts = new List<string>();
            // Every Code 128 sample opens with a brace token, because the StartCodeNotBeDetected
            // message requires a start code first; the samples mix the letter case of such tokens,
            // as in {STARTB}, {startb} and {StartB}.
            code128BarcodeTexts.Add("{STARTA}987{ACK}{NAK}{SHIFT}XYZ[^_]");
            code128BarcodeTexts.Add("{startb}appleAPPLE{COdeA}{SHIFT}(#$%&)CDA");
            code128BarcodeTexts.Add("{STARTB}{:;<=>?@}{SP}StartB");
            code128BarcodeTexts.Add("{STARTB}Windows(001)-987{CODEA}*AB");
            code128BarcodeTexts.Add("{StartA}!\"#$%&'(*+,-.){sp}{Codeb}12ab");
            code128BarcodeTexts.Add("{starta}FABRIKAM-WORKS123(.,/!)");    // 直接アルファベット文字列指定
            code128BarcodeTexts.Add("{startc}9865432109{codeb}codeB{SP} {1}");
            code128BarcodeTexts.Add("{startb}~<StartB>{CodeA}{Codeb}barcode");

            /* バーコード作成パラメータ */
            BarcodeParam BarcodeParameter = new BarcodeParam(
              "00000000",                                              // 左印刷位置Noフォーマット文字列(ユーザ指定値)
              Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),    // 出力先ディレクトリ
              BarcodeKind.Jan13,                                // バーコード種別(BarcodeKind列挙型指定)
              true,                                               // チェックデジット
              true,                                               // テキスト出力({true｜false})
              true,                                               // バー高さ指定
              11.0,
              1.0,
              "sample",                                           // 出力ファイル名サフィックス
              "bmp"                                               // 出力ファイル拡張子
            );

            /* ジェネレータ作成 */
            GenerateBarcode generator = new GenerateBarcode(BarcodeParameter);

            /* JANコード13桁 */
            int iLeftPositionNo = 1;
            // The position counter is not reset between groups, so file numbers run on across all
            // four loops: the 20 samples become 01 through 20.
            foreach (string barcodeText in jan13BarcodeTexts) {
                /* 画像出力パラメータ構造体作成 */
                BarcodeParameter.SelectedBarcodeKind = BarcodeKind.Jan13;    // バーコード種別
                // The "00" format pads to at least two digits, so the first sample gets
                // "01-sample(jan13)"; a number above 99 would print with three digits.
                BarcodeParameter.BarcodeFileName = iLeftPositionNo.ToString("00") + "-sample(jan13)";  // 出力ファイル名(ユーザ指定値)
                BarcodeParameter.BarcodeText = barcodeText;    // JANコードデータ

                /* パラメータのセット */
                generator.SetBarcodeParam(BarcodeParameter);

                //? メイン処理
                BarcodeErrTypes errType = generator.GenerateBarcodeMain();
                // Any result other than BarcodeSuccess stops the whole run, so the remaining
                // samples, including every later group, are never attempted.
                if (errType != BarcodeErrTypes.BarcodeSuccess) {
                    // The same text goes to the trace listeners and to the console, where the
                    // key-press prompt is appended on a new line.
                    System.Diagnostics.Trace.WriteLine(GetMessage(errType));
                    Console.WriteLine(GetMessage(errType) + "\r\nPress Any Key!!");
                    // ReadKey keeps the console open until a key is pressed, so the message can be
                    // read before Main returns.
                    Console.ReadKey();
                    return;
                }

                // The counter advances only after a successful generation, so numbering has no
                // gaps up to any failure.
                iLeftPositionNo++;
            }

            /* JANコード8桁 */
            foreach (string barcodeText in jan8BarcodeTexts) {
                /* 画像出力パラメータ構造体作成 */
                BarcodeParameter.SelectedBarcodeKind = BarcodeKind.Jan8;    // バーコード種別
                // Numbering continues from the JAN-13 loop, so the first JAN-8 file is
                // "05-sample(jan8)".
                BarcodeParameter.BarcodeFileName = iLeftPositionNo.ToString("00") + "-sample(jan8)";  // 出力ファイル名(ユーザ指定値)
                BarcodeParameter.BarcodeText = barcodeText;    // JANコードデータ

                /* パラメータのセット */
                generator.SetBarcodeParam(BarcodeParameter);

                //? メイン処理
                BarcodeErrTypes errType = generator.GenerateBarcodeMain();
                // Same stop-on-first-failure handling as the JAN-13 group.
                if (errType != BarcodeErrTypes.BarcodeSuccess) {
                    System.Diagnostics.Trace.WriteLine(GetMessage(errType));
                    Console.WriteLine(GetMessage(errType) + "\r\nPress Any Key!!");
                    Console.ReadKey();
                    return;
                }

                iLeftPositionNo++;
            }

            /* コード39 */
            foreach (string barcodeText in code39BarcodeTexts) {
                /* 画像出力パラメータ構造体作成 */
                BarcodeParameter.SelectedBarcodeKind = BarcodeKind.Code39;    // バーコード種別
                // Code 39 files take numbers 09 through 12, for example "09-sample(code39)".
                BarcodeParameter.BarcodeFileName = iLeftPositionNo.ToString("00") + "-sample(code39)";  // 出力ファイル名(ユーザ指定値)
                BarcodeParameter.BarcodeText = barcodeText;    // バーコードデータ

                /* パラメータのセット */
                generator.SetBarcodeParam(BarcodeParameter);

                //? メイン処理
                BarcodeErrTypes errType = generator.GenerateBarcodeMain();
                // Same stop-on-first-failure handling as the earlier groups.
                if (errType != BarcodeErrTypes.BarcodeSuccess) {
                    System.Diagnostics.Trace.WriteLine(GetMessage(errType));
                    Console.WriteLine(GetMessage(errType) + "\r\nPress Any Key!!");
                    Console.ReadKey();
                    return;
                }

                iLeftPositionNo++;
            }

            /* コード128 */
            foreach (string barcodeText in code128BarcodeTexts) {
                /* 画像出力パラメータ構造体作成 */
                BarcodeParameter.SelectedBarcodeKind = BarcodeKind.Code128;    // バーコード種別
                // Code 128 files take numbers 13 through 20, for example "13-sample(code128)".
                BarcodeParameter.BarcodeFileName = iLeftPositionNo.ToString("00") + "-sample(code128)";  // 出力ファイル名(ユーザ指定値)
                BarcodeParameter.BarcodeText = barcodeText;    // バーコードデータ

                /* パラメータのセット */
                generator.SetBarcodeParam(BarcodeParameter);

                //? メイン処理
                BarcodeErrTypes errType = generator.GenerateBarcodeMain();
                // A failure here leaves the remaining Code 128 samples unprocessed, and nothing is
                // printed on success.
                if (errType != BarcodeErrTypes.BarcodeSuccess) {
                    System.Diagnostics.Trace.WriteLine(GetMessage(errType));
                    Console.WriteLine(GetMessage(errType) + "\r\nPress Any Key!!");
                    Console.ReadKey();
                    return;
                }

                iLeftPositionNo++;
            }
        }
        #endregion

        #region エラーメッセージ取得
        /// <summary>
        /// エラーメッセージ取得
        /// </summary>
        /// <param name="errType">エラー種別</param>
        /// <returns>エラーメッセージ</returns>
        private static string GetMessage(BarcodeErrTypes errType) {
            // Maps each BarcodeErrTypes value to an English line and a Japanese line joined by
            // CRLF. Main adds its own prompt after another CRLF, so a failure prints three console
            // lines.
            switch (errType) {
                case BarcodeErrTypes.BarcodeParameterIsNull:
                    return "Barcode parameter is Null.\r\nバーコードパラメータが未設定です";

                case BarcodeErrTypes.InvalidBarcodeType:
                    return "Barcode type not recognized.\r\n認識できないバーコードタイプです";

                case BarcodeErrTypes.FailureCheckdigitCreation:
                    return "Check digit could not be calculated.\r\nチェックディジットの計算ができませんでした";

                case BarcodeErrTypes.FailureCreateBarcode:
                    return "Barcode image creation failed.\r\nバーコードイメージ作成に失敗しました";

                case BarcodeErrTypes.NoCharactersSpecified:
                    return "Barcode target character is not set.\r\nバーコード文字列が未設定です";

                // The generator returns this for JAN text whose length is neither 12 nor 7; the
                // samples above keep to those lengths.
                case BarcodeErrTypes.InvalidNumberOfDigits:
                    return "Enter the JAN Code with 12 or 7 digits.\r\nJANコードは12桁または7桁が有効です";

                case BarcodeErrTypes.NonNumericValueSet:
                    return "JAN code is only for numeric values.\r\nJANコードで設定できるのは数値のみです";

                case BarcodeErrTypes.NonTargetCharacterSpecified:
                    return "A non-target character was specified in Code39.\r\nコード39の対象外の文字です";

                case BarcodeErrTypes.CharacterLimitIs50:
                    return "Enter Code39 within 50 digits.\r\nコード39は50文字以下で設定してください";

                case BarcodeErrTypes.StartCodeNotBeDetected:
                    return "Code128 must start with a start code.\r\nコード128でスタートコードが指定されていません";

                case BarcodeErrTypes.OneDataCharacterFailure:
                    return "Code128 character could not be obtained.\r\nコード128で指定文字が見つかりませんでした";

                case BarcodeErrTypes.NextOneCharacterFailure:
                    return "Code128 character pattern could not be obtained.\r\nコード128で指定文字パターンが見つかりませんでした";

                // This is separate from FailureCreateBarcode: one reports a failure to build the
                // image, the other a failure to write the image file.
                case BarcodeErrTypes.FailureBarcodeImageOutput:
                    return "Barcode image file output failed.\r\nバーコードイメージの出力に失敗しました";

                case BarcodeErrTypes.UnKnownErrorOccurred:
                    return "An unexpected error has occurred.\r\n予期しないエラーが発生しました";

                // The success value has a message too, even though Main calls GetMessage only
                // after a failure.
                case BarcodeErrTypes.BarcodeSuccess:
                    return "Successfully created barcode.\r\nバーコードイメージ作成が終了しました";
            }

            // Any value not listed in the switch gives an empty string, so the console would show
            // only a line break followed by the "Press Any Key!!" prompt.
            return string.Empty;
        }
        #endregion
    }
}
