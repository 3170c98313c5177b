/*
 * Static helpers that hash, HMAC, encode, encrypt and sign text, and make random identifiers,
 * mixing .NET crypto classes with BouncyCastle ones. Every hash and HMAC method UTF-8 encodes its
 * input and returns uppercase hex without separators. The AES helpers return and accept Base64.
 * The RSA section makes a key pair as Base64 DER strings, and the private key readers turn those
 * strings back into BouncyCastle key parameters for the PKCS#1 encrypt, decrypt, sign and verify
 * methods. Two converters move RSA keys between the .NET XML key format and PEM text.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace BouncyCastle.Helper
{
    public class BouncyCastleHelper
    {
        #region 辅助方法
        /// <summary>
        /// MD5
        /// </summary>
        public static string Md5(string text)
        {
            var md5 = new MD5Digest();
            var inputByte = Encoding.UTF8.GetBytes(text);
            md5.BlockUpdate(inputByte, 0, inputByte.Length);
            // GetDigestSize sizes the buffer for the chosen digest: 16 bytes for MD5, so the
            // result is 32 hex characters.
            var hash = new byte[md5.GetDigestSize()];
            md5.DoFinal(hash, 0);
            // BitConverter gives pairs such as "0A-1B-…"; removing the dashes leaves plain
            // uppercase hex.
            return BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>
        /// MD5 16位
        /// </summary>
        public static string Md5_16(string text)
        {
            // Only hash bytes 4 to 11 are formatted, so the 16 characters returned are the middle
            // part of the 32-character hex digest.
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text)), 4, 8).Replace("-", "");
        }

        /// <summary>
        /// HMACMD5
        /// </summary>
        public static string HmacMd5(string text, string key)
        {
            // The key is used as raw UTF-8 bytes; HMACMD5 accepts a key of any length, including
            // an empty one.
            using (var hmac = new HMACMD5(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>
        /// SHA1
        /// </summary>
        public static string Sha1(string text)
        {
            var digest = new Sha1Digest();
            var hashText = new byte[digest.GetDigestSize()];
            var inputText = Encoding.UTF8.GetBytes(text);
            digest.BlockUpdate(inputText, 0, inputText.Length);
            digest.DoFinal(hashText, 0);
            return BitConverter.ToString(hashText).Replace("-", "");
        }

        /// <summary>
        /// SHA224
        /// </summary>
        public static string Sha224(string text)
        {
            var digest = new Sha224Digest();
            var hashText = new byte[digest.GetDigestSize()];
            var inputText = Encoding.UTF8.GetBytes(text);
            digest.BlockUpdate(inputText, 0, inputText.Length);
            digest.DoFinal(hashText, 0);
            return BitConverter.ToString(hashText).Replace("-", "");
        }

        /// <summary>
        /// SHA256
        /// </summary>
        public static string Sha256(string text)
        {
            var digest = new Sha256Digest();
            var hashText = new byte[digest.GetDigestSize()];
            var inputText = Encoding.UTF8.GetBytes(text);
            digest.BlockUpdate(inputText, 0, inputText.Length);
            digest.DoFinal(hashText, 0);
            return BitConverter.ToString(hashText).Replace("-", "");
        }

        /// <summary>
        /// SHA384
        /// </summary>
        public static string Sha384(string text)
        {
            var digest = new Sha384Digest();
            var hashText = new byte[digest.GetDigestSize()];
            var inputText = Encoding.UTF8.GetBytes(text);
            digest.BlockUpdate(inputText, 0, inputText.Length);
            digest.DoFinal(hashText, 0);
            return BitConverter.ToString(hashText).Replace("-", "");
        }

        /// <summary>
        /// SHA512
        /// </summary>
        public static string Sha512(string text)
        {
            var digest = new Sha512Digest();
            var hashText = new byte[digest.GetDigestSize()];
            var inputText = Encoding.UTF8.GetBytes(text);
            digest.BlockUpdate(inputText, 0, inputText.Length);
            digest.DoFinal(hashText, 0);
            return BitConverter.ToString(hashText).Replace("-", "");
        }

        /// <summary>
        /// HmacSHA1
        /// </summary>
        public static string HmacSha1(string text, string key)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>
        /// HmacSHA256
        /// </summary>
        public static string HmacSha256(string text, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>
        /// HmacSHA384
        /// </summary>
        public static string HmacSha384(string text, string key)
        {
            using (var hmac = new HMACSHA384(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>
        /// HmacSHA512
        /// </summary>
        public static string HmacSha512(string text, string key)
        {
            using (var hmac = new HMACSHA512(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>
        /// 32位GUID
        /// </summary>
        public static string Guid32()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 16位GUID
        /// </summary>
        public static string Guid16()
        {
            // Each of the 16 GUID bytes is shifted by one, so no factor is zero, and the factors
            // are multiplied into a long. In the default unchecked context the product wraps on
            // overflow instead of throwing.
            var i =
                Guid.NewGuid()
                    .ToByteArray()
                    .Aggregate(1L, (current, b) => current * (b + 1));
            // The current local tick count is subtracted and the difference is formatted as
            // lowercase hex. A negative difference prints as 16 two's-complement digits, and a
            // small positive one prints fewer.
            return $"{i - DateTime.Now.Ticks:x}";
        }

        /// <summary>
        ///  19位Long类型GUID
        /// </summary>
        public static long GuidLong19()
        {
            // The first 8 GUID bytes are read as an Int64 in machine byte order, so the result can
            // be negative.
            return BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0);
        }

        /// <summary>
        /// AES加密
        /// </summary>
        public static string AesEncrypt(string content, string key)
        {
            // The key is the UTF-8 bytes of the string, and the Aes.Key setter only accepts 16, 24
            // or 32 bytes. For example, "1234567890abcdef" gives AES-128, while a 10-character
            // ASCII key throws.
            var keyBytes = Encoding.UTF8.GetBytes(key);
            var inputBytes = Encoding.UTF8.GetBytes(content);
            using (Aes aes = Aes.Create())
            {
                aes.Key = keyBytes;
                // ECB uses no IV, so the ciphertext depends only on key and plaintext. AesDecrypt
                // must use the same mode and padding.
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform aesEncryptor = aes.CreateEncryptor())
                {
                    // With PKCS7 the output is rounded up to whole 16-byte blocks. A 5-byte input
                    // gives 16 bytes, which is 24 Base64 characters. A 16-byte input gives 32
                    // bytes, because a full padding block is added.
                    var result = aesEncryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>
        /// AES解密
        /// </summary>
        public static string AesDecrypt(string content, string key)
        {
            // The same key-length rule as AesEncrypt applies, and the key must be the one used to
            // encrypt.
            var keyBytes = Encoding.UTF8.GetBytes(key);
            var inputBytes = Convert.FromBase64String(content);
            using (Aes aes = Aes.Create())
            {
                aes.Key = keyBytes;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform aesDecryptor = aes.CreateDecryptor())
                {
                    // A wrong key or damaged ciphertext usually fails the PKCS7 padding check and
                    // throws a CryptographicException rather than returning garbage.
                    var result = aesDecryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);
                    return Encoding.UTF8.GetString(result);
                }
            }
        }

        /// <summary>
        /// Base64编码
        /// </summary>
        public static string Base64Encode(string content)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        public static string Base64Decode(string content)
        {
            // Input that is not valid Base64 throws a FormatException. Bytes that are not valid
            // UTF-8 are decoded with replacement characters.
            var decodeBytes = Convert.FromBase64String(content);
            return Encoding.UTF8.GetString(decodeBytes);
        }
        #endregion

        #region RSA

        /// <summary>
        /// 生成RSA公钥和私钥
        /// </summary>
        public static RsaKey MakeRsaKey()
        {
            var r = new RsaKeyPairGenerator();
            // The public exponent is 65537, the modulus is 2048 bits, and 25 is the
            // prime-certainty value for the generator.
            var par = new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), new SecureRandom(), 2048, 25);
            r.Init(par);
            var keyPair = r.GenerateKeyPair();
            var publicKey = keyPair.Public;
            var privateKey = keyPair.Private;
            // The public key is wrapped as a SubjectPublicKeyInfo and the private key as a PKCS#8
            // PrivateKeyInfo. These are the structures PublicKeyFactory and PrivateKeyFactory read
            // back in the key-reading helpers.
            var publicInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(publicKey);
            var privateInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(privateKey);
            var publicKeyByte = publicInfo.ToAsn1Object().GetEncoded("gb2312");
            var privateKeyByte = privateInfo.ToAsn1Object().GetEncoded("gb2312");
            return new RsaKey
            {
                PublicKey = Convert.ToBase64String(publicKeyByte),
                PrivateKey = Convert.ToBase64String(privateKeyByte)
            };
        }

        /// <summary>
        /// 获取公钥
        /// </summary>
        private static AsymmetricKeyParameter GetPublicKeyParameter(string s)
        {
            // Removing CR, LF and spaces lets wrapped or indented Base64 decode. PEM header lines
            // are not removed, so the input must be bare Base64 of a DER SubjectPublicKeyInfo,
            // such as MakeRsaKey's PublicKey.
            s = s.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            var bytes = Convert.FromBase64String(s);
            var derObject = Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(bytes);
            return PublicKeyFactory.CreateKey(bytes);
        }

        /// <summary>
        /// 获取私钥
        /// </summary>
        private static AsymmetricKeyParameter GetPrivateKeyParameter(string s)
        {
            // The same clean-up as the public reader is applied. The bytes must be a DER PKCS#8
            // PrivateKeyInfo, such as MakeRsaKey's PrivateKey.
            s = s.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            var bytes = Convert.FromBase64String(s);
            return PrivateKeyFactory.CreateKey(bytes);
        }

        /// <summary>
        /// RSA私钥加密
        /// </summary>
        public static string RsaEncryptByPrivateKey(string s, string key)
        {
            //非对称加密算法，加解密用
            IAsymmetricBlockCipher engine = new Pkcs1Encoding(new RsaEngine());
            //加密
            engine.Init(true, GetPrivateKeyParameter(key));
            // ProcessBlock handles a single RSA block. With PKCS#1 v1.5 padding and a 2048-bit
            // key, the gb2312 bytes may be at most 256 − 11 = 245 bytes, and longer text throws.
            // The result is always 256 bytes, which is 344 Base64 characters.
            var byteData = Encoding.GetEncoding("gb2312").GetBytes(s);
            return Convert.ToBase64String(engine.ProcessBlock(byteData, 0, byteData.Length));

        }

        /// <summary>
        /// RSA公钥解密
        /// </summary>
        public static string RsaDecryptByPublicKey(string s, string key)
        {
            // Line breaks and spaces are removed so that wrapped Base64 ciphertext still decodes.
            s = s.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            //非对称加密算法，加解密用
            IAsymmetricBlockCipher engine = new Pkcs1Encoding(new RsaEngine());
            //解密
            engine.Init(false, GetPublicKeyParameter(key));
            // The bytes must come from RsaEncryptByPrivateKey with the matching private key.
            // Otherwise the PKCS#1 padding check fails and ProcessBlock throws.
            var byteData = Convert.FromBase64String(s);
            var resultData = engine.ProcessBlock(byteData, 0, byteData.Length);
            // The text is decoded with gb2312 because the encrypting methods encode with gb2312.
            // Other byte encodings would not round-trip.
            return Encoding.GetEncoding("gb2312").GetString(resultData);
        }

        /// <summary>
        /// RSA公钥加密
        /// </summary>
        public static string RsaEncryptByPublicKey(string s, string key)
        {
            //非对称加密算法，加解密用
            IAsymmetricBlockCipher engine = new Pkcs1Encoding(new RsaEngine());
            //加密
            engine.Init(true, GetPublicKeyParameter(key));
            // This has the same single-block limit as RsaEncryptByPrivateKey: at most 245 gb2312
            // bytes for a 2048-bit key. This output is meant for RsaDecryptByPrivateKey.
            var byteData = Encoding.GetEncoding("gb2312").GetBytes(s);
            return Convert.ToBase64String(engine.ProcessBlock(byteData, 0, byteData.Length));
        }

        /// <summary>
        /// RSA私钥解密
        /// </summary>
        public static string RsaDecryptByPrivateKey(string s, string key)
        {
            s = s.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            //非对称加密算法，加解密用
            IAsymmetricBlockCipher engine = new Pkcs1Encoding(new RsaEngine());
            //解密
            engine.Init(false, GetPrivateKeyParameter(key));
            // The ciphertext must be one RSA block from RsaEncryptByPublicKey, which is 256 bytes
            // for a 2048-bit key.
            var byteData = Convert.FromBase64String(s);
            var resultData = engine.ProcessBlock(byteData, 0, byteData.Length);
            return Encoding.GetEncoding("gb2312").GetString(resultData);
        }

        /// <summary>
        /// RSA私钥签名数据
        /// </summary>
        public static string RsaSignByPrivateKey(string data, string key)
        {
            // The text is hashed with SHA-1 and the hash is signed with PKCS#1 v1.5. There is no
            // length limit here, because only the hash is signed.
            var engine = SignerUtilities.GetSigner("SHA1withRSA");
            engine.Init(true, GetPrivateKeyParameter(key));
            // Signing and verifying must both use gb2312 bytes, or the same text will not verify.
            var byteData = Encoding.GetEncoding("gb2312").GetBytes(data);
            engine.BlockUpdate(byteData, 0, byteData.Length);
            return Convert.ToBase64String(engine.GenerateSignature());
        }

        /// <summary>
        /// RSA公钥验证签名数据
        /// </summary>
        public static bool RsaVerifyByPublicKey(string data, string signData, string key)
        {
            // The algorithm name must match RsaSignByPrivateKey's "SHA1withRSA", or valid
            // signatures will fail.
            var engine = SignerUtilities.GetSigner("SHA1withRSA");
            engine.Init(false, GetPublicKeyParameter(key));
            var byteData = Convert.FromBase64String(signData);
            var allData = Encoding.GetEncoding("gb2312").GetBytes(data);
            engine.BlockUpdate(allData, 0, allData.Length);
            // A wrong key, changed text or damaged signature returns false. A signature string
            // that is not valid Base64 throws at FromBase64String instead.
            return engine.VerifySignature(byteData);
        }

        /// <summary>
        /// XML 转换为PEM 格式
        /// </summary>
        public static string RSAKeyToPem(string RSAKey, bool isPrivateKey)
        {
            string keyData = string.Empty;
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            // RSAKey must be a .NET XML key string. Exporting private parameters below also
            // requires that it contain the private elements.
            rsaProvider.FromXmlString(RSAKey);
            RSAParameters paraPrivateKey = new RSAParameters();
            RsaKeyParameters rsaParams = null;
            if (isPrivateKey)
            {
                paraPrivateKey = rsaProvider.ExportParameters(true);
                // BigInteger(1, bytes) reads each big-endian array as a positive number, so a
                // modulus whose top bit is set is not taken as negative.
                rsaParams = new RsaPrivateCrtKeyParameters(new BigInteger(1, paraPrivateKey.Modulus), new BigInteger(1, paraPrivateKey.Exponent), new BigInteger(1, paraPrivateKey.D), new BigInteger(1, paraPrivateKey.P), new BigInteger(1, paraPrivateKey.Q), new BigInteger(1, paraPrivateKey.DP), new BigInteger(1, paraPrivateKey.DQ), new BigInteger(1, paraPrivateKey.InverseQ));
            }
            else
            {
                paraPrivateKey = rsaProvider.ExportParameters(false);
                rsaParams = new RsaKeyParameters(false, new BigInteger(1, paraPrivateKey.Modulus), new BigInteger(1, paraPrivateKey.Exponent));
            }

            using (TextWriter textWriter = new StringWriter())
            {
                PemWriter pemWriter = new PemWriter(textWriter);
                // PemWriter chooses the PEM block from the parameter type: a CRT private key is
                // written as a PKCS#1 "RSA PRIVATE KEY" block, and public parameters as a "PUBLIC
                // KEY" block.
                pemWriter.WriteObject(rsaParams);
                // The writer is flushed so that its buffered output is in the StringWriter before
                // ToString reads it.
                pemWriter.Writer.Flush();
                keyData = textWriter.ToString();
            }
            return keyData;
        }

        /// <summary>
        /// PEM 格式 to RSA Key
        /// </summary>
        public static string PemToRSAKey(string pemKey, bool isPrivateKey)
        {
            string rsaKey = string.Empty;
            object obj = null;
            using (System.IO.StringReader sr = new System.IO.StringReader(pemKey))
            {
                // ReadObject returns a key pair for a PKCS#1 "RSA PRIVATE KEY" block and key
                // parameters for a "PUBLIC KEY" block. Both are the forms RSAKeyToPem writes.
                obj = new PemReader(sr).ReadObject();
            }

            RSAParameters userKeyParms = new RSAParameters();
            if (isPrivateKey)
            {
                // The private branch requires ReadObject to have returned a key pair whose private
                // half holds CRT values. Any other object makes these casts throw
                // InvalidCastException.
                RsaPrivateCrtKeyParameters rsaPrivate = (RsaPrivateCrtKeyParameters)((AsymmetricCipherKeyPair)obj).Private;
                userKeyParms = new RSAParameters()
                {
                    Modulus = rsaPrivate.Modulus.ToByteArrayUnsigned(),
                    Exponent = rsaPrivate.PublicExponent.ToByteArrayUnsigned(),
                    D = rsaPrivate.Exponent.ToByteArrayUnsigned(),
                    P = rsaPrivate.P.ToByteArrayUnsigned(),
                    Q = rsaPrivate.Q.ToByteArrayUnsigned(),
                    DP = rsaPrivate.DP.ToByteArrayUnsigned(),
                    DQ = rsaPrivate.DQ.ToByteArrayUnsigned(),
                    InverseQ = rsaPrivate.QInv.ToByteArrayUnsigned()
                };
            }
            else
            {
                // The public branch expects bare RsaKeyParameters. A private-key PEM passed with
                // isPrivateKey false yields a key pair, and this cast throws.
                RsaKeyParameters rsaPublic = (RsaKeyParameters)obj;
                userKeyParms = new RSAParameters()
                {
                    Modulus = rsaPublic.Modulus.ToByteArrayUnsigned(),
                    Exponent = rsaPublic.Exponent.ToByteArrayUnsigned()
                };
            }

            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.ImportParameters(userKeyParms);

            using (System.IO.StringWriter sw = new System.IO.StringWriter())
            {
                // ToXmlString includes the private elements only when isPrivateKey is true.
                sw.Write(rsaProvider.ToXmlString(isPrivateKey));
                rsaKey = sw.ToString();
            }

            return rsaKey;
        }
        #endregion
    }

    /// <summary>
    /// Holds the Base64 DER key pair from MakeRsaKey: PublicKey is a SubjectPublicKeyInfo and
    /// PrivateKey is a PKCS#8 PrivateKeyInfo. Both are meant to be passed unchanged as the key
    /// argument to the RSA methods.
    /// </summary>
    public class RsaKey
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
    }

}
