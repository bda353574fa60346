/*
 * Wraps the AMD Display Library (ADL) to list graphics adapters, read Overdrive 5 sensor values
 * and limits, and set or reset fan speed. InicializujADL fills the adapter list and sets the
 * action flag that the polling loop depends on. VratUnikatniAdaptery then reduces that list to one
 * entry per bus. The one-shot methods each open an ADL session, marshal a structure into co-task
 * memory, call a driver function, copy the result back and close the session. StartStatus5Threaded
 * instead runs Status5Threaded on a worker thread that keeps one session open, reports readings
 * through PosliDelegata every interval and applies fan values left in a shared field, until action
 * becomes false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace SystemMonitorII.AMD
{ 
    /// <summary>
    /// State is kept per instance: the adapter list, the loop flag, the worker thread reference and
    /// the pending fan value. The worker thread and callers of the public methods both read and
    /// write these fields.
    /// </summary>
    public class AMD_ADL_5
    {

        // promenne (globalni v ramci tridy)

            // bool jestli vlakno monitoruje vykon karty
            private bool action = false;
            /// <summary>
            /// Holds the thread from the latest StartStatus5Threaded call, so a second start
            /// replaces the stored reference. It stays null until the first start, and
            /// StopStatus5Threaded aborts whatever it references.
            /// </summary>
            private Thread pracovniVlakno = null;
            // delegat pro vykresleni vysledku primo ve vlakne
            public delegate void Delegat(AMD_ADL_5_Overdrive5Status overdriveStatus);
            /// <summary>
            /// Event pro delegata v samostatnem vlaku
            /// </summary>
            public event Delegat PosliDelegata;
            /// <summary>
            /// Metoda pro zavolani Eventu
            /// </summary>
            /// <param name="overdriveStatus">Status karty</param>
            public void InformujDelegata(AMD_ADL_5_Overdrive5Status overdriveStatus)
            {
                // Called from the worker thread, so handlers run on that thread and not on the UI
                // thread. A Windows Forms handler has to marshal to its control before touching
                // it. A null status means the read failed. The delegate is read once, so a handler
                // removed on the UI thread meanwhile cannot leave it null between test and call.
                Delegat d = PosliDelegata;
                if (d != null)
                {
                    d(overdriveStatus);
                }
            }

            // pokud je -1, nema reagovat, nastavovat
            private int novaHodnotaOtacek = -1;
            // index aktualniho adapteru (grafickeho chipu)
            private int threadAdapterIndex = -1;
            // manager (pauza, nebo resume)
            public ManualResetEvent Manazer = new ManualResetEvent(true);
            // list dostupnych adapteru
            private List<AMD_ADL_5_DriveInfo> poleAdapteru = new List<AMD_ADL_5_DriveInfo>();


        // inicializace ADL a nacteni seznamu adapteru
        public string InicializujADL()
        {
                
            // The result is "OK" on success, "No Adapters" when the count is zero or less, "AMD
            // ADL Error Code n" with the last ADL status on failure, or the exception message if
            // anything throws. action follows success, so the worker loop only runs after an "OK"
            // here or after Action is set directly.
            string text = "ERROR";
            try
            {
                // status starts at -1, which is not ADL_OK, so a missing ADL_Main_Control_Create
                // entry point falls into the error branch at the end.
                int status = -1;
                int numberOfAdapters = 0;

                // init adl
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }

                // pokud nenastala chyba, provedi dalsi akci
                if (status == ATI.ADL.ADL.ADL_OK)
                {

                    // get No. of adapters
                    if (ATI.ADL.ADL.ADL_Adapter_NumberOfAdapters_Get != null) { ATI.ADL.ADL.ADL_Adapter_NumberOfAdapters_Get(ref numberOfAdapters); }
                    // If the NumberOfAdapters entry point is missing, numberOfAdapters stays 0 and
                    // the method returns "No Adapters".
                    if (numberOfAdapters > 0)
                    {
                        ATI.ADL.ADLAdapterInfoArray info = new ATI.ADL.ADLAdapterInfoArray();
                        if (ATI.ADL.ADL.ADL_Adapter_AdapterInfo_Get != null)
                        {

                            IntPtr buffer = IntPtr.Zero;

                            // Marshal.SizeOf gives the unmanaged size of the whole array
                            // structure, and that size is passed to the driver as the buffer
                            // length.
                            int size = Marshal.SizeOf(info);

                            buffer = Marshal.AllocCoTaskMem(size);
                            // Copies the empty structure into the new block. false is passed
                            // because the freshly allocated memory holds no earlier structure
                            // whose contents need releasing.
                            Marshal.StructureToPtr(info, buffer, false);

                            if (ATI.ADL.ADL.ADL_Adapter_AdapterInfo_Get != null)
                            {
                                status = ATI.ADL.ADL.ADL_Adapter_AdapterInfo_Get(buffer, size);
                                if (status == ATI.ADL.ADL.ADL_OK)
                                {
                                    // Copies the driver-filled block back into the managed
                                    // structure before any entry is read.
                                    info = (ATI.ADL.ADLAdapterInfoArray)Marshal.PtrToStructure(buffer, info.GetType());

                                    int isActive = 0;

                                    // The loop indexes info.ADLAdapterInfo[i] numberOfAdapters
                                    // times, so the array inside the marshaled structure must have
                                    // at least that many entries.
                                    for (int i = 0; i < numberOfAdapters; i++)
                                    {
                                        // If this entry point is missing, status still holds
                                        // ADL_OK from the info call and isActive keeps its last
                                        // value, 0 at the start. In that case every adapter is
                                        // still added.
                                        if (ATI.ADL.ADL.ADL_Adapter_Active_Get != null) { status = ATI.ADL.ADL.ADL_Adapter_Active_Get(info.ADLAdapterInfo[i].AdapterIndex, ref isActive); }
                                        // An adapter whose activity query fails is left out of
                                        // poleAdapteru, so its index never reaches
                                        // VratUnikatniAdaptery or the Adaptery property.
                                        if (status == ATI.ADL.ADL.ADL_OK)
                                        {

                                            AMD_ADL_5_DriveInfo novyAda = new AMD_ADL_5_DriveInfo();

                                            // Any nonzero driver value counts as true. The same
                                            // rule is used for Present and Exist below.
                                            novyAda.IsEnabled = (0 == isActive) ? false : true;
                                            novyAda.AdapterIndex = info.ADLAdapterInfo[i].AdapterIndex;
                                            novyAda.UDID = info.ADLAdapterInfo[i].UDID;
                                            novyAda.BusNumber = info.ADLAdapterInfo[i].BusNumber;
                                            novyAda.DriverNumber = info.ADLAdapterInfo[i].DriverNumber;
                                            novyAda.FunctionNumber = info.ADLAdapterInfo[i].FunctionNumber;
                                            novyAda.VendorID = info.ADLAdapterInfo[i].VendorID;
                                            novyAda.AdapterName = info.ADLAdapterInfo[i].AdapterName;
                                            novyAda.DisplayName = info.ADLAdapterInfo[i].DisplayName;
                                            novyAda.Present = (info.ADLAdapterInfo[i].Present == 0) ? false : true;
                                            novyAda.Exist = (info.ADLAdapterInfo[i].Exist == 0) ? false : true;
                                            novyAda.DriverPath = info.ADLAdapterInfo[i].DriverPath;
                                            novyAda.DriverPathExt = info.ADLAdapterInfo[i].DriverPathExt;
                                            novyAda.PNPString = info.ADLAdapterInfo[i].PNPString;
                                            novyAda.OSDisplayIndex = info.ADLAdapterInfo[i].OSDisplayIndex;

                                            // Entries are appended to poleAdapteru, which this
                                            // method does not clear first.
                                            poleAdapteru.Add(novyAda);

                                        }
                                    }
                                    // "OK" is returned even if every adapter was skipped in the
                                    // loop, so callers should also check that the Adaptery list is
                                    // not empty.
                                    text = "OK";
                                    action = true;
                                }
                            }
                            else
                            {
                                text = "AMD ADL Error Code " + status;
                                action = false;
                            }

                            // The block is released whether or not the info call succeeded.
                            if (IntPtr.Zero != buffer)
                            {
                                Marshal.FreeCoTaskMem(buffer);
                            }
                        }

                        else
                        {

                            text = "AMD ADL Error Code " + status;
                            action = false;
                        }

                    }
                    else
                    {
                        text = "No Adapters";
                        action = false;
                    }

                    // The session is closed before returning, and each later method opens its own.
                    // Only the values copied into poleAdapteru outlive this call.
                    if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }
                    
                }
                else
                {
                    text = "AMD ADL Error Code " + status;
                    action = false;
                }
                return text;
            }
            catch (Exception E)
            {
                action = false;
                // The exception message is returned in place of a status text, so the caller
                // cannot tell the two apart by type.
                return E.Message;
            }
        }

        /// <summary>
        /// Zavola zjisteni informaci, zjisti ADAPTERY a posle je v setrizenem ulpnem stavu
        /// </summary>
        /// <returns>List Adapteru v normalním seznamu</returns>
        public List<MyCheckedGPUListItem> VratUnikatniAdaptery()
        {
            // setrizeni adapteru na unikatni adaptery
            poleAdapteru.Sort(delegate(AMD_ADL_5_DriveInfo p1, AMD_ADL_5_DriveInfo p2) { return p1.AdapterIndex.CompareTo(p2.AdapterIndex); });

            // vratim list vybranych itemu (udelam podelgat na pole adapteru) a vratim uz jen jednoprvkovy seznam
            List<MyCheckedGPUListItem> output = new List<MyCheckedGPUListItem>();

            // The list is sorted by AdapterIndex, and only the first entry of each run of equal
            // BusNumber is kept. Example: indexes 0,1,2 on buses 1,1,2 give items for 0 and 2. The
            // check only looks at neighbours, so buses 1,2,1 keep all three. The sort reorders
            // poleAdapteru in place, which Adaptery then shows. An empty list gives an empty
            // result.
            if (poleAdapteru.Count > 1)
            {
                output.Add(new MyCheckedGPUListItem(poleAdapteru[0].AdapterName, poleAdapteru[0].AdapterIndex, false));

                for (int i = 1; i < poleAdapteru.Count; i++)
                {
                    // Compares only with the entry just before it in AdapterIndex order, not with
                    // every earlier entry.
                    if (poleAdapteru[i].BusNumber != poleAdapteru[i - 1].BusNumber)
                    {
                        output.Add(new MyCheckedGPUListItem(poleAdapteru[i].AdapterName, poleAdapteru[i].AdapterIndex, false));
                    }
                }
            }
            else if (poleAdapteru.Count == 1)
            {
                // With one adapter there is nothing to compare, so it is returned as is.
                output.Add(new MyCheckedGPUListItem(poleAdapteru[0].AdapterName, poleAdapteru[0].AdapterIndex, false));
            }

            return output;
        }

        // zjisteni funkcnosti adapteru
        public AMD_ADL_5_Overdrive5Status VratStatus5(int adapterIndex)
        {
            // Takes one reading of temperature, fan speed and activity. The result is null if the
            // session cannot open or anything throws. Each group is independent: a missing entry
            // point sets that group to -1, while a non-OK status leaves the values the new status
            // object was created with.
            try
            {
                
                AMD_ADL_5_Overdrive5Status overdrive5Status = new AMD_ADL_5_Overdrive5Status();
                // -1 is not ADL_OK, so a missing Create entry point leads to the null return
                // below.
                int status = -1;
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }
                if (status == ATI.ADL.ADL.ADL_OK)
                {

                    #region teplota
                    IntPtr buffer = IntPtr.Zero;
                    ATI.ADL.ADLTemperature temperature = new ATI.ADL.ADLTemperature();

                    // set the temperature Type if necessary
                    int temperatureSize = Marshal.SizeOf(temperature);

                    // iSize must be set before StructureToPtr so the size travels to the driver
                    // inside the buffer.
                    temperature.iSize = temperatureSize;

                    buffer = Marshal.AllocCoTaskMem(temperatureSize);
                    Marshal.StructureToPtr(temperature, buffer, false);

                    if (ATI.ADL.ADL.ADL_Overdrive5_Temperature_Get != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_Temperature_Get(adapterIndex, 0, buffer);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            temperature = (ATI.ADL.ADLTemperature)Marshal.PtrToStructure(buffer, temperature.GetType());
                            // Integer division truncates the value. For example, 65500 becomes 65,
                            // and 65999 also becomes 65.
                            overdrive5Status.Temperature = Convert.ToInt32(temperature.iTemperature / 1000);
                        }
                    }
                    else
                    {
                        overdrive5Status.Temperature = -1;
                    }
                    #endregion
                    #region turace

                    IntPtr buffer4 = IntPtr.Zero;
                    ATI.ADL.ADLFanSpeed fanSpeed = new ATI.ADL.ADLFanSpeed();

                    // set the FanSpeed Type if necessary
                    fanSpeed.iSpeedType = ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
                    // The percent speed type is set before marshaling so the request in the buffer
                    // asks for percent.
                    int fanSpeedSize = Marshal.SizeOf(fanSpeed);
                    fanSpeed.iSize = fanSpeedSize;
                    buffer4 = Marshal.AllocCoTaskMem(fanSpeedSize);
                    Marshal.StructureToPtr(fanSpeed, buffer4, false);

                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Get != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Get(adapterIndex, 0, buffer4);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            fanSpeed = (ATI.ADL.ADLFanSpeed)Marshal.PtrToStructure(buffer4, fanSpeed.GetType());
                            overdrive5Status.FanSpeed = fanSpeed.iFanSpeed;
                            // The type is copied from the returned structure, so callers can tell
                            // which unit FanSpeed is in.
                            overdrive5Status.FanSpeedType = fanSpeed.iSpeedType;
                        }
                    }
                    else
                    {
                        overdrive5Status.FanSpeed = -1;
                    }
                    #endregion
                    #region zateze karty

                    IntPtr buffer5 = IntPtr.Zero;
                    ATI.ADL.ADLPMActivity activity = new ATI.ADL.ADLPMActivity();

                    // set the Activity size
                    int activitySize = Marshal.SizeOf(activity);
                    activity.iSize = activitySize;
                    // allocate memory
                    buffer5 = Marshal.AllocCoTaskMem(activitySize);
                    Marshal.StructureToPtr(activity, buffer5, false);

                    if (ATI.ADL.ADL.ADL_Overdrive5_CurrentActivity_Get != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_CurrentActivity_Get(adapterIndex, buffer5);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            activity = (ATI.ADL.ADLPMActivity)Marshal.PtrToStructure(buffer5, activity.GetType());

                            // Integer division: an iEngineClock of 85000 gives 850, and the memory
                            // clock is scaled the same way.
                            overdrive5Status.GpuFrequency = Convert.ToInt32(activity.iEngineClock / 100);
                            overdrive5Status.GpuUtilization = Convert.ToInt32(activity.iActivityPercent);
                            overdrive5Status.MemFrequency = Convert.ToInt32(activity.iMemoryClock / 100);
                            // Converting to double before dividing keeps the fraction: 1150 gives
                            // 1.15, where integer division would give 1.
                            overdrive5Status.Voltage = Convert.ToDouble(activity.iVddc) / 1000;
                        }
                    }
                    else
                    {
                        overdrive5Status.GpuFrequency = -1;
                        overdrive5Status.GpuUtilization = -1;
                        overdrive5Status.MemFrequency = -1;
                        overdrive5Status.Voltage = -1;
                    }
                    #endregion

                    #region uvolneni pameti
                    // Each buffer was allocated above whatever the outcome of its call, so each is
                    // released here in reverse order.
                    if (IntPtr.Zero != buffer5)
                    {
                        Marshal.FreeCoTaskMem(buffer5);
                    }

                    if (IntPtr.Zero != buffer4)
                    {
                        Marshal.FreeCoTaskMem(buffer4);
                    }

                    if (IntPtr.Zero != buffer)
                    {
                        Marshal.FreeCoTaskMem(buffer);
                    }
                    #endregion

                }
                else
                {
                    // Returns without Destroy because no session was opened.
                    return null;
                }
                // Closes the session opened at the start of this call, after all three buffers are
                // released.
                if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }


                return overdrive5Status;
            }
            catch
            {
                return null;
            }
            
        }

        // zjisteni informaci od karty
        public AMD_ADL_5_Overdrive5Info VratInfo5(int adapterIndex)
        {
            // Reads the fan limits and the Overdrive clock and voltage ranges for one adapter. The
            // null and -1 rules are the same as in VratStatus5, and the scaling matches it, so
            // live readings can be compared directly against these limits.
            try
            {
                AMD_ADL_5_Overdrive5Info overdrive5Info = new AMD_ADL_5_Overdrive5Info();
                int status = -1;
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }
                if (status == ATI.ADL.ADL.ADL_OK)
                {

                    // chlazeni
                    IntPtr buffer2 = IntPtr.Zero;
                    ATI.ADL.ADLFanSpeedInfo fanInfo = new ATI.ADL.ADLFanSpeedInfo();
                    int activitySize2 = Marshal.SizeOf(fanInfo);
                    // As with every ADL structure here, iSize is filled in before the structure is
                    // copied to the buffer.
                    fanInfo.iSize = activitySize2;
                    buffer2 = Marshal.AllocCoTaskMem(activitySize2);
                    Marshal.StructureToPtr(fanInfo, buffer2, false);

                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeedInfo_Get != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeedInfo_Get(adapterIndex, 0, buffer2);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            fanInfo = (ATI.ADL.ADLFanSpeedInfo)Marshal.PtrToStructure(buffer2, fanInfo.GetType());
                            // Percent and RPM limits are copied as given, with no scaling.
                            overdrive5Info.FanSpeedMaxPercent = fanInfo.iMaxPercent;
                            overdrive5Info.FanSpeedMaxRPM = fanInfo.iMaxRPM;
                            overdrive5Info.FanSpeedMinPercent = fanInfo.iMinPercent;
                            overdrive5Info.FanSpeedMinRPM = fanInfo.iMinRPM;
                        }
                    }
                    else
                    {
                        overdrive5Info.FanSpeedMaxPercent = -1;
                        overdrive5Info.FanSpeedMaxRPM = -1;
                        overdrive5Info.FanSpeedMinPercent = -1;
                        overdrive5Info.FanSpeedMinRPM = -1;
                    }

                    // get
                    IntPtr buffer3 = IntPtr.Zero;
                    ATI.ADL.ADLODParameters odParameters = new ATI.ADL.ADLODParameters();
                    int activitySize = Marshal.SizeOf(odParameters);
                    odParameters.iSize = activitySize;
                    buffer3 = Marshal.AllocCoTaskMem(activitySize);
                    Marshal.StructureToPtr(odParameters, buffer3, false);

                    if (ATI.ADL.ADL.ADL_Overdrive5_ODParameters_Get != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_ODParameters_Get(adapterIndex, buffer3);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            odParameters = (ATI.ADL.ADLODParameters)Marshal.PtrToStructure(buffer3, odParameters.GetType());

                            // Same scale as the live clocks in VratStatus5. For example, an iMax
                            // of 110000 gives 1100.
                            overdrive5Info.GpuFrequencyMax = Convert.ToInt32(odParameters.sEngineClock.iMax / 100);
                            overdrive5Info.GpuFrequencyMin = Convert.ToInt32(odParameters.sEngineClock.iMin / 100);
                            overdrive5Info.MemFrequencyMax = Convert.ToInt32(odParameters.sMemoryClock.iMax / 100);
                            overdrive5Info.MemFrequencyMin = Convert.ToInt32(odParameters.sMemoryClock.iMin / 100);
                            // Divided as a double, so 1250 gives 1.25.
                            overdrive5Info.VoltageMax = Convert.ToDouble(odParameters.sVddc.iMax) / 1000;
                            overdrive5Info.VoltageMin = Convert.ToDouble(odParameters.sVddc.iMin) / 1000;
                        }
                    }
                    else
                    {
                        overdrive5Info.GpuFrequencyMax = -1;
                        overdrive5Info.GpuFrequencyMin = -1;
                        overdrive5Info.MemFrequencyMax = -1;
                        overdrive5Info.MemFrequencyMin = -1;
                        overdrive5Info.VoltageMax = -1;
                        overdrive5Info.VoltageMin = -1;
                    }

                    // uvolnim
                    if (IntPtr.Zero != buffer2)
                    {
                        // Both blocks are released whatever the outcomes of their calls.
                        Marshal.FreeCoTaskMem(buffer2);
                    }

                    if (IntPtr.Zero != buffer3)
                    {
                        Marshal.FreeCoTaskMem(buffer3);
                    }

                }
                else { return null; }
                if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }
                return overdrive5Info;
            }
            catch
            {
                return null;
            }
            
            
        }


        // spusti vlakno, co nepretrzite zjistuje hodnoty a nastavuje otacky GPU
        public bool StartStatus5Threaded(int adapterIndex)
        {
            // The index is stored before the check, so even a rejected negative index overwrites
            // the field. If action is false when the thread starts, the loop body never runs, but
            // the automatic-mode reset, buffer release and Destroy after it still do.
            threadAdapterIndex = adapterIndex;

            if (adapterIndex > -1)
            {
                // IsBackground is not set, so this is a foreground thread that keeps the process
                // alive until Status5Threaded returns.
                pracovniVlakno = new Thread(new ThreadStart(Status5Threaded));
                pracovniVlakno.Start();
                return true;
            }
            else
            {
                return false;
            }

        }

        // hisoricka stara metoda
        public bool StopStatus5Threaded()
        {
            try
            {
                if (pracovniVlakno != null)
                {
                    // Abort raises ThreadAbortException in the worker, which lands in its outer
                    // catch and sends null to handlers. On that path the fan reset, buffer release
                    // and Destroy after the loop are skipped. Setting Action to false instead lets
                    // the loop end normally. The method returns true even when no thread was
                    // started.
                    pracovniVlakno.Abort();
                }
                return true;
            }
            catch
            {
                // false is returned only when Abort itself throws.
                return false;
            }
        }

        // vlakno pro start
        private void Status5Threaded()
        {
            // Runs on the worker thread. It opens one ADL session, allocates three buffers once
            // and reuses them every pass, reads the sensors, raises the event, and then applies a
            // fan value. It sleeps between passes until action turns false, then in automatic mode
            // returns the fan to the driver default and releases everything.
            try
            {


                // One status object is reused and passed to handlers on every pass. A handler that
                // keeps the reference sees it change, and a read that fails leaves the previous
                // value in that field.
                AMD_ADL_5_Overdrive5Status overdrive5Status = new AMD_ADL_5_Overdrive5Status();
                int status = -1;
                // This session stays open for the whole life of the loop. The one-shot methods
                // open and close their own sessions independently.
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }
                if (status == ATI.ADL.ADL.ADL_OK)
                {

                    // Allocated once outside the loop; every read call overwrites the same block.
                    IntPtr buffer = IntPtr.Zero;
                    ATI.ADL.ADLTemperature temperature = new ATI.ADL.ADLTemperature();

                    // set the temperature Type if necessary
                    int temperatureSize = Marshal.SizeOf(temperature);

                    temperature.iSize = temperatureSize;

                    buffer = Marshal.AllocCoTaskMem(temperatureSize);
                    Marshal.StructureToPtr(temperature, buffer, false);


                    IntPtr buffer4 = IntPtr.Zero;
                    ATI.ADL.ADLFanSpeed fanSpeed = new ATI.ADL.ADLFanSpeed();

                    // set the FanSpeed Type if necessary
                    fanSpeed.iSpeedType = ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
                    int fanSpeedSize = Marshal.SizeOf(fanSpeed);
                    fanSpeed.iSize = fanSpeedSize;
                    buffer4 = Marshal.AllocCoTaskMem(fanSpeedSize);
                    Marshal.StructureToPtr(fanSpeed, buffer4, false);


                    IntPtr buffer5 = IntPtr.Zero;
                    ATI.ADL.ADLPMActivity activity = new ATI.ADL.ADLPMActivity();

                    // set the Activity size
                    int activitySize = Marshal.SizeOf(activity);
                    activity.iSize = activitySize;
                    // allocate memory
                    buffer5 = Marshal.AllocCoTaskMem(activitySize);
                    Marshal.StructureToPtr(activity, buffer5, false);



                    // ********************* nastaveni delegatniho vlakna pro ovladani karty
                    while (action)
                    {

                        // vycitani hodnot
                        try
                        {


                            // Reads use the threadAdapterIndex field set by StartStatus5Threaded,
                            // not a parameter.
                            if (ATI.ADL.ADL.ADL_Overdrive5_Temperature_Get != null)
                            {
                                status = ATI.ADL.ADL.ADL_Overdrive5_Temperature_Get(threadAdapterIndex, 0, buffer);
                                if (status == ATI.ADL.ADL.ADL_OK)
                                {
                                    temperature = (ATI.ADL.ADLTemperature)Marshal.PtrToStructure(buffer, temperature.GetType());
                                    overdrive5Status.Temperature = Convert.ToInt32(temperature.iTemperature / 1000);
                                }
                            }
                            else
                            {
                                overdrive5Status.Temperature = -1;
                            }


                            if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Get != null)
                            {
                                status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Get(threadAdapterIndex, 0, buffer4);
                                if (status == ATI.ADL.ADL.ADL_OK)
                                {
                                    fanSpeed = (ATI.ADL.ADLFanSpeed)Marshal.PtrToStructure(buffer4, fanSpeed.GetType());
                                    overdrive5Status.FanSpeed = fanSpeed.iFanSpeed;
                                    overdrive5Status.FanSpeedType = fanSpeed.iSpeedType;
                                }
                            }
                            else
                            {
                                overdrive5Status.FanSpeed = -1;
                            }


                            if (ATI.ADL.ADL.ADL_Overdrive5_CurrentActivity_Get != null)
                            {
                                status = ATI.ADL.ADL.ADL_Overdrive5_CurrentActivity_Get(threadAdapterIndex, buffer5);
                                if (status == ATI.ADL.ADL.ADL_OK)
                                {
                                    activity = (ATI.ADL.ADLPMActivity)Marshal.PtrToStructure(buffer5, activity.GetType());

                                    overdrive5Status.GpuFrequency = Convert.ToInt32(activity.iEngineClock / 100);
                                    overdrive5Status.GpuUtilization = Convert.ToInt32(activity.iActivityPercent);
                                    overdrive5Status.MemFrequency = Convert.ToInt32(activity.iMemoryClock / 100);
                                    overdrive5Status.Voltage = Convert.ToDouble(activity.iVddc) / 1000;
                                }
                            }
                            else
                            {
                                overdrive5Status.GpuFrequency = -1;
                                overdrive5Status.GpuUtilization = -1;
                                overdrive5Status.MemFrequency = -1;
                                overdrive5Status.Voltage = -1;
                            }

                            // Handlers run before the fan logic below, so the reported FanSpeed is
                            // the value from before any change made in this pass.
                            InformujDelegata(overdrive5Status);
                        }
                        catch
                        {
                            // An exception in any read sends null, and the loop continues with the
                            // fan logic using the last values held in overdrive5Status.
                            InformujDelegata(null);
                        }

                        // Turns temperature directly into a fan percent: 35 gives 20, 65 gives 65,
                        // and 90 gives 100. A Temperature of -1 from a missing entry point gives
                        // 20. This runs every pass and overwrites any value set by
                        // NastavOtackyProcentThreaded before the check below.
                        if (Nastaveni.CitacGPU_AMD_AutomaticMode)
                        {
                            if (overdrive5Status.Temperature < 40)
                            {
                                novaHodnotaOtacek = 20;
                            }
                            else if (overdrive5Status.Temperature > 80)
                            {
                                novaHodnotaOtacek = 100;
                            }
                            else
                            {
                                novaHodnotaOtacek = overdrive5Status.Temperature;
                            }

                        }

                        // -1 means nothing is pending. A target equal to the last reading is not
                        // written and not cleared. For example, a manual 50 while the fan reads 50
                        // stays pending and is written on a later pass if the reading moves away
                        // from 50.
                        if (novaHodnotaOtacek > -1 && novaHodnotaOtacek != overdrive5Status.FanSpeed)
                        {
                            try
                            {
                                // A target of 0 hands control back to the driver default, and any
                                // positive value is sent as a percent.
                                if (novaHodnotaOtacek > 0)
                                {
                                    IntPtr buffer6 = IntPtr.Zero;

                                    ATI.ADL.ADLFanSpeed fanSpeed1 = new ATI.ADL.ADLFanSpeed();

                                    // set the FanSpeed Type if necessary
                                    int fanSpeedSize1 = Marshal.SizeOf(fanSpeed1);
                                    fanSpeed1.iSize = fanSpeedSize1;
                                    fanSpeed1.iSpeedType = ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
                                    // The value is passed as given; nothing in this class limits
                                    // it to 0–100.
                                    fanSpeed1.iFanSpeed = novaHodnotaOtacek;
                                    fanSpeed1.iFlags = 0;

                                    buffer6 = Marshal.AllocCoTaskMem(fanSpeedSize1);
                                    Marshal.StructureToPtr(fanSpeed1, buffer6, false);
                                    // The returned status is not checked, so a failed write is not
                                    // retried once the pending value is cleared below.
                                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Set != null) { status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Set(threadAdapterIndex, 0, buffer6); }

                                    if (IntPtr.Zero != buffer6)
                                    {
                                        Marshal.FreeCoTaskMem(buffer6);
                                    }
                                }
                                else
                                {
                                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeedToDefault_Set != null) { status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeedToDefault_Set(threadAdapterIndex, 0); }

                                }
                            }
                            catch
                            {
                                //error
                            }
                            // Cleared after any attempt, whether it succeeded, failed or threw, so
                            // a manual request is tried once.
                            novaHodnotaOtacek = -1;
                        }

                        // Sleep takes milliseconds, and the interval is read again every pass.
                        // action is checked only after the sleep, so stopping can take up to one
                        // interval.
                        Thread.Sleep(Nastaveni.CasovyInterval);
                    }

                    // In automatic mode the fan is returned to the driver default when the loop
                    // ends. In manual mode the last speed set stays in effect.
                    if (Nastaveni.CitacGPU_AMD_AutomaticMode)
                    {
                        try
                        {
                            if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeedToDefault_Set != null) { ATI.ADL.ADL.ADL_Overdrive5_FanSpeedToDefault_Set(threadAdapterIndex, 0); }
                        }
                        catch
                        {
                            //error
                        }
                    }

                    // uvolnit
                    if (IntPtr.Zero != buffer5)
                    {
                        // The three read buffers are released only after the loop has ended.
                        Marshal.FreeCoTaskMem(buffer5);
                    }

                    if (IntPtr.Zero != buffer4)
                    {
                        Marshal.FreeCoTaskMem(buffer4);
                    }

                    if (IntPtr.Zero != buffer)
                    {
                        Marshal.FreeCoTaskMem(buffer);
                    }
                }
                else
                {
                    // chyba
                    action = false;
                }
                // Destroy also runs after a failed Create, because this call sits outside the
                // branch.
                if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }

            }
            catch
            {
                // Also catches failures from the setup before the loop, such as allocation, and
                // reports them as a null status.
                InformujDelegata(null);
            }
  


        }

        public void ThreadManagerSet()
        {
        }

        // nastaveni otacek
        public void NastavOtackyProcentThreaded(int procent)
        {
            try
            {
                // Only stores the value. The worker applies it on its next pass: a positive value
                // is written as a percent, 0 restores the driver default, and -1 cancels the
                // request. In automatic mode the temperature curve overwrites it before it is
                // checked.
                novaHodnotaOtacek = procent;
            }
            catch
            { }
        }
        /// <summary>
        /// Sets a percent fan speed directly with its own session, apart from the worker. It
        /// returns true only when FanSpeed_Set returns ADL_OK, and false for a failed Create, a
        /// missing entry point, a bad status or an exception.
        /// </summary>
        public bool NastavOtackyProcent(int adapterIndex, int otackyProcent)
        {
            bool vysledek = false;
            try
            {
                int status = -1;
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }
                if (status == ATI.ADL.ADL.ADL_OK)
                {

                    IntPtr buffer = IntPtr.Zero;
                    ATI.ADL.ADLFanSpeed fanSpeed = new ATI.ADL.ADLFanSpeed();

                    // set the FanSpeed Type if necessary
                    fanSpeed.iSpeedType = ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
                    fanSpeed.iFanSpeed = otackyProcent;
                    fanSpeed.iFlags = 0;
                    int fanSpeedSize = Marshal.SizeOf(fanSpeed);
                    fanSpeed.iSize = fanSpeedSize;
                    fanSpeed.iSpeedType = ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
                    buffer = Marshal.AllocCoTaskMem(fanSpeedSize);
                    Marshal.StructureToPtr(fanSpeed, buffer, false);
                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Set != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Set(adapterIndex, 0, buffer);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            vysledek = true;
                        }
                    }
                    else
                    {
                        vysledek = false;
                    }

                    // uvolnit
                    if (IntPtr.Zero != buffer)
                    {
                        Marshal.FreeCoTaskMem(buffer);
                    }
                }
                else
                {
                    vysledek = false;
                }
                if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }

                return vysledek;
            }
            catch
            {
                vysledek = false;
                return vysledek;
            }
        }

        // nastaveni otacek
        public bool NastavOtackyRPM(int adapterIndex, int otackyRPM)
        {
            // Same flow as NastavOtackyProcent, but the speed type is RPM, so otackyRPM is sent as
            // a rotation rate rather than a percent.
            bool vysledek = false;
            try
            {
                int status = -1;
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }
                if (status == ATI.ADL.ADL.ADL_OK)
                {

                    IntPtr buffer = IntPtr.Zero;
                    ATI.ADL.ADLFanSpeed fanSpeed = new ATI.ADL.ADLFanSpeed();

                    // set the FanSpeed Type if necessary
                    fanSpeed.iSpeedType = ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_RPM;
                    fanSpeed.iFanSpeed = otackyRPM;
                    fanSpeed.iFlags = 0;
                    int fanSpeedSize = Marshal.SizeOf(fanSpeed);
                    fanSpeed.iSize = fanSpeedSize;
                    buffer = Marshal.AllocCoTaskMem(fanSpeedSize);
                    Marshal.StructureToPtr(fanSpeed, buffer, false);
                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Set != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeed_Set(adapterIndex, 0, buffer);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            vysledek = true;
                        }
                    }
                    else
                    {
                        vysledek = false;
                    }

                    // uvolnit
                    if (IntPtr.Zero != buffer)
                    {
                        Marshal.FreeCoTaskMem(buffer);
                    }
                }
                else
                {
                    vysledek = false;
                }
                if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }

                return vysledek;
            }
            catch
            {
                vysledek = false;
                return vysledek;
            }
        }




        // vrati zpet prepinani otacek na AUTO A
        public bool NastavOtackyDefault(int adapterIndex)
        {
            // Opens its own session and returns true only when FanSpeedToDefault_Set returns
            // ADL_OK. Destroy runs on every path except an exception.
            bool vysledek = false;
            try
            {
                int status = -1;
                if (ATI.ADL.ADL.ADL_Main_Control_Create != null) { status = ATI.ADL.ADL.ADL_Main_Control_Create(ATI.ADL.ADL.ADL_Main_Memory_Alloc, 1); }
                if (status == ATI.ADL.ADL.ADL_OK)
                {
                    if (ATI.ADL.ADL.ADL_Overdrive5_FanSpeedToDefault_Set != null)
                    {
                        status = ATI.ADL.ADL.ADL_Overdrive5_FanSpeedToDefault_Set(adapterIndex, 0);
                        if (status == ATI.ADL.ADL.ADL_OK)
                        {
                            vysledek = true;
                        }
                    }
                    else
                    {
                        vysledek = false;
                    }
                }
                else
                {
                    vysledek = false;
                }
                if (ATI.ADL.ADL.ADL_Main_Control_Destroy != null) { ATI.ADL.ADL.ADL_Main_Control_Destroy(); }


                return vysledek;
            }
            catch
            {
                vysledek = false;
                return vysledek;
            }
        }

        // Getter
        public bool Action
        {
            // This is the worker's loop condition. Setting it to false lets the worker finish its
            // current sleep and then run its cleanup.
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }
        /// <summary>
        /// Returns the live list, not a copy. The setter replaces the list that
        /// VratUnikatniAdaptery sorts and reads.
        /// </summary>
        public List<AMD_ADL_5_DriveInfo> Adaptery
        {

            get { return poleAdapteru; }
            set
            {
                poleAdapteru = value;
            }

        }


    }
}
