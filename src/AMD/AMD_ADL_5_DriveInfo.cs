using System;  
using System.Collections;

namespace SystemMonitorII.AMD
{
    /// <summary>
    /// Struktura, obsahujici informace o grafickych adapterech  
    /// </summary>
    public class AMD_ADL_5_DriveInfo : IEnumerable  
    {
        // Promenne /////////////////////
        /// <summary>
        /// Datovy clen promene adapterIndex
        /// </summary>
        private int adapterIndex;
        /// <summary>
        /// Datovy clen promene UDID
        /// </summary>
        private string uDID;
        /// <summary>
        /// Datovy clen promene busNumber
        /// </summary>
        private int busNumber;
        /// <summary>
        /// Datovy clen promene driverNumber
        /// </summary>
        private int driverNumber;
        /// <summary>
        /// Datovy clen promene functionNumber
        /// </summary>
        private int functionNumber;
        /// <summary>
        /// Datovy clen promene vendoRID
        /// </summary>
        private int vendorID;
        /// <summary>
        /// Datovy clen promene adapterName
        /// </summary>
        private string adapterName;
        /// <summary>
        /// Datovy clen promene displayName
        /// </summary>
        private string displayName;
        /// <summary>
        /// Datovy clen promene present
        /// </summary>
        private bool present;
        /// <summary>
        /// Datovy clen promene exist
        /// </summary>
        private bool exist;
        /// <summary>
        /// Datovy clen promene DriverPath
        /// </summary>
        private string driverPath;
        /// <summary>
        /// Datovy clen promene driverPathExt
        /// </summary>
        private string driverPathExt;
        /// <summary>
        /// Datovy clen promene pnpString
        /// </summary>
        private string pNPString;
        /// <summary>
        /// Datovy clen promene OSLDisplayIndex
        /// </summary>
        private int oSDisplayIndex;
        /// <summary>
        /// Datovy clen promene isEnabled
        /// </summary>
        private bool isEnabled;


        // Vlastnosti /////////////////////

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public bool IsEnabled
        {
            // True when ADL_Adapter_Active_Get returned a nonzero flag.
            get { return this.isEnabled; }
            set { this.isEnabled = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public int AdapterIndex
        {
            // The ADL index that the fan and status methods take as their adapterIndex argument.
            get { return this.adapterIndex; }
            set { this.adapterIndex = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje SUDID
        /// </summary>
        public string UDID
        {
            get { return this.uDID; }
            set { this.uDID = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public int BusNumber
        {
            // VratUnikatniAdaptery groups entries by this value to find distinct cards.
            get { return this.busNumber; }
            set { this.busNumber = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public int DriverNumber
        {
            get { return this.driverNumber; }
            set { this.driverNumber = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public int FunctionNumber
        {
            get { return this.functionNumber; }
            set { this.functionNumber = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public int VendorID
        {
            get { return this.vendorID; }
            set { this.vendorID = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public string AdapterName
        {
            get { return this.adapterName; }
            set { this.adapterName = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public bool Present
        {
            // Converted from the ADL integer flag, where any nonzero value becomes true.
            get { return this.present; }
            set { this.present = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public bool Exist
        {
            // Converted from the ADL integer flag, where any nonzero value becomes true.
            get { return this.exist; }
            set { this.exist = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public string DriverPath
        {
            get { return this.driverPath; }
            set { this.driverPath = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public string DriverPathExt
        {
            get { return this.driverPathExt; }
            set { this.driverPathExt = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public string PNPString
        {
            get { return this.pNPString; }
            set { this.pNPString = value; }
        }

        /// <summary>
        /// Vlastnost - vraci/nastavuje priznak
        /// </summary>
        public int OSDisplayIndex
        {
            get { return this.oSDisplayIndex; }
            set { this.oSDisplayIndex = value; }
        }
         

        /// <summary>
        /// Metoda pro ziskani iteratoru
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            throw new NotSupportedException();
        }

    }
}
