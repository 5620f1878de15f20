// Stand-in for Wwise's AkSoundEngine, the game's sound engine (no sound): it checks a SoundBank in memory and reads its id.
using System.Buffers.Binary;
using System.Runtime.InteropServices;
using System.Text;

public enum AKRESULT { AK_Success = 1, AK_Fail = 2 }

public static class AkSoundEngine {
    public static AKRESULT LoadBank(IntPtr inMemoryBankPtr, uint inMemoryBankSize, out uint out_bankID) {
        out_bankID = 0;
        if (inMemoryBankPtr.ToInt64() % 16 != 0 || inMemoryBankSize < 16) return AKRESULT.AK_Fail;

        var bank = new byte[inMemoryBankSize];
        Marshal.Copy(inMemoryBankPtr, bank, 0, bank.Length);
        if (Encoding.ASCII.GetString(bank, 0, 4) != "BKHD") return AKRESULT.AK_Fail;

        // This only reads the id, whereas Wwise loads the bank.
        out_bankID = BinaryPrimitives.ReadUInt32LittleEndian(bank.AsSpan(12));
        Console.WriteLine($"AkSoundEngine: loaded SoundBank {out_bankID}");
        return AKRESULT.AK_Success;
    }
}
