/*
 * Turns an integer id into text held in an encoded table and caches each result. DecodeString maps
 * the id to a slot with a fixed XOR. It returns the string already in that slot, or else calls
 * Decode and stores what Decode returns. Decode picks the encoded literal for the slot and XORs
 * each character with a key that the static constructor builds once from the executing assembly's
 * public key token. The runtime runs that constructor before the first lookup.
 */
using ImageGear.Core;
using ImageGear.Presentation;
using ImageGear.ART;
using ImageGear.Windows.Controls;
namespace AnnotationViews
{
    sealed class AnnotatorStrings
    {
        private static readonly char[] key;
        private static readonly string[] cache;
                
        internal static string DecodeString(int id)
        {
            // Only ids whose XOR with the constant falls in 0 to 20 are valid; any other id makes
            // the cache access throw IndexOutOfRangeException. Valid ids differ from the constant
            // only in their low bits, so they are always large positive numbers.
            int index = id ^ 350159593;
            string cached;
            if ((cached = cache[index]) != null)
                return cached;

            return cache[index] = Decode(index, id);
        }

        private static string Decode(int index, int id)
        {
            string encoded = null;
            switch (index)
            {
                case 0: encoded = "ඐڑ"; break;
                case 1: encoded = ""; break;
                case 2: encoded = ""; break;
                case 3: encoded = ""; break;
                case 4: encoded = "%\u0AF7ഈࣶී"; break;
                case 5: encoded = ""; break;
                case 6: encoded = "ഖ\u08E2ේ"; break;
                case 7: encoded = ""; break;
                case 8: encoded = ""; break;
                case 9: encoded = ""; break;
                case 10: encoded = ""; break;
                case 11: encoded = ""; break;
                case 12: encoded = "("; break;
                case 13: encoded = "\u0BA6\n\u0AF7ഉ"; break;
                case 14: encoded = ""; break;
                case 15: encoded = ""; break;
                case 16: encoded = ""; break;
                case 17: encoded = "ࣂේڌଢ଼"; break;
                case 18: encoded = ""; break;
                case 19: encoded = "ڀଡ଼"; break;
                case 20: encoded = "\u0002૯"; break;
            }
            char[] decoded = new char[encoded.Length];
            var keyChars = key;
            int keyLength = keyChars.Length;
            for (int i = 0; i < decoded.Length; ++i)
            {
                // The key offset uses id rather than index, and since valid ids are positive, (i +
                // id) stays positive and the modulus always yields a valid key position; an empty
                // literal decodes to an empty string.
                decoded[i] = (char)(encoded[i] ^ keyChars[(i + id) % keyLength]);
            }
            return new string(decoded);
        }

        static AnnotatorStrings()
        {
            var token = System.Reflection.Assembly.GetExecutingAssembly().GetName()
                .GetPublicKeyToken();
            key = new char[token.Length];
            for (int i = 0; i < token.Length; ++i)
                key[i] = (char)(token[i] ^ token[i] << 4);
            // One slot per switch case, 21 in all, each null until its first decode.
            cache = new string[21];
        }
    }
}
