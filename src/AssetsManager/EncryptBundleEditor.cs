/*
 * XORs the first _len bytes of a buffer in place with the key's characters, repeating the key as
 * needed; running it twice restores the data.
 */
using System;

namespace AssetsManager
{
    public class EncryptBundleEditor
    {
        public static string secret = "YOUR_BUNDLE_KEY";
        public static void packXor(byte[] _data, int _len, String _pstr)
        {
            int l = _len;
            int j = 0;
            for (int i = 0; i < l; i++)
            {
                if (j >= _pstr.Length)
                    j = 0;
                _data[i] ^= (byte)_pstr[j++];
            }
        }
    }
}
