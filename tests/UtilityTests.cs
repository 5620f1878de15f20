/*
 * Checks three GTFlow helpers against fixed inputs: the signature text MethodInfoUtils builds for
 * a generic method with an optional parameter, FileUtils.TryReadAllText on an existing and a
 * missing file, and SoundBankUtils.GetMemoryPtr across lengths 1 to 32.
 */
using System.Runtime.InteropServices;
using GTFlow.Core.Utilities;
using GTFlow.Utilities;

namespace GTFlow.Tests;

public class UtilityTests {

    /// <summary>
    /// Used only as a reflection target; its generic parameter and optional int shape the expected
    /// signature string.
    /// </summary>
    public static string Sample<T>(int count = 0) => null;

    [Fact]
    public void MethodInfoToStringWritesTheSignature()
        => Assert.Equal("| System.String Sample<T,>(System.Int32? count, )", MethodInfoUtils.ToString(typeof(UtilityTests).GetMethod(nameof(Sample))));

    [Fact]
    public void TryReadAllTextGivesTheTextOrTheException() {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "text");
        Assert.True(FileUtils.TryReadAllText(path, out var text, out var exception));
        Assert.Equal(("text", null), (text, exception));
        Assert.False(FileUtils.TryReadAllText(path + ".missing", out _, out exception));
        Assert.IsType<FileNotFoundException>(exception);
    }

    [Fact]
    public void GetMemoryPtrGivesTheBytesAlignedTo16() {
        var keptInPlace = new HashSet<bool>();
        for (int length = 1; length <= 32; length++) {
            byte[] bytes = Enumerable.Range(1, length).Select(i => (byte)i).ToArray();
            Assert.True(SoundBankUtils.GetMemoryPtr(bytes, out var ptr, out uint size));
            var copy = new byte[size];
            Marshal.Copy(ptr, copy, 0, copy.Length);
            Assert.Equal(0, ptr % 16);
            Assert.Equal(bytes, copy);
            keptInPlace.Add(ptr == Marshal.UnsafeAddrOfPinnedArrayElement(bytes, 0));
        }
        // Both outcomes must occur across the lengths: some arrays are used in place and others
        // are copied to an aligned buffer.
        Assert.Equal(2, keptInPlace.Count);
    }
}
