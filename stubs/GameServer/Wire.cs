// Stand-in for the game's server: the wire format, through the program's own classes. A request is
// the form field "data" = Cipher.EncryptRJ128ByteToString(key, DEFAULT_IV_128, msgpack of the Api);
// a response is Cipher(key, zlib(msgpack of ApiResponse)) with the header X-SIGNATURE over the msgpack.
using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP.Decompression.Zlib;

namespace GameServer
{
    static class Wire
    {
        /// <summary>application/x-www-form-urlencoded body to its fields.</summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            var ret = new Dictionary<string, string>();
            foreach (var pair in (body ?? "").Split('&'))
            {
                if (pair.Length == 0) continue;
                var i = pair.IndexOf('=');
                var k = i < 0 ? pair : pair.Substring(0, i);
                var v = i < 0 ? "" : pair.Substring(i + 1);
                ret[Unescape(k)] = Unescape(v);
            }
            return ret;
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        /// <summary>Decrypts a request's data with one key; true when it gives the msgpack map of an Api.</summary>
        public static bool TryOpen(string data, string key, out Dictionary<string, object> tree)
        {
            tree = null;
            try
            {
                // base64 holds no spaces: a '+' sent unescaped reads back as one.
                var bytes = Cipher.DecryptRJ128Byte(key, Cipher.DEFAULT_IV_128, data.Replace(' ', '+'));
                tree = President.MsgPack.Deserialize(bytes) as Dictionary<string, object>;
                return tree != null && tree.ContainsKey("rcToken");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>An object tree (maps, lists, numbers, strings) to msgpack bytes.</summary>
        public static byte[] Pack(object tree)
        {
            return President.MsgPack.Serialize(tree);
        }

        /// <summary>The response body: zlib over the msgpack, encrypted, base64.</summary>
        public static string Seal(byte[] packed, string key)
        {
            return Cipher.EncryptRJ128ByteToString(key, Cipher.DEFAULT_IV_128, ZlibStreamUtil.CompressBuffer(packed));
        }

        public static byte[] Compress(byte[] bytes)
        {
            return ZlibStreamUtil.CompressBuffer(bytes);
        }

        /// <summary>An encrypted asset file (AssetLocation.encryption, as the Def files are): the asset
        /// key's cipher over zlib.</summary>
        public static byte[] SealAsset(byte[] bytes)
        {
            return Cipher.EncryptRJ128Byte(Cipher.ASSET_HASH, Cipher.ASSET_IV_128, Compress(bytes));
        }

        /// <summary>The X-SIGNATURE value for a response's msgpack bytes, as Cipher.verify checks it.</summary>
        public static string Sign(byte[] packed)
        {
            return SigningKey.Sign(packed);
        }

        public static long UnixTime(DateTime t)
        {
            return new DateTimeOffset(t.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
