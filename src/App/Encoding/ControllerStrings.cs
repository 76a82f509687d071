/*
 * Maps integer ids to text stored in encoded form in a 19-slot table and caches the decoded
 * strings. An id is XORed with a fixed constant to find its slot, and a filled slot is returned
 * directly. An empty slot is filled by Decode, which XORs each character of the slot's literal
 * with a key the static constructor derives from the executing assembly's public key token. The
 * key is built once for the type, before any lookup.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.Presentation;
using ImageGear.ART;
using ImageGear.Windows.Controls;
namespace App.Encoding
{
    sealed class ControllerStrings
    {
        private static readonly char[] key;
        private static readonly string[] cache;

        internal static string DecodeString(int id)
        {
            // Ids must map to 0 through 18, matching the switch cases and the cache size; anything
            // else throws IndexOutOfRangeException at the cache access.
            int index = id ^ 350159593;
            string cached;
            if ((cached = cache[index]) != null)
                return cached;

            // A decoded empty string is still non-null, so it is cached like any other result.
            return cache[index] = Decode(index, id);
        }

        private static string Decode(int index, int id)
        {
            string encoded = null;
            switch (index)
            {
                case 0: encoded = "ඐڱ"; break;
                case 1: encoded = ""; break;
                case 2: encoded = ""; break;
                case 3: encoded = ""; break;
                case 4: encoded = ""; break;
                case 5: encoded = "\u0B80\u0007૮ഏࣥ"; break;
                case 6: encoded = "ഴ"; break;
                case 7: encoded = "૬ഛ࣭ී"; break;
                case 8: encoded = "ෆڕ୍\u0BA5"; break;
                case 9: encoded = ""; break;
                case 10: encoded = ""; break;
                case 11: encoded = ""; break;
                case 12: encoded = ""; break;
                case 13: encoded = ""; break;
                case 14: encoded = "ഽࣲීڜୖ"; break;
                case 15: encoded = "૫ഔ"; break;
                case 16: encoded = "ෛڔ"; break;
                case 17: encoded = "࣫ෛ"; break;
                case 18: encoded = ""; break;
            }
            char[] decoded = new char[encoded.Length];
            var keyChars = ControllerStrings.key;
            int keyLength = keyChars.Length;
            for (int i = 0; i < decoded.Length; ++i)
            {
                // Decoding is a plain XOR, so applying the same key positions to the output would
                // give back the literal.
                decoded[i] = (char)(encoded[i] ^ keyChars[(i + id) % keyLength]);
            }
            return new string(decoded);
        }

        static ControllerStrings()
        {
            var token = System.Reflection.Assembly.GetExecutingAssembly().GetName()
                .GetPublicKeyToken();
            ControllerStrings.key = new char[token.Length];
            for (int i = 0; i < token.Length; ++i)
                ControllerStrings.key[i] = (char)(token[i] ^ token[i] << 4);
            cache = new string[19];
        }
    }
}
