/*
 * Produces a hex signature for a video request URL. A flag byte and a 4-byte expiry are joined
 * with the URL text and hashed with HMAC-SHA1 under the server settings' secret value. The result
 * is the flag, expiry, hash and secret key bytes concatenated. The private helpers do the byte
 * packing, joining and hashing.
 */
using System;
using Microsoft.Xbox.Samples.Video.Services;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Macs;
using System.Text;


namespace ZalsaTia.Helpers
{
    /// <summary>
    /// Creates the required url for subscription requests
    /// 
    /// 10 minute expiration
    /// 
    /// http://link.webservices.theplatform.com/docs/Signing_URLs.html
    /// http://player.support.theplatform.com/player-help-site/generate-signature
    /// </summary>
    public static class AlnebexVideoRequestHelper
    {
        public const string URL_PREFIX = "https://link.theplatform.com/s/";
        public const int LIFE_SPAN_IN_SECONDS = 600; // 10 mins

        public static string GenerateSignSignature(string url, bool includeQString = false)
        {
            // get SERVER app settings
            var appSettings = Microsoft.Xbox.Samples.Video.Common.InversionOfControl.IoC.Get<IServerSettings>();

            // get actual url (https://<hostname>/<userid>)
            string urlString = null;
            string queryString = null;
            // Only URLs with the prefix are split. For example, prefix + "abc/def?x=1" gives
            // urlString "abc/def" and queryString "?x=1", keeping the '?'. Other URLs are signed
            // whole, and queryString stays null.
            if (url.StartsWith(URL_PREFIX))
            {
                if (url.IndexOf("?") > -1)
                {
                    string temp = url.Substring(URL_PREFIX.Length);
                    urlString = temp.Remove(temp.IndexOf("?"));
                    queryString = url.Substring(url.IndexOf("?"));
                }
                else
                {
                    urlString = url.Substring(URL_PREFIX.Length);
                }
            }
            else
            {
                urlString = url;
            }
            
            // A null queryString concatenates as nothing, so includeQString without a split query
            // adds no text, only the flag.
            string urlStringToSign = urlString + (includeQString ? queryString : "");

            // options and expiration
            // 0x10 - includes query string
            byte[] sig = LongToByteArray(getFlags(includeQString), 1);
            // Seconds since the Unix epoch plus the 600-second life span, truncated to a long and
            // packed into 4 big-endian bytes, so only the low 32 bits are kept.
            byte[] expires = LongToByteArray((long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds + LIFE_SPAN_IN_SECONDS), 4);
            sig = CombineByteArray(sig, expires);

            // create message to hash
            byte[] msg = CombineByteArray(sig, Encoding.UTF8.GetBytes(urlStringToSign));

            // create hash
            byte[] shaHash = GenerateChecksum(msg, appSettings.VideoRequest_SecretValue);

            // generate signature
            sig = CombineByteArray(sig, shaHash);
            // Final layout: 1 flag byte, 4 expiry bytes, 20 HMAC-SHA1 bytes, then the key's UTF-8
            // bytes.
            sig = CombineByteArray(sig, Encoding.UTF8.GetBytes(appSettings.VideoRequest_SecretKey));
            string strSignature = BitConverter.ToString(sig);

            // BitConverter gives uppercase hex pairs joined by dashes; removing the dashes leaves
            // a plain hex string of two characters per byte.
            return strSignature.Replace("-", "");
        }

        #region Helpers

        private static byte[] GenerateChecksum(byte[] msg, string key)
        {
            HMac mac = new HMac(new Sha1Digest());
            byte[] shaHash = new byte[mac.GetMacSize()];
            mac.Init(new Org.BouncyCastle.Crypto.Parameters.KeyParameter(Encoding.UTF8.GetBytes(key)));
            mac.BlockUpdate(msg, 0, msg.Length);
            mac.DoFinal(shaHash, 0);
            return shaHash;
        }

        /// <summary>
        /// Packs val big-endian into byteSize bytes and drops any higher bytes; for example, 600
        /// with size 4 gives {0x00,0x00,0x02,0x58}.
        /// </summary>
        private static byte[] LongToByteArray(long val, int byteSize)
        {
            byte[] val_byte = new byte[byteSize];
            for (int i = byteSize - 1; i >= 0; --i)
            {
                val_byte[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
            return val_byte;
        }

        private static byte[] CombineByteArray(byte[] a, byte[] b)
        {
            byte[] total = new byte[a.Length + b.Length];
            Array.Copy(a, 0, total, 0, a.Length);
            Array.Copy(b, 0, total, a.Length, b.Length);
            return total;
        }

        /// <summary>
        /// 0x10 marks a signed query string, and this value becomes the signature's first byte.
        /// </summary>
        private static int getFlags(bool includeQString)
        {
            const int queryString  = 0x10;

            int flags = 0;

            if (includeQString)
                flags = flags | queryString;

            return flags;
        }

        #endregion
    }
}
