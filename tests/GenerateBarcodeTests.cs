/*
 * Runs whole barcode generations and checks what they return. It covers the file name and image
 * format actually written, JAN and Code 39 check characters, how Code 39 character gaps change
 * image width, and the error code for each kind of bad input. Every case builds its parameters
 * with Param, so all output lands in one shared temporary directory that the Code 128 tests also
 * use. Tests that need to look at the image read it back from disk through System.Drawing.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GenerateBarcodes;
using Xunit;

// The library writes one fixed temporary file beside its assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BarcodeTests
{
    public class GenerateBarcodeTests
    {
        /// <summary>
        /// Creates the shared directory if it is missing and fixes every other constructor
        /// argument, so cases differ only in kind, text, name and extension.
        /// </summary>
        internal static BarcodeParam Param(BarcodeKind kind, string text, string name = "test", string ext = "bmp")
        {
            string dir = Path.Combine(Path.GetTempPath(), "barcode-tests");
            Directory.CreateDirectory(dir);
            return new BarcodeParam(text, dir, kind, false, false, false, 11, 0.25, name, ext);
        }

        /// <summary>
        /// Here the written name takes the extension of the format really saved. "jpeg" becomes
        /// ".jpg", "gif" falls back to a bitmap, and an extension already in the name ("jan13.bmp")
        /// is replaced.
        /// </summary>
        [Theory]
        [InlineData(BarcodeKind.Jan13, "490175041295", "jan13.bmp", "png", "jan13.png")]
        [InlineData(BarcodeKind.Jan8, "4901234", "jan8", "jpeg", "jan8.jpg")]
        [InlineData(BarcodeKind.Code39, "012345ABCDEFG", "code39", "gif", "code39.bmp")]
        public void WritesImageUnderNameWithFormatExtension(BarcodeKind kind, string text, string name, string ext, string written)
        {
            BarcodeParam para = Param(kind, text, name, ext);
            string path = Path.Combine(para.BarcodeFilePath, written);
            // Deleting first means the load below can only succeed on a file written by this run.
            // File.Delete does nothing when the file is absent.
            File.Delete(path);

            Assert.Equal(BarcodeErrTypes.BarcodeSuccess, new GenerateBarcode(para).GenerateBarcodeMain());
            // GenerateBarcodeMain rewrites BarcodeFileName on the passed parameter, so the name is
            // read back from it.
            Assert.Equal(written, para.BarcodeFileName);
            using (var image = Image.FromFile(path))
            {
                // Anything other than png or jpeg, here gif, is expected as a bitmap.
                var format = ext == "png" ? ImageFormat.Png : ext == "jpeg" ? ImageFormat.Jpeg : ImageFormat.Bmp;
                Assert.Equal(format.Guid, image.RawFormat.Guid);
            }
        }

        [Fact]
        public void JanDrawerDrawsAgain()
        {
            // One drawer instance is reused for two different kinds, so anything left over from
            // the first call must not break the second.
            var drawer = new CreateJANBarcode();
            Assert.Equal(BarcodeErrTypes.BarcodeSuccess, drawer.CreateBarcode(Param(BarcodeKind.Jan13, "490175041295")));
            Assert.Equal(BarcodeErrTypes.BarcodeSuccess, drawer.CreateBarcode(Param(BarcodeKind.Jan8, "4901234")));
        }

        [Fact]
        public void CheckDigits()
        {
            int digit;
            // Weights 1 and 3 alternate from the left: 4+27+0+3+7+15+0+12+1+6+9+15 = 99, and 10 −
            // 9 = 1.
            Assert.True(new JanParam().GetCheckDigit("490175041295", out digit));
            Assert.Equal(1, digit);
            // For eight digits the weights start at 3: 12+9+0+1+6+3+12 = 43, giving 10 − 3 = 7.
            Assert.True(new JanParam().GetCheckDigit("4901234", out digit));
            Assert.Equal(7, digit);
            string character;
            // The Code 39 values 0–5 and A–G sum to 15 + 91 = 106, and 106 mod 43 = 20, which is
            // K.
            Assert.True(new Code39Param().GetCheckDigit("012345ABCDEFG", out character));
            Assert.Equal("K", character);
        }

        [Fact]
        public void Code39GapWidensImage()
        {
            // "*AB*": 100 px quiet zones, 4 × 150 px characters and 3 gaps, reduced to a quarter.
            Assert.Equal((800 + 3 * 10) / 4, Code39Width(0.25));
            Assert.Equal((800 + 3 * 40) / 4, Code39Width(1));
        }

        private static int Code39Width(double gap)
        {
            BarcodeParam para = Param(BarcodeKind.Code39, "AB", "gap", "png");
            // The gap is set after Param, so it is the only setting that differs between the two
            // calls.
            para.CharacterGap = gap;
            Assert.Equal(BarcodeErrTypes.BarcodeSuccess, new GenerateBarcode(para).GenerateBarcodeMain());
            using (var image = Image.FromFile(Path.Combine(para.BarcodeFilePath, para.BarcodeFileName)))
            {
                return image.Width;
            }
        }

        [Fact]
        public void NullParameterIsRefused()
        {
            Assert.Equal(BarcodeErrTypes.BarcodeParameterIsNull, new GenerateBarcode(null).GenerateBarcodeMain());
        }

        /// <summary>
        /// Each case breaks one rule: empty text, a non-digit, a wrong JAN length, lowercase in
        /// Code 39, 51 characters, Code 128 without a start code, an unpaired Set C digit,
        /// lowercase in Set A, and a kind GenerateBarcode does not draw.
        /// </summary>
        [Theory]
        [InlineData(BarcodeKind.Jan13, "", BarcodeErrTypes.NoCharactersSpecified)]
        [InlineData(BarcodeKind.Jan13, "49017504129A", BarcodeErrTypes.NonNumericValueSet)]
        [InlineData(BarcodeKind.Jan13, "4901750412", BarcodeErrTypes.InvalidNumberOfDigits)]
        [InlineData(BarcodeKind.Jan8, "490123", BarcodeErrTypes.InvalidNumberOfDigits)]
        [InlineData(BarcodeKind.Code39, "abc", BarcodeErrTypes.NonTargetCharacterSpecified)]
        [InlineData(BarcodeKind.Code39, "ABCDEFGHIJABCDEFGHIJABCDEFGHIJABCDEFGHIJABCDEFGHIJA", BarcodeErrTypes.CharacterLimitIs50)]
        [InlineData(BarcodeKind.Code128, "ABCDEFGHIJ", BarcodeErrTypes.StartCodeNotBeDetected)]
        [InlineData(BarcodeKind.Code128, "{STARTC}123", BarcodeErrTypes.NextOneCharacterFailure)]
        [InlineData(BarcodeKind.Code128, "{STARTA}abc", BarcodeErrTypes.OneDataCharacterFailure)]
        [InlineData(BarcodeKind.Merge, "ABC", BarcodeErrTypes.InvalidBarcodeType)]
        public void InvalidTextIsRefused(BarcodeKind kind, string text, BarcodeErrTypes expected)
        {
            Assert.Equal(expected, new GenerateBarcode(Param(kind, text)).GenerateBarcodeMain());
        }
    }
}
