using System;


namespace SystemMonitorII.SimpleBackup
{
	public static class KontrolniSoucet
	{
		/// <summary>
		/// Vypocet kontrolniho souctu z cesty k souboru
		/// </summary>
		/// <param name="cesta"></param>
		/// <returns></returns>
		public static string MD5CheckSumm2(string cesta)
		{
			try
			{
				// Any failure to open or read, such as a missing file or no access, ends in the
				// catch and yields an empty string; the stream is closed either way.
				using (System.IO.FileStream FS = new System.IO.FileStream(cesta, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				{
					System.Security.Cryptography.MD5CryptoServiceProvider MD5 =
						new System.Security.Cryptography.MD5CryptoServiceProvider();
					byte[] checkSumm = MD5.ComputeHash(FS);
					FS.Close();

					// Convert the byte array to hexadecimal string
					return BitConverter.ToString(checkSumm).Replace("-", "");
				}
			}
			catch
			{
				// Chyba CRC
				return "";
			}
		}

        /// <summary>
        /// Kontrolni soucet
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string MD5CheckSumm2(byte[] data)
        {
            // An empty string means the hash failed, so callers must test for it before comparing
            // sums.
            try
            {
                System.Security.Cryptography.MD5CryptoServiceProvider MD5 =
                    new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] checkSumm = MD5.ComputeHash(data);

                // Convert the byte array to hexadecimal string
                return BitConverter.ToString(checkSumm).Replace("-", "");
            }
            catch
            {
                // Chyba CRC
                return "";
            }
        }

		/// <summary>
		/// Zjisti velikost souboru
		/// </summary>
		/// <param name="cesta"></param>
		/// <returns></returns>
		public static long Velikost(string cesta)
		{
			// A missing file or a bad path returns 0, the same as an empty file.
			try
			{
				// Jen najdu jakou velikost soubor ma
				System.IO.FileInfo fi = new System.IO.FileInfo(cesta);
				return fi.Length;
			}
			catch
			{
				return 0;
			}
		}

	}
}
