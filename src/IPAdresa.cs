/*
 * Holds two address strings, IPv4 and IPv6, each starting as "Not available" until a caller
 * assigns a value.
 */
namespace SystemMonitorII
{
    public class IPAdresa
    {
        /// <summary>
        /// The placeholder stays until a setter runs, and the setters accept null or any text
        /// without checks.
        /// </summary>
        private string iPv4 = "Not available";

        private string iPv6 = "Not available";

        public string IPv4
        {
            get
            {
                return this.iPv4;
            }
            set
            {
                this.iPv4 = value;
            }
        }

        public string IPv6
        {
            get
            {
                return this.iPv6;
            }
            set
            {
                this.iPv6 = value;
            }
        }

        public IPAdresa()
        {
        }
    }
}
