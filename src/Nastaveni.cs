/*
 * Holds the program's settings as process-wide static fields. Each field is exposed through a
 * get/set property that stores and returns the value with no checks, events or locking. The
 * defaults below apply until something assigns new values. The display window reads them in its
 * constructor to pick brushes, position, opacity and which monitoring controls to build, and it
 * writes some back, such as the text colours, the window background and the lock state. Because
 * the class is static, every window and control sees the same values, and list properties hand out
 * the live list rather than a copy.
 */
using System.Windows.Media;

using System.Collections.Generic;

namespace SystemMonitorII
{
    public static class Nastaveni
    {
        /// <summary>
        /// The display window compares this with the exact string "White": a match selects a white
        /// text brush, and any other value, including null or "white" in lower case, selects black.
        /// </summary>
        private static string pismo = "White";
        /// <summary>
        /// Default only: the display window constructor overwrites this with white or black
        /// according to Pismo, so a brush assigned here before that constructor runs is lost.
        /// </summary>
        private static Brush barvaTextu = Brushes.White;
        /// <summary>
        /// Like the upload brush below, this is replaced by the text brush in the display window
        /// constructor, so download and upload figures take the text colour.
        /// </summary>
        private static Brush barvaDownload = Brushes.SeaGreen;
        private static Brush barvaUpload = Brushes.IndianRed;
        /// <summary>
        /// The display window constructor reassigns the three progress bar brushes to these same
        /// defaults every time it runs, so values set earlier do not carry into a new window.
        /// </summary>
        private static Brush barvaProgressbaruNormal = Brushes.SeaGreen;
        private static Brush barvaProgressbaruCritical = Brushes.IndianRed;
        private static Brush barvaProgressbaruPozadi = Brushes.LightGray;
        /// <summary>
        /// Opacity used by the display window; with the default 0.8, whatever it is applied to is
        /// drawn 80 percent opaque.
        /// </summary>
        private static double pruhlednostPozadi = 0.8;
        /// <summary>
        /// Chooses where PruhlednostPozadi goes. When true, it is set on the background brush only,
        /// leaving text and bars fully opaque. When false, the brush stays opaque and the whole
        /// window's Opacity is set instead.
        /// </summary>
        private static bool pruhlednostJenPozadi = true;
        /// <summary>
        /// Stays null until a display window constructor builds a brush from BarvaPozadiHexa, or
        /// falls back to a transparent brush if that fails; code reading it earlier gets null.
        /// </summary>
        private static Brush pozadiOkna = null;
        private static Brush barvaFlashGreen = Brushes.LightGreen;
        private static Brush barvaFlashRed = Brushes.Red;
        private static Brush barvaBackFlashRed = Brushes.Sienna;
        /// <summary>
        /// ARGB colour packed into one int and split by System.Drawing.Color.FromArgb in the
        /// display window. The literal 0xFF000000 exceeds int.MaxValue, so unchecked reinterprets
        /// its bits as the int -16777216. Unpacked, that is alpha 255 with red, green and blue 0,
        /// an opaque black.
        /// </summary>
        private static int barvaPozadiHexa = unchecked((int)0xFF000000);

        /// <summary>
        /// Each flag below decides whether the display window adds the matching control when it is
        /// constructed; changing one later has no effect on a window already built.
        /// </summary>
        private static bool citacJmenoPC = false;
        private static bool citacCpuUsage = false;
        private static bool citacCpuFrequencyTotal = false;
        private static bool citacMemory = false;
        /// <summary>
        /// On by default, yet the GPU control is added only when CitacGPU_AMD_List is non-empty and
        /// CitacGPU_AMD_MonitoredIndex is above -1, so with the empty default list nothing appears.
        /// </summary>
        private static bool citacGPU = true;
        private static bool citacHddUsageSimple = false;
        private static bool citacHddActivity = false;
        private static bool citacLanSimple = false;
        private static bool citacBattery = false;
        private static bool citacPowerUptime = false;

        /// <summary>
        /// The display window reads these lists. A disk control is built only when its list has at
        /// least one checked item, and each checked adapter item gets its own LAN control.
        /// </summary>
        private static List<MyCheckedListItem> citacHddDiskySimple = new List<MyCheckedListItem>();
        private static List<MyCheckedListItem> citacHddDiskyActivity = new List<MyCheckedListItem>();
        private static List<MyCheckedListItem> citacLanAdapterySimple = new List<MyCheckedListItem>();

        /// <summary>
        /// Window Left and Top as whole numbers. The display window places itself here on
        /// construction, and whenever it moves it writes its truncated position back and saves the
        /// settings.
        /// </summary>
        private static int poziceX = 1000;
        private static int poziceY = 163;

        private static bool citacSimpleBackup = false;

        private static bool netNameOrDescription = false;
        private static bool citacHDDhideDisconnected = false;

        private static bool controlBenchmark = false;

        private static bool citacGPU_AMD_AutomaticMode = false;
        private static List<MyCheckedGPUListItem> citacGPU_AMD_List = new List<MyCheckedGPUListItem>();

        /// <summary>
        /// -1 means no selection: the display window adds the GPU control only for values above -1
        /// and passes the value on as the index.
        /// </summary>
        private static int citacGPU_AMD_MonitoredIndex = -1;

        private static string cestaSpustenehoSouboru = "";

        /// <summary>
        /// Stored as a double, unlike the int battery threshold below, so fractional values such as
        /// 80.5 are kept as given.
        /// </summary>
        private static double kritickaHranice = 80;

        private static int kritickaHraniceBaterie = 25;

        /// <summary>
        /// Timer period in milliseconds. The display window passes it once when it creates its
        /// timer, so the default 1500 gives a tick every 1.5 seconds, and a later change does not
        /// alter a running window's timer.
        /// </summary>
        private static int casovyInterval = 1500;

        /// <summary>
        /// Bare file name with no directory, so when used as a path it resolves against the
        /// process's current directory.
        /// </summary>
        private static string konfiguracniSoubor = "SystemMonitorII.xml";

        /// <summary>
        /// While true, pressing on the display window frame does not drag it. The display window
        /// constructor resets this from StartLocked, so each new window starts in the StartLocked
        /// state.
        /// </summary>
        private static bool zamekZobrazeni = true;

        private static bool startLocked = false;

        //SB
        private static bool beziZaloha = false;
        private static bool sBreplikace = false;
        private static string sBlocalCesta2 = "";
        private static string sBlocalCesta = "";
        private static string sBlocalNazev = "";
        /// <summary>
        /// 512 * 1024 = 524288, held as an int. The SBchunkSize setter stores any value it is
        /// given, including zero or negative numbers.
        /// </summary>
        private static int sBchunkSize = 512 * 1024;
        private static bool sBplanovaneZalohovaniAktivace = false;
        /// <summary>
        /// Hour and minute are plain ints with no range checks, so the setters accept values such
        /// as 25 or -1 unchanged.
        /// </summary>
        private static int sBplanovaniHodiny = 0;
        private static int sBplanovaniMinuty = 0;
        private static bool sBzachovavatStareVerze = false;
        private static string sBkonfiguraceZalohy = "FileBackupModule.xml";

        private static bool startHidden = false;


        /// <summary>
        /// The setter stores any int, and the display window treats every value below 0 the same
        /// way, as no selection.
        /// </summary>
        public static int CitacGPU_AMD_MonitoredIndex 
        {
            get 
            {
                return citacGPU_AMD_MonitoredIndex;
            }
            set 
            {
                citacGPU_AMD_MonitoredIndex = value;
            }
        }

        public static bool NetNameOrDescription
        {
            get
            {
                return netNameOrDescription;
            }
            set
            {
                netNameOrDescription = value;
            }
        }

        /// <summary>
        /// Returns the shared list object itself, so callers that add or check items change what
        /// every reader sees; the setter swaps the reference without copying.
        /// </summary>
        public static List<MyCheckedGPUListItem> CitacGPU_AMD_List
        {
            get
            {
                return citacGPU_AMD_List;
            }
            set
            {
                citacGPU_AMD_List = value;
            }
        }

        public static bool CitacGPU_AMD_AutomaticMode
        {
            get
            {
                return citacGPU_AMD_AutomaticMode;
            }
            set
            {
                citacGPU_AMD_AutomaticMode = value;
            }
        }

        public static string CestaSpustenehoSouboru
        {
            get
            {
                return cestaSpustenehoSouboru;
            }
            set
            {
                cestaSpustenehoSouboru = value;
            }
        }

        //SB
        public static bool BeziZaloha
        {
            get
            {
                return beziZaloha;
            }
            set
            {
                beziZaloha = value;
            }
        }

        public static bool ControlBenchmark
        {
            get
            {
                return controlBenchmark;
            }
            set
            {
                controlBenchmark = value;
            }
        }

        /// <summary>
        /// The display window reads this in its constructor, so a change affects the next window
        /// built, not one already showing.
        /// </summary>
        public static int BarvaPozadiHexa
        {
            get
            {
                return barvaPozadiHexa;
            }
            set
            {
                barvaPozadiHexa = value;
            }
        }

        public static bool CitacGPU
        {
            get
            {
                return citacGPU;
            }
            set
            {
                citacGPU = value;
            }
        }

        public static bool CitacHDDhideDisconnected
        {
            get
            {
                return citacHDDhideDisconnected;
            }
            set
            {
                citacHDDhideDisconnected = value;
            }
        }

        public static bool StartHidden
        {
            get
            {
                return startHidden;
            }
            set
            {
                startHidden = value;
            }
        }

        //SB
        public static bool SBreplikace
        {
            get
            {
                return sBreplikace;
            }
            set
            {
                sBreplikace = value;
            }
        }
        public static string SBlocalCesta2
        {
            get
            {
                return sBlocalCesta2;
            }
            set
            {
                sBlocalCesta2 = value;
            }
        }
        public static string SBlocalCesta
        {
            get
            {
                return sBlocalCesta;
            }
            set
            {
                sBlocalCesta = value;
            }
        }
        public static string SBlocalNazev
        {
            get
            {
                return sBlocalNazev;
            }
            set
            {
                sBlocalNazev = value;
            }
        }
        public static int SBchunkSize
        {
            get
            {
                return sBchunkSize;
            }
            set
            {
                sBchunkSize = value;
            }
        }
        public static bool SBplanovaneZalohovaniAktivace
        {
            get
            {
                return sBplanovaneZalohovaniAktivace;
            }
            set
            {
                sBplanovaneZalohovaniAktivace = value;
            }
        }
        public static int SBplanovaniHodiny
        {
            get
            {
                return sBplanovaniHodiny;
            }
            set
            {
                sBplanovaniHodiny = value;
            }
        }
        public static int SBplanovaniMinuty
        {
            get
            {
                return sBplanovaniMinuty;
            }
            set
            {
                sBplanovaniMinuty = value;
            }
        }
        public static bool SBzachovavatStareVerze
        {
            get
            {
                return sBzachovavatStareVerze;
            }
            set
            {
                sBzachovavatStareVerze = value;
            }
        }
        public static string SBkonfiguraceZalohy
        {
            get
            {
                return sBkonfiguraceZalohy;
            }
            set
            {
                sBkonfiguraceZalohy = value;
            }
        }

        public static Brush BarvaBackFlashRed
        {
            get
            {
                return barvaBackFlashRed;
            }
            set
            {
                barvaBackFlashRed = value;
            }
        }

        public static bool StartLocked
        {
            get
            {
                return startLocked;
            }
            set
            {
                startLocked = value;
            }
        }

        public static bool CitacPowerUptime
        {
            get
            {
                return citacPowerUptime;
            }
            set
            {
                citacPowerUptime = value;
            }
        }

        public static Brush BarvaFlashRed
        {
            get
            {
                return barvaFlashRed;
            }
            set
            {
                barvaFlashRed = value;
            }
        }

        public static bool CitacSimpleBackup
        {
            get
            {
                return citacSimpleBackup;
            }
            set
            {
                citacSimpleBackup = value;
            }
        }

        public static Brush BarvaFlashGreen
        {
            get
            {
                return barvaFlashGreen;
            }
            set
            {
                barvaFlashGreen = value;
            }
        }

        /// <summary>
        /// Read on each left-button press on the window frame, so a change here takes effect
        /// immediately, unlike the constructor-only settings.
        /// </summary>
        public static bool ZamekZobrazeni
        {
            get
            {
                return zamekZobrazeni;
            }
            set
            {
                zamekZobrazeni = value;
            }
        }

        public static string KonfiguracniSoubor
        {
            get
            {
                return konfiguracniSoubor;
            }
            set
            {
                konfiguracniSoubor = value;
            }
        }

        public static Brush BarvaUpload
        {
            get
            {
                return barvaUpload;
            }
            set
            {
                barvaUpload = value;
            }
        }

        public static Brush BarvaDownload
        {
            get
            {
                return barvaDownload;
            }
            set
            {
                barvaDownload = value;
            }
        }
        
        public static int KritickaHraniceBaterie
        {
            get
            {
                return kritickaHraniceBaterie;
            }
            set
            {
                kritickaHraniceBaterie = value;
            }
        }

        public static double KritickaHranice
        {
            get
            {
                return kritickaHranice;
            }
            set
            {
                kritickaHranice = value;
            }
        }

        public static bool PruhlednostJenPozadi
        {
            get
            {
                return pruhlednostJenPozadi;
            }
            set
            {
                pruhlednostJenPozadi = value;
            }
        }

        /// <summary>
        /// Stored as given with no range check; the display window applies it either to the
        /// background brush or to the whole window, depending on PruhlednostJenPozadi.
        /// </summary>
        public static double PruhlednostPozadi
        {
            get
            {
                return pruhlednostPozadi;
            }
            set
            {
                pruhlednostPozadi = value;
            }
        }

        public static Brush BarvaProgressbaruCritical
        {
            get
            {
                return barvaProgressbaruCritical;
            }
            set
            {
                barvaProgressbaruCritical = value;
            }
        }

        public static Brush BarvaProgressbaruNormal
        {
            get
            {
                return barvaProgressbaruNormal;
            }
            set
            {
                barvaProgressbaruNormal = value;
            }
        }

        public static int CasovyInterval
        {
            get
            {
                return casovyInterval;
            }
            set
            {
                casovyInterval = value;
            }
        }

        public static Brush BarvaTextu
        {
            get
            {
                return barvaTextu;
            }
            set
            {
                barvaTextu = value;
            }
        }
        
        public static Brush BarvaProgressbaruPozadi
        {
            get 
            {
                return barvaProgressbaruPozadi;
            }
            set 
            {
                barvaProgressbaruPozadi = value;
            }
        }
        
        /// <summary>
        /// Returns null until a display window has been constructed, because only that constructor
        /// assigns the backing field.
        /// </summary>
        public static Brush PozadiOkna 
        {
            get 
            {
                return pozadiOkna;
            }
            set 
            {
                pozadiOkna = value;
            }
        }
        
        /// <summary>
        /// Hands out the live adapter list; the display window walks it in order, so the list order
        /// fixes the order of the LAN controls.
        /// </summary>
        public static List<MyCheckedListItem> CitacLanAdapterySimple 
        {
            get 
            {
                return citacLanAdapterySimple;
            }
            set 
            {
                citacLanAdapterySimple = value;
            }
        }
        
        /// <summary>
        /// Reads and writes the field citacHddDiskySimple; the display window passes this very list
        /// object to its disk usage control.
        /// </summary>
        public static List<MyCheckedListItem> CitacHddDisky
        {
            get
            {
                return citacHddDiskySimple;
            }
            set
            {
                citacHddDiskySimple = value;
            }
        }

        /// <summary>
        /// The display window passes this list object, unchecked items included, to its disk
        /// activity control once at least one item is checked.
        /// </summary>
        public static List<MyCheckedListItem> CitacHddDiskyActivity
        {
            get
            {
                return citacHddDiskyActivity;
            }
            set
            {
                citacHddDiskyActivity = value;
            }
        }

        public static bool CitacBattery
        {
            get
            {
                return citacBattery;
            }
            set
            {
                citacBattery = value;
            }
        }

        public static bool CitacLanSimple
        {
            get
            {
                return citacLanSimple;
            }
            set
            {
                citacLanSimple = value;
            }
        }

        public static bool CitacHddActivity
        {
            get
            {
                return citacHddActivity;
            }
            set
            {
                citacHddActivity = value;
            }
        }

        public static bool CitacHddUsageSimple
        {
            get
            {
                return citacHddUsageSimple;
            }
            set
            {
                citacHddUsageSimple = value;
            }
        }

        public static bool CitacMemory
        {
            get
            {
                return citacMemory;
            }
            set
            {
                citacMemory = value;
            }
        }

        public static bool CitacCpuFrequencyTotal
        {
            get
            {
                return citacCpuFrequencyTotal;
            }
            set
            {
                citacCpuFrequencyTotal = value;
            }
        }

        public static bool CitacCpuUsage
        {
            get
            {
                return citacCpuUsage;
            }
            set
            {
                citacCpuUsage = value;
            }
        }

        public static bool CitacJmenoPC
        {
            get
            {
                return citacJmenoPC;
            }
            set
            {
                citacJmenoPC = value;
            }
        }

        public static int PoziceY
        {
            get
            {
                return poziceY;
            }
            set
            {
                poziceY = value;
            }
        }

        public static int PoziceX
        {
            get
            {
                return poziceX;
            }
            set
            {
                poziceX = value;
            }
        }

        /// <summary>
        /// String comparison is ordinal and case-sensitive, so only the exact value "White" keeps
        /// white text.
        /// </summary>
        public static string Pismo 
        {
            get 
            {
                return pismo;
            }
            set 
            {
                pismo = value;
            }
        }
    }
}
