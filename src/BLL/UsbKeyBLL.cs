/*
 * Reads certificate data and signs files through a CryptoKitLib CryptoAgent bound to a certificate
 * on the inserted key. Each getter builds a fresh agent through SelectCert, which picks the
 * signing or the encryption certificate by usage. The getter then reads one subject field or the
 * certificate content from that agent. When no matching certificate is found SelectCert throws, so
 * any of these getters can throw, and callers such as the main form catch the exception and show
 * its message.
 */
using System;
using CryptoKitLib;

namespace ZBTools.BLL
{
    /// <summary>
    /// 加密锁（CA数字证书）操作
    /// </summary>
    public static class UsbKeyBLL
    {
        /// <summary>
        /// 当前加密锁的证书编号（组织机构代码）
        /// </summary>
        public static string GetSelCertOperNo()
        {
            return GetSignSC(0).GetSelectCertInfo("OU");
        }

        /// <summary>
        /// 证书单位名称
        /// </summary>
        public static string GetCertUnitName(Int64 handle)
        {
            return GetSignSC(handle).GetSelectCertInfo("CN");
        }

        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        public static string GetUscc(Int64 handle)
        {
            return GetSignSC(handle).GetSelectCertInfo("SERIALNUMBER");
        }

        /// <summary>
        /// 签名证书
        /// </summary>
        public static CryptoAgent GetSignSC(Int64 handle)
        {
            // The certificate is chosen by usage alone, so the handle value does not change which
            // certificate is returned.
            return SelectCert(CryptoAgent.SignCert);
        }

        public static string GetSignCertContent(CryptoAgent sc)
        {
            return sc.GetSelectCertContent();
        }

        /// <summary>
        /// 加密证书
        /// </summary>
        public static CryptoAgent GetEnCryptSC(Int64 handle)
        {
            return SelectCert(CryptoAgent.EncryptCert);
        }

        public static string GetEnCryptCertContent(CryptoAgent sc)
        {
            return sc.GetSelectCertContent();
        }

        /// <summary>
        /// 文件数字签名
        /// </summary>
        public static string GetFileSignature(string filePath, CryptoAgent sc, string cert)
        {
            return sc.SignFile(filePath);
        }

        /// <summary>
        /// A new agent is created on every call, so a key that has been removed is detected on the
        /// next getter call.
        /// </summary>
        private static CryptoAgent SelectCert(int usage)
        {
            CryptoAgent sc = new CryptoAgent();
            // A false result means no certificate with that usage was found; it becomes an
            // exception asking the user to insert the key.
            if (!sc.SelectCertByUsage(usage))
                throw new Exception("未找到加密锁证书，请插入加密锁！");
            return sc;
        }
    }
}
