/*
 * Checks Code 128 output in two ways. Marked-up text goes through GenerateBarcode to a PNG, and
 * the external zbarimg tool decodes that image back to plain text for comparison. A Set C input is
 * also checked against its exact bar-width pattern, including a hand-computed checksum. The brace
 * tokens pick the start set, switch or shift sets, or insert a control character.
 */
using System.Diagnostics;
using System.IO;
using GenerateBarcodes;
using Xunit;

namespace BarcodeTests
{
    public class Code128Tests
    {
        [Theory]
        [InlineData("{STARTA}AB{CODEB}cd{CODEC}1234{codea}EF", "ABcd1234EF")]
        [InlineData("{STARTA}A{SHIFT}b{CR}", "Ab\r")]
        [InlineData("{STARTB}ab{SHIFT}{CR}cd", "ab\rcd")]
        [InlineData("{STARTB}a\\b|c`d", "a\\b|c`d")]
        public void EncodesTextThatReadsBack(string text, string expected)
        {
            BarcodeParam para = GenerateBarcodeTests.Param(BarcodeKind.Code128, text, "code128", "png");
            Assert.Equal(BarcodeErrTypes.BarcodeSuccess, new GenerateBarcode(para).GenerateBarcodeMain());

            // The quiet, raw mode prints only the decoded data and a newline, which is why the
            // comparison appends "\n".
            var start = new ProcessStartInfo("zbarimg", "-q --raw \"" + Path.Combine(para.BarcodeFilePath, para.BarcodeFileName) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process zbarimg = Process.Start(start))
            {
                // Reading all output before waiting keeps a full output pipe from stalling the
                // child while this test waits for it to exit.
                string read = zbarimg.StandardOutput.ReadToEnd();
                zbarimg.WaitForExit();
                Assert.Equal(expected + "\n", read);
            }
        }

        [Fact]
        public void ChecksumOfSetCPairs()
        {
            // 105 + 12 × 1 + 34 × 2 = 185, and 185 mod 103 = 82.
            string pattern;
            Assert.Equal(BarcodeErrTypes.BarcodeSuccess, new Code128Param().GetCodePattern("{STARTC}1234", out pattern));
            // The pattern holds the Set C start, the pairs 12 and 34, checksum 82 and the
            // seven-width stop.
            Assert.Equal("211232" + "112232" + "131123" + "121241" + "2331112", pattern);
        }
    }
}
