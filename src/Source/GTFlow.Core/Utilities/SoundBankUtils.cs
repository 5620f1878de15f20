/*
 * Loads Wwise sound banks into AkSoundEngine. Each *.bnk file in the top folder is read into
 * memory and pinned, moved to a 16-byte aligned address if needed, then passed to LoadBank by
 * pointer. A failure is logged for that file and the rest continue. The bank ids are discarded.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace GTFlow.Core.Utilities;

public static class SoundBankUtils {

    public static void LoadBanksInDir(string dirPath) {
        var bankPaths = FindBanksInDir(dirPath);
        foreach (var bankPath in bankPaths) {
            if (!LoadFromFile(bankPath, out _)) {
                Entry.Log.LogError($"Failed to load SoundBank {bankPath}");
                continue;
            }
        }
    }

    public static string[] FindBanksInDir(string dirPath) 
        => Directory.GetFiles(dirPath, "*.bnk");
    
    public static bool LoadFromFile(string path, out uint bankId) {
        bankId = 0;

        // A missing file returns false with id 0. ReadAllBytes errors are not caught here.
        if (!File.Exists(path)) return false;

        byte[] bytes = File.ReadAllBytes(path);

        return LoadFromBytes(bytes, out bankId);
    }
    public static bool LoadFromBytes(byte[] bytes, out uint bankId) {

        bankId = 0;
        if (!GetMemoryPtr(bytes, out var ptr, out uint size))
            return false;

        // Only AK_Success counts; any other AKRESULT returns false with whatever id LoadBank
        // wrote.
        return AkSoundEngine.LoadBank(ptr, size, out bankId) == AKRESULT.AK_Success;

    }

    public static bool GetMemoryPtr(byte[] bytes, out IntPtr ptr, out uint size) {
        try {

            size = 0;
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            ptr = handle.AddrOfPinnedObject();
            size = (uint)bytes.Length;

            const long align = 16;
            const long modulo = align - 1;

            // If the address is unaligned, the data is copied into a pinned array 16 bytes longer,
            // so an aligned start inside it always leaves room for every byte.
            if (ptr.ToInt64() % align != 0) {
                var bytePadded = new byte[bytes.Length + align];
                var bigHandle = GCHandle.Alloc(bytePadded, GCHandleType.Pinned);
                IntPtr aligned = bigHandle.AddrOfPinnedObject();
                int offset = 0;
                if (aligned.ToInt64() % align != 0) {
                    // Rounds up to the next multiple of 16, with + binding tighter than &: 0x1008
                    // + 15 = 0x1017, & ~15 = 0x1010, so the offset is 8.
                    aligned = new(aligned.ToInt64() + modulo & ~modulo);
                    offset = (int)(aligned.ToInt64() - bigHandle.AddrOfPinnedObject().ToInt64());
                }

                Array.Copy(bytes, 0, bytePadded, offset, bytes.Length);
                ptr = aligned;

                // The original array is unpinned. The padded one stays pinned because bigHandle is
                // never freed, so the pointer returned keeps addressing the copied data.
                handle.Free();
                handle = bigHandle;
            }

            return true;
        } catch (Exception) {
            size = 0;
            ptr = default;
            return false;
        }
    }
}
