using System.IO;
using System.Text;
using SystemMonitorII.SimpleBackup;
using Xunit;

namespace SystemMonitorII.Tests
{
    public class KontrolniSoucetTests
    {
        private const string DigestAbc = "900150983CD24FB0D6963F7D28E17F72";

        [Fact]
        public void FileAndBytesGiveTheKnownMd5AndSize()
        {
            string cesta = Path.GetTempFileName();
            try
            {
                File.WriteAllText(cesta, "abc");
                Assert.Equal(DigestAbc, KontrolniSoucet.MD5CheckSumm2(cesta));
                Assert.Equal(DigestAbc, KontrolniSoucet.MD5CheckSumm2(Encoding.ASCII.GetBytes("abc")));
                Assert.Equal(3, KontrolniSoucet.Velikost(cesta));
            }
            finally
            {
                File.Delete(cesta);
            }
        }

        [Fact]
        public void MissingFileGivesEmptySumAndZeroSize()
        {
            string cesta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.Equal("", KontrolniSoucet.MD5CheckSumm2(cesta));
            Assert.Equal(0, KontrolniSoucet.Velikost(cesta));
        }
    }
}
