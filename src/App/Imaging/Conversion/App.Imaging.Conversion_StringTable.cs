/*
 * Maps an integer id to a string that is stored in the code as XOR-encoded characters and rebuilt
 * on first request. GetString turns the id into a table index by XOR with a fixed constant and
 * returns a cached result when one exists. Otherwise it picks the encoded text for that index and
 * XORs each character with a key character derived from the executing assembly's public key token.
 * The static constructor builds that key once before any lookup, and the cache array keeps each
 * decoded result so later calls with the same id skip the decoding.
 */
namespace App.Imaging.Conversion
{
    /// <summary>
    /// Holds only static state, so one key and one cache are shared by every caller in the process.
    /// </summary>
    internal sealed class StringTable
    {
        /// <summary>
        /// Cache of decoded strings, filled by <see cref="GetString(int)"/> on first use.
        /// </summary>
        static private readonly string[] cache = new string[130];
        
        /// <summary>
        /// Key symbols used by <see cref="GetString(int)"/> to decode the strings.
        /// </summary>
        static private readonly char[] symbols;

        /// <summary>
        /// Returns the decoded string for the corresponding index.
        /// </summary>
        static internal System.String GetString(int id)
        {
            // The id passed in is not the index itself: XOR with the constant recovers the index,
            // so a caller must pass the already-XORed value. Only ids whose XOR result falls in 0
            // through 129 map to a slot in the cache array.
            int index = id ^ 1120687521;
            string cached;
            // A non-null slot means this index was decoded before, so the stored string is
            // returned without using the key.
            if ((cached = cache[index]) != null)
            {
                return cached;
            }
            string blob;
            // Each case supplies the fixed encoded text for one index, matching the 130 slots of
            // the cache array.
            switch (index) {
                case 0: blob = ""; break;
                case 1: blob = ""; break;
                case 2: blob = ""; break;
                case 3: blob = ""; break;
                case 4: blob = "4૧ഉ࣯ේڌୌி\t૬ണ"; break;
                case 5: blob = ""; break;
                case 6: blob = "ഓࣦි"; break;
                case 7: blob = "ૺഗࣰ"; break;
                case 8: blob = "ෟڋ\u0b5a"; break;
                case 9: blob = "ࣧෆڊ"; break;
                case 10: blob = ""; break;
                case 11: blob = ""; break;
                case 12: blob = ""; break;
                case 13: blob = ""; break;
                case 14: blob = ""; break;
                case 15: blob = ""; break;
                case 16: blob = ""; break;
                case 17: blob = ""; break;
                case 18: blob = ""; break;
                case 19: blob = ""; break;
                case 20: blob = ""; break;
                case 21: blob = ""; break;
                case 22: blob = ""; break;
                case 23: blob = ""; break;
                case 24: blob = ""; break;
                case 25: blob = ""; break;
                case 26: blob = ""; break;
                case 27: blob = ""; break;
                case 28: blob = ""; break;
                case 29: blob = ""; break;
                case 30: blob = ""; break;
                case 31: blob = ""; break;
                case 32: blob = ""; break;
                case 33: blob = ""; break;
                case 34: blob = "୬ி\u0012૮ട"; break;
                case 35: blob = ""; break;
                case 36: blob = ""; break;
                case 37: blob = "\u0b9b\u0007૰ഝࣩෘ"; break;
                case 38: blob = ""; break;
                case 39: blob = ""; break;
                case 40: blob = ""; break;
                case 41: blob = ""; break;
                case 42: blob = ""; break;
                case 43: blob = ""; break;
                case 44: blob = ""; break;
                case 45: blob = ""; break;
                case 46: blob = ""; break;
                case 47: blob = ""; break;
                case 48: blob = ""; break;
                case 49: blob = ""; break;
                case 50: blob = ""; break;
                case 51: blob = ""; break;
                case 52: blob = ""; break;
                case 53: blob = ""; break;
                case 54: blob = ""; break;
                case 55: blob = ""; break;
                case 56: blob = "෬ږୗ\u0bbb"; break;
                case 57: blob = ""; break;
                case 58: blob = ""; break;
                case 59: blob = ""; break;
                case 60: blob = ""; break;
                case 61: blob = ""; break;
                case 62: blob = ""; break;
                case 63: blob = "૫ഔࣴීڋୗ\u0ba6"; break;
                case 64: blob = ""; break;
                case 65: blob = ""; break;
                case 66: blob = ""; break;
                case 67: blob = ""; break;
                case 68: blob = ""; break;
                case 69: blob = ""; break;
                case 70: blob = ""; break;
                case 71: blob = ""; break;
                case 72: blob = ""; break;
                case 73: blob = ""; break;
                case 74: blob = ""; break;
                case 75: blob = ""; break;
                case 76: blob = ""; break;
                case 77: blob = ""; break;
                case 78: blob = ""; break;
                case 79: blob = ""; break;
                case 80: blob = ""; break;
                case 81: blob = ""; break;
                case 82: blob = ""; break;
                case 83: blob = ""; break;
                case 84: blob = ""; break;
                case 85: blob = ""; break;
                case 86: blob = ""; break;
                case 87: blob = ""; break;
                case 88: blob = ""; break;
                case 89: blob = ""; break;
                case 90: blob = ""; break;
                case 91: blob = ""; break;
                case 92: blob = "-૧ഃࣷෙڋଡ଼\u0ba5"; break;
                case 93: blob = ""; break;
                case 94: blob = ""; break;
                case 95: blob = ""; break;
                case 96: blob = ""; break;
                case 97: blob = ""; break;
                case 98: blob = ""; break;
                case 99: blob = ""; break;
                case 100: blob = ""; break;
                case 101: blob = ""; break;
                case 102: blob = ""; break;
                case 103: blob = ""; break;
                case 104: blob = ""; break;
                case 105: blob = ""; break;
                case 106: blob = ""; break;
                case 107: blob = ""; break;
                case 108: blob = ""; break;
                case 109: blob = ""; break;
                case 110: blob = ""; break;
                case 111: blob = ""; break;
                case 112: blob = ""; break;
                case 113: blob = ""; break;
                case 114: blob = ""; break;
                case 115: blob = ""; break;
                case 116: blob = ""; break;
                case 117: blob = ""; break;
                case 118: blob = ""; break;
                case 119: blob = ""; break;
                case 120: blob = ""; break;
                case 121: blob = ""; break;
                case 122: blob = ""; break;
                case 123: blob = ""; break;
                case 124: blob = ""; break;
                case 125: blob = ""; break;
                case 126: blob = ""; break;
                case 127: blob = ""; break;
                case 128: blob = ""; break;
                case 129: blob = ""; break;
                default: blob = null; break;
            }
            char[] enc;
            int len;
            // The output buffer has exactly one character per encoded character, so the decoded
            // string has the same length as its blob.
            enc = new char[len = blob.Length];
            // The key position starts at the caller's id rather than at the index and advances by
            // one per character, so the same blob would decode differently under a different id.
            // For example, with an 8-character key and id 17, characters 0, 1 and 2 use key
            // positions 1, 2 and 3.
            for (int i = 0, key = id; i < len; i = 1 + i, key = 1 + key)
            {
                // XOR is its own inverse, so this one step both encodes and decodes; the result is
                // narrowed to a 16-bit char.
                enc[i] = (char)(ushort)(blob[i] ^ symbols[key % symbols.Length]);
            }
            cached = new System.String(enc);
            // The slot is written only after the whole buffer is built, so it only ever holds a
            // fully decoded string.
            cache[index] = cached;
            return cached;
        }

        /// <summary>
        /// Runs once before the first access to GetString, so symbols is filled before any decoding
        /// uses it.
        /// </summary>
        static StringTable()
        {
            byte[] expando;
            int expanded;
            char[] keySymbols;
            // The key depends on the identity of the assembly holding this code, so signing it
            // with a different key changes the key characters and therefore the decoded text.
            expando = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
            expanded = expando.Length;
            keySymbols = new char[expanded];
            for (int i = 0; i < expanded; i++)
            {
                uint seed;
                seed = (uint)(expando[i] & 0xFF);
                // Each token byte b becomes b XOR (b shifted left by 4), which fits in 12 bits;
                // for example 0x12 gives 0x12 ^ 0x120 = 0x132.
                keySymbols[i] = (char)(seed ^ (seed << 4));
            }
            // Assigned once here and never changed afterward, because the field is readonly.
            symbols = keySymbols;
        }
    } // class StringTable
} // namespace App.Imaging.Conversion
