/*
 * Encrypts and decrypts byte arrays with TripleDES in CBC mode with PKCS7 padding, taking the key
 * and IV as strings turned into UTF-8 bytes. The instance and static variants share the same
 * logic, so output from either encrypt method decrypts with either decrypt method given the same
 * two strings. Every method returns null when the data is empty or the strings do not encode to
 * exactly 24 and 8 bytes.
 */
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace SystemMonitorII
{
    // Obal pro TripleDES šifrovací metodu, komentáře jsou v nadřazených metodách
    public class Sifrovani
    {
        public byte[] zasifruj(byte[] data, string klic, string heslo) {
            // The check counts UTF-8 bytes, not characters, so a 24-character key with accented
            // letters encodes to more than 24 bytes and is rejected. The 8-byte IV matches the
            // TripleDES block size, and the 24-byte key is a three-key TripleDES key.
            if ((data.Length > 0) & (Encoding.UTF8.GetByteCount(heslo) == 8) & (Encoding.UTF8.GetByteCount(klic) == 24)) {
                TripleDES sifrovac = TripleDES.Create();
                sifrovac.Key = Encoding.UTF8.GetBytes(klic);
                sifrovac.IV = Encoding.UTF8.GetBytes(heslo);
                sifrovac.Mode = CipherMode.CBC;
                sifrovac.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = sifrovac.CreateEncryptor();
                // PKCS7 always adds padding, so 5 bytes of input give 8 bytes of output and 8
                // bytes give 16.
                return transform.TransformFinalBlock(data, 0, data.Length);
            } else {
                // Callers get null rather than an exception for invalid input, so they must check
                // the result.
                return null;
            }
        }

        public byte[] desifruj(byte[] data, string klic, string heslo)
        {
            if ((data.GetLength(0) != 0) & (Encoding.UTF8.GetByteCount(heslo) == 8) & (Encoding.UTF8.GetByteCount(klic) == 24))
            {
                TripleDES sifrovac = TripleDES.Create();
                sifrovac.Key = Encoding.UTF8.GetBytes(klic);
                sifrovac.IV = Encoding.UTF8.GetBytes(heslo);
                sifrovac.Mode = CipherMode.CBC;
                sifrovac.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = sifrovac.CreateDecryptor();
                // Decrypting needs the same key and IV used for encryption; otherwise removing the
                // padding can fail with a CryptographicException.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
            else
            {

                return null;
            }
        }

        // varianty statických metod, jak je kde potřeba
        /// <summary>
        /// Metoda využívající algoritmu TripleDES k zašifrování dat, které se jí předají metodou 
        /// </summary>
        public static byte[] zasifrujStatic(byte[] data, string klic, string heslo)
        {
            // Same checks and settings as the instance method, for callers without an instance.
            if ((data.Length > 0) & (Encoding.UTF8.GetByteCount(heslo) == 8) & (Encoding.UTF8.GetByteCount(klic) == 24))
            {
                TripleDES sifrovac = TripleDES.Create();
                sifrovac.Key = Encoding.UTF8.GetBytes(klic);
                sifrovac.IV = Encoding.UTF8.GetBytes(heslo);
                sifrovac.Mode = CipherMode.CBC;
                sifrovac.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = sifrovac.CreateEncryptor();
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        ///  Metoda využívající algoritmu TripleDES k rozšifrování dat, které se jí předají metodou 
        /// </summary>
        public static byte[] desifrujStatic(byte[] data, string klic, string heslo)
        {
            if ((data.GetLength(0) != 0) & (Encoding.UTF8.GetByteCount(heslo) == 8) & (Encoding.UTF8.GetByteCount(klic) == 24))
            {
                TripleDES sifrovac = TripleDES.Create();
                sifrovac.Key = Encoding.UTF8.GetBytes(klic);
                sifrovac.IV = Encoding.UTF8.GetBytes(heslo);
                sifrovac.Mode = CipherMode.CBC;
                sifrovac.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = sifrovac.CreateDecryptor();
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
            else
            {

                return null;
            }
        }
    }
}
