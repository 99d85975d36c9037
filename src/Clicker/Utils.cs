/*
 * Helpers for the analytics code: an MD5 token of a field dictionary that ignores insertion order,
 * MD5 hex hashing, array concatenation, random strings and snake_case conversion.
 * DictionaryToToken feeds its joined values through GetHash, and ClickerEvents reuses GetHash for
 * signatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ObroMex.Clicker {
    internal static class Utils {
        private const string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        private static readonly RandomNumberGenerator Generator = RandomNumberGenerator.Create();

        public static string DictionaryToToken(Dictionary<string, object> data) {
            // Sorting by key makes the token independent of the order in which AddData inserted
            // fields: {b: 2, a: "x"} joins to "x2" before hashing.
            SortedDictionary<string, object> sortedData = new SortedDictionary<string, object>(data);
            string line = string.Empty;
            foreach (object value in sortedData.Values) {
                if(value == null) {
                    continue;
                }

                Type valueType = value.GetType();
                // Only int and string arrays contribute. Other arrays are skipped, as are values
                // that are neither value types nor strings.
                if (valueType.IsArray) {
                    Type elementType = valueType.GetElementType();
                    if (typeof(int).IsAssignableFrom(elementType)) {
                        line += string.Join(string.Empty, (int[]) value);
                    } else if (typeof(string).IsAssignableFrom(elementType)) {
                        line += string.Join(string.Empty, (string[]) value);
                    }
                } else if (valueType.IsValueType || valueType == typeof(string)) {
                    line += value.ToString();
                }
            }
            return GetHash(line);
        }

        public static string GetHash(string str) {
            // Создаём новый экземпляр алгоритма хеширования, и задаём ему byte-представление нашей строки
            using MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider(); 
            byte[] originalBytes = Encoding.UTF8.GetBytes(str); 
            byte[] encodedBytes = md5.ComputeHash(originalBytes); 

            // Инициализируем новый StringBuilder и заново конвертим byte в строку нашего хеша
            StringBuilder hex = new StringBuilder();
            for (int i = 0; i < encodedBytes.Length; i++) {
                // Two lowercase hex digits per byte give a 32-character string for the 16-byte MD5
                // digest.
                hex.Append(encodedBytes[i].ToString("x2"));
            }
            return hex.ToString();

        }
        
        public static string[] MergerStringArray(string[] arrayInitial, string[] arrayToAppend){
            
            string[] newArray = new string[arrayInitial.Length+arrayToAppend.Length];
 
            arrayInitial.CopyTo(newArray, 0);
            arrayToAppend.CopyTo(newArray, arrayInitial.Length);
 
            return newArray;
        }
        
        public static string RandomString(int length) {
            byte[] bytes = new byte[length];
            lock (Generator) {
                Generator.GetBytes(bytes);
            }
            // Each random byte picks a character by b % 62: byte 200 gives index 14, which is 'O'.
            return new string(bytes.Select(b => Chars[b % Chars.Length]).ToArray());
        }

        /// <summary>
        /// Converts PascalCase to snake_case: LevelId gives level_id, and AB12 gives ab_12.
        /// </summary>
        public static string Underscore(string s) {
            StringBuilder stringBuilder = new StringBuilder();
            for (int index = 0; index < s.Length; ++index) {
                if (Utils.ShouldUnderscore(index, s))
                    stringBuilder.Append('_');
                stringBuilder.Append(char.ToLowerInvariant(s[index]));
            }
            return stringBuilder.ToString();
        }

        private static bool ShouldUnderscore(int i, string s) {
            // An underscore goes before an upper-case letter that follows or precedes a lower-case
            // one, or before the first digit of a run. It never goes at the start or next to an
            // existing underscore.
            if (i == 0 || i >= s.Length || s[i] == '_') {
                return false;
            }

            char current = s[i];
            char previous = s[i - 1];
            char next = i >= s.Length - 1 ? '_' : s[i + 1];
            return previous != '_' && (char.IsUpper(current) && (char.IsLower(previous) || char.IsLower(next)) || (char.IsNumber(current) && !char.IsNumber(previous)));
        }

    }
}
