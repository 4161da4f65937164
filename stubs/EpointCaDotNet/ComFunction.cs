// Stand-in for EpointCaDotNet (a CA vendor's COM library): TripleDES file encryption with a password,
// the ciphertext written as base64 text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EpointCaDotNet
{
    public class ComFunction
    {
        /// <summary>Encrypts the file; returns the path of the base64 ciphertext file written beside it.</summary>
        public string EncryptFile_3DES(string filePath, string pswd)
        {
            string outPath = filePath + ".3des";
            using (TripleDES des = CreateCipher(pswd))
            using (ICryptoTransform enc = des.CreateEncryptor())
            {
                byte[] plain = File.ReadAllBytes(filePath);
                File.WriteAllText(outPath, Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length)));
            }
            return outPath;
        }

        /// <summary>Decrypts a ciphertext file (base64 text, alone or inside a Cryptograph element) to outPath.</summary>
        public bool DecryptFile_3DES(string inPath, string outPath, string pswd)
        {
            try
            {
                string text = File.ReadAllText(inPath);
                int start = text.IndexOf("<Cryptograph>");
                if (start >= 0)
                {
                    start += "<Cryptograph>".Length;
                    text = text.Substring(start, text.IndexOf("</Cryptograph>") - start);
                }
                byte[] cipher = Convert.FromBase64String(text.Trim());
                using (TripleDES des = CreateCipher(pswd))
                using (ICryptoTransform dec = des.CreateDecryptor())
                {
                    File.WriteAllBytes(outPath, dec.TransformFinalBlock(cipher, 0, cipher.Length));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static TripleDES CreateCipher(string pswd)
        {
            // Key and IV derived from the password (SHA-256: 24 key bytes, 8 IV bytes).
            byte[] digest;
            using (SHA256 sha = SHA256.Create())
            {
                digest = sha.ComputeHash(Encoding.UTF8.GetBytes(pswd));
            }
            TripleDES des = TripleDES.Create();
            byte[] key = new byte[24];
            byte[] iv = new byte[8];
            Array.Copy(digest, 0, key, 0, 24);
            Array.Copy(digest, 24, iv, 0, 8);
            des.Key = key;
            des.IV = iv;
            return des;
        }
    }
}
