// Stand-in for CryptoKitLib (the CA's USB-key crypto component) and the key it reads. The key's two
// certificates, one for signing and one for encryption, are the files UsbKey\sign.pfx and
// UsbKey\encrypt.pfx in the program's folder. Hashes are SHA-1 (uppercase hex), symmetric encryption is
// TripleDES, and the envelope is a TripleDES key wrapped with the certificate's RSA key.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace CryptoKitLib
{
    public class CryptoAgent
    {
        public const int SignCert = 1;
        public const int EncryptCert = 2;

        private X509Certificate2 cert;

        /// <summary>Selects the key's signing (1) or encryption (2) certificate; false when the key has none.</summary>
        public bool SelectCertByUsage(int usage)
        {
            // The program's folder, not Assembly.Location: a test host may run a shadow copy of this assembly.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UsbKey", usage == SignCert ? "sign.pfx" : "encrypt.pfx");
            if (!File.Exists(file)) return false;
            cert = new X509Certificate2(file, "", X509KeyStorageFlags.Exportable);
            return true;
        }

        /// <summary>The selected certificate, base64 DER.</summary>
        public string GetSelectCertContent()
        {
            return Convert.ToBase64String(cert.RawData);
        }

        /// <summary>One item of the certificate's subject: CN, OU or SERIALNUMBER.</summary>
        public string GetSelectCertInfo(string item)
        {
            string oid = item == "SERIALNUMBER" ? "2.5.4.5" : item == "OU" ? "2.5.4.11" : "2.5.4.3";
            foreach (string rdn in cert.SubjectName.Decode(X500DistinguishedNameFlags.UseNewLines).Split('\n'))
            {
                Match m = Regex.Match(rdn.Trim(), @"^(?:OID\.)?([\w.]+)=(.*)$");
                if (m.Success && (m.Groups[1].Value.ToUpperInvariant() == item || m.Groups[1].Value == oid))
                    return m.Groups[2].Value.Trim('"');
            }
            return "";
        }

        /// <summary>RSA/SHA-1 signature of a file with the selected certificate's key, base64.</summary>
        public string SignFile(string filePath)
        {
            RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;
            return Convert.ToBase64String(rsa.SignData(File.ReadAllBytes(filePath), "SHA1"));
        }

        public string CalculateDataHash(string data)
        {
            return Hex(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(data)));
        }

        public string CalculateFileHash(string filePath)
        {
            using (FileStream fs = File.OpenRead(filePath))
            {
                return Hex(SHA1.Create().ComputeHash(fs));
            }
        }

        /// <summary>
        /// Encrypts srcFile to encFile with a new key and decrypts it again to checkFile. Returns
        /// "key|hash(key)|hash(encFile)|hash(checkFile)".
        /// </summary>
        public string SymEncryptFile(string srcFile, string seed, string algorithm, string encFile, string checkFile)
        {
            byte[] keyBytes = new byte[32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(keyBytes);
            }
            string key = Convert.ToBase64String(keyBytes);
            byte[] plain = File.ReadAllBytes(srcFile);
            File.WriteAllBytes(encFile, Transform(keyBytes, plain, true));
            File.WriteAllBytes(checkFile, Transform(keyBytes, File.ReadAllBytes(encFile), false));
            return key + "|" + CalculateDataHash(key) + "|" + CalculateFileHash(encFile) + "|" + CalculateFileHash(checkFile);
        }

        /// <summary>Decrypts encFile with the key that SymEncryptFile returned (the first field of keyInfo).</summary>
        public bool SymDecryptFile(string encFile, string algorithm, string keyInfo, string outFile)
        {
            byte[] keyBytes = Convert.FromBase64String(keyInfo.Split('|')[0]);
            File.WriteAllBytes(outFile, Transform(keyBytes, File.ReadAllBytes(encFile), false));
            return true;
        }

        /// <summary>Envelope for the selected certificate: base64 of RSA-wrapped key, then the TripleDES ciphertext.</summary>
        public string EncryptMsgCMSEnvelope(string message, string algorithm)
        {
            byte[] keyBytes = new byte[32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(keyBytes);
            }
            RSA rsa = (RSA)cert.PublicKey.Key;
            byte[] wrapped = rsa.Encrypt(keyBytes, RSAEncryptionPadding.Pkcs1);
            byte[] body = Transform(keyBytes, Encoding.UTF8.GetBytes(message), true);
            return Convert.ToBase64String(wrapped) + "." + Convert.ToBase64String(body);
        }

        public string DecryptMsgCMSEnvelope(string envelope)
        {
            string[] parts = envelope.Split('.');
            RSA rsa = (RSA)cert.PrivateKey;
            byte[] keyBytes = rsa.Decrypt(Convert.FromBase64String(parts[0]), RSAEncryptionPadding.Pkcs1);
            return Encoding.UTF8.GetString(Transform(keyBytes, Convert.FromBase64String(parts[1]), false));
        }

        private static byte[] Transform(byte[] keyBytes, byte[] data, bool encrypt)
        {
            using (TripleDES des = TripleDES.Create())
            {
                byte[] key = new byte[24];
                byte[] iv = new byte[8];
                Array.Copy(keyBytes, 0, key, 0, 24);
                Array.Copy(keyBytes, 24, iv, 0, 8);
                des.Key = key;
                des.IV = iv;
                using (ICryptoTransform t = encrypt ? des.CreateEncryptor() : des.CreateDecryptor())
                {
                    return t.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
