/*
 * Provides decoded strings for numeric ids from a 30-entry encoded table. DecodeString XORs the id
 * with a constant to get the slot and returns any string already stored there; otherwise Decode
 * builds the string and it is stored. Decode selects the literal for the slot and XORs each
 * character with a rotating key. The static constructor prepares that key from the executing
 * assembly's public key token before the first lookup.
 */
using System.Windows;
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.Presentation;
using ImageGear.ART;
using ImageGear.Windows.Controls;
namespace AnnotationViews
{
    sealed class ShapeStrings
    {
        private static readonly char[] key;
        private static readonly string[] cache;

        internal static string DecodeString(int id)
        {
            // Valid ids give slots 0 to 29, e.g. 350159593 itself gives slot 0; any other id
            // throws on the cache access.
            int index = id ^ 350159593;
            string cached;
            if ((cached = cache[index]) != null)
                return cached;

            // The assignment expression yields the stored string, so the first call and later
            // cached calls return the same instance.
            return cache[index] = Decode(index, id);
        }

        private static string Decode(int index, int id)
        {
            string encoded = null;
            switch (index)
            {
                case 0: encoded = "ආڡ"; break;
                case 1: encoded = ""; break;
                case 2: encoded = "\u0B7F"; break;
                case 3: encoded = "ګ"; break;
                case 4: encoded = ""; break;
                case 5: encoded = ""; break;
                case 6: encoded = ""; break;
                case 7: encoded = "\u0ACEഓ࣮ී"; break;
                case 8: encoded = ""; break;
                case 9: encoded = ""; break;
                case 10: encoded = "ଝலF"; break;
                case 11: encoded = ""; break;
                case 12: encoded = ""; break;
                case 13: encoded = "௶6૰കࣰීڋୌி\u0003૱"; break;
                case 14: encoded = ""; break;
                case 15: encoded = ""; break;
                case 16: encoded = "ෂځୌ"; break;
                case 17: encoded = "ࣖ\u0DD7ڕ୍ள"; break;
                case 18: encoded = ""; break;
                case 19: encoded = ""; break;
                case 20: encoded = "("; break;
                case 21: encoded = "ஃ\u0008૫എ"; break;
                case 22: encoded = ""; break;
                case 23: encoded = ""; break;
                case 24: encoded = ""; break;
                case 25: encoded = "ࣆ\u0D84"; break;
                case 26: encoded = "ୈம"; break;
                case 27: encoded = "ٌ୕"; break;
                case 28: encoded = "\u0002૩ഗ"; break;
                case 29: encoded = ""; break;
            }
            char[] decoded = new char[encoded.Length];
            var keyChars = key;
            int keyLength = keyChars.Length;
            for (int i = 0; i < decoded.Length; ++i)
            {
                // Character i uses key position (i + id) mod key length, so the key starts at an
                // offset set by the id and wraps around; a literal of length n uses n consecutive
                // positions.
                decoded[i] = (char)(encoded[i] ^ keyChars[(i + id) % keyLength]);
            }
            return new string(decoded);
        }

        static ShapeStrings()
        {
            var token = System.Reflection.Assembly.GetExecutingAssembly().GetName()
                .GetPublicKeyToken();
            key = new char[token.Length];
            // The shift is applied before the XOR, so a key char can exceed a byte: byte 0x0F
            // gives 0x0F ^ 0xF0 = 0xFF, and byte 0x10 gives 0x10 ^ 0x100 = 0x110.
            for (int i = 0; i < token.Length; ++i)
                key[i] = (char)(token[i] ^ token[i] << 4);
            // Sized to match cases 0 to 29 of the switch.
            cache = new string[30];
        }
    }
}
