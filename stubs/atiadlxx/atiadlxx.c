/*
 * Stand-in for the AMD driver's display library (atiadlxx.dll), for running the program's
 * GPU code (ATI.ADL binding, AMD_ADL_5) without the card. It exports only the functions the
 * binding calls, with ADL's structure layouts, and holds three adapter entries: two of one
 * card on bus 1 and one of a second card on bus 2. Readings are in ADL's units (millidegrees C,
 * 10 kHz, mV, %); the fan speed can be set, read back and put back to its starting value.
 * Built with gcc into the test output as atiadlxx.dll on machines other than Windows.
 */
#include <string.h>

#define ADL_OK 0
#define ADL_ERR_INVALID_PARAM -3
#define ADL_ERR_INVALID_PARAM_SIZE -4
#define ADL_ERR_INVALID_ADL_IDX -5
#define ADL_MAX_PATH 256
#define ADL_DL_FANCTRL_SPEED_TYPE_PERCENT 1
#define ADL_DL_FANCTRL_SPEED_TYPE_RPM 2
#define POCET_ADAPTERU 3

typedef void *(*ADL_MAIN_MALLOC_CALLBACK)(int);

typedef struct AdapterInfo
{
	int iSize;
	int iAdapterIndex;
	char strUDID[ADL_MAX_PATH];
	int iBusNumber;
	int iDeviceNumber;
	int iFunctionNumber;
	int iVendorID;
	char strAdapterName[ADL_MAX_PATH];
	char strDisplayName[ADL_MAX_PATH];
	int iPresent;
	int iExist;
	char strDriverPath[ADL_MAX_PATH];
	char strDriverPathExt[ADL_MAX_PATH];
	char strPNPString[ADL_MAX_PATH];
	int iOSDisplayIndex;
} AdapterInfo;

typedef struct ADLTemperature { int iSize; int iTemperature; } ADLTemperature;

typedef struct ADLFanSpeedValue { int iSize; int iSpeedType; int iFanSpeed; int iFlags; } ADLFanSpeedValue;

typedef struct ADLFanSpeedInfo
{
	int iSize; int iFlags; int iMinPercent; int iMaxPercent; int iMinRPM; int iMaxRPM;
} ADLFanSpeedInfo;

typedef struct ADLPMActivity
{
	int iSize; int iEngineClock; int iMemoryClock; int iVddc; int iActivityPercent;
	int iCurrentPerformanceLevel; int iCurrentBusSpeed; int iCurrentBusLanes;
	int iMaximumBusLanes; int iReserved;
} ADLPMActivity;

typedef struct ADLODParameterRange { int iMin; int iMax; int iStep; } ADLODParameterRange;

typedef struct ADLODParameters
{
	int iSize; int iNumberOfPerformanceLevels; int iActivityReportingSupported;
	int iDiscretePerformanceLevels; int iReserved;
	ADLODParameterRange sEngineClock; ADLODParameterRange sMemoryClock; ADLODParameterRange sVddc;
} ADLODParameters;

typedef struct Adapter
{
	const char *nazev;
	int sbernice;
	int teplota;        /* millidegrees C */
	int jadro;          /* 10 kHz */
	int pamet;          /* 10 kHz */
	int vddc;           /* mV */
	int zatez;          /* % */
	int otackyVychozi;  /* % */
	int otacky;         /* % */
	ADLFanSpeedInfo ventilator;
	ADLODParameters rozsahy;
} Adapter;

static Adapter adaptery[POCET_ADAPTERU] =
{
	{ "Stand-in Card One", 1, 65999, 85000, 120000, 1150, 42, 30, 30,
	  { 0, 0, 20, 100, 1000, 4000 },
	  { 0, 3, 1, 1, 0, { 30000, 100000, 500 }, { 60000, 150000, 500 }, { 900, 1200, 5 } } },
	{ "Stand-in Card One", 1, 65999, 85000, 120000, 1150, 42, 30, 30,
	  { 0, 0, 20, 100, 1000, 4000 },
	  { 0, 3, 1, 1, 0, { 30000, 100000, 500 }, { 60000, 150000, 500 }, { 900, 1200, 5 } } },
	{ "Stand-in Card Two", 2, 48000, 50000, 90000, 1000, 7, 40, 40,
	  { 0, 0, 30, 90, 800, 3000 },
	  { 0, 2, 1, 1, 0, { 25000, 80000, 500 }, { 50000, 120000, 500 }, { 850, 1100, 5 } } },
};

static Adapter *najdi(int index)
{
	if (index < 0 || index >= POCET_ADAPTERU)
		return 0;
	return &adaptery[index];
}

int ADL_Main_Control_Create(ADL_MAIN_MALLOC_CALLBACK callback, int enumConnectedAdapters)
{
	(void)callback;
	(void)enumConnectedAdapters;
	return ADL_OK;
}

int ADL_Main_Control_Destroy(void)
{
	return ADL_OK;
}

int ADL_Adapter_NumberOfAdapters_Get(int *numAdapters)
{
	if (!numAdapters)
		return ADL_ERR_INVALID_PARAM;
	*numAdapters = POCET_ADAPTERU;
	return ADL_OK;
}

int ADL_Adapter_AdapterInfo_Get(AdapterInfo *info, int inputSize)
{
	int i;
	if (!info)
		return ADL_ERR_INVALID_PARAM;
	if (inputSize < (int)(POCET_ADAPTERU * sizeof(AdapterInfo)))
		return ADL_ERR_INVALID_PARAM_SIZE;
	/* the whole block the caller hands in is cleared, the entries past the list too */
	memset(info, 0, inputSize);
	for (i = 0; i < POCET_ADAPTERU; i++)
	{
		info[i].iSize = sizeof(AdapterInfo);
		info[i].iAdapterIndex = i;
		info[i].iBusNumber = adaptery[i].sbernice;
		info[i].iVendorID = 1002;
		strncpy(info[i].strAdapterName, adaptery[i].nazev, ADL_MAX_PATH - 1);
		info[i].iPresent = 1;
		info[i].iExist = 1;
	}
	return ADL_OK;
}

int ADL_Adapter_Active_Get(int adapterIndex, int *status)
{
	if (!najdi(adapterIndex) || !status)
		return ADL_ERR_INVALID_ADL_IDX;
	*status = 1;
	return ADL_OK;
}

int ADL_Overdrive5_Temperature_Get(int adapterIndex, int thermalControllerIndex, ADLTemperature *temperature)
{
	Adapter *a = najdi(adapterIndex);
	if (!a || thermalControllerIndex != 0 || !temperature)
		return ADL_ERR_INVALID_ADL_IDX;
	temperature->iTemperature = a->teplota;
	return ADL_OK;
}

int ADL_Overdrive5_FanSpeedInfo_Get(int adapterIndex, int thermalControllerIndex, ADLFanSpeedInfo *fanSpeedInfo)
{
	Adapter *a = najdi(adapterIndex);
	if (!a || thermalControllerIndex != 0 || !fanSpeedInfo)
		return ADL_ERR_INVALID_ADL_IDX;
	*fanSpeedInfo = a->ventilator;
	fanSpeedInfo->iSize = sizeof(ADLFanSpeedInfo);
	return ADL_OK;
}

/* RPM is the percent laid linearly over the fan's RPM range, and back. */
int ADL_Overdrive5_FanSpeed_Get(int adapterIndex, int thermalControllerIndex, ADLFanSpeedValue *fanSpeedValue)
{
	Adapter *a = najdi(adapterIndex);
	if (!a || thermalControllerIndex != 0 || !fanSpeedValue)
		return ADL_ERR_INVALID_ADL_IDX;
	if (fanSpeedValue->iSpeedType == ADL_DL_FANCTRL_SPEED_TYPE_RPM)
		fanSpeedValue->iFanSpeed = a->ventilator.iMinRPM + (a->ventilator.iMaxRPM - a->ventilator.iMinRPM) * a->otacky / 100;
	else
	{
		fanSpeedValue->iSpeedType = ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
		fanSpeedValue->iFanSpeed = a->otacky;
	}
	return ADL_OK;
}

int ADL_Overdrive5_FanSpeed_Set(int adapterIndex, int thermalControllerIndex, ADLFanSpeedValue *fanSpeedValue)
{
	Adapter *a = najdi(adapterIndex);
	int procent;
	if (!a || thermalControllerIndex != 0 || !fanSpeedValue)
		return ADL_ERR_INVALID_ADL_IDX;
	/* as ADL does, a structure whose iSize is not its own size is refused */
	if (fanSpeedValue->iSize != (int)sizeof(ADLFanSpeedValue))
		return ADL_ERR_INVALID_PARAM_SIZE;
	procent = fanSpeedValue->iFanSpeed;
	if (fanSpeedValue->iSpeedType == ADL_DL_FANCTRL_SPEED_TYPE_RPM)
		procent = (procent - a->ventilator.iMinRPM) * 100 / (a->ventilator.iMaxRPM - a->ventilator.iMinRPM);
	else if (fanSpeedValue->iSpeedType != ADL_DL_FANCTRL_SPEED_TYPE_PERCENT)
		return ADL_ERR_INVALID_PARAM;
	if (procent < 0 || procent > 100)
		return ADL_ERR_INVALID_PARAM;
	a->otacky = procent;
	return ADL_OK;
}

int ADL_Overdrive5_FanSpeedToDefault_Set(int adapterIndex, int thermalControllerIndex)
{
	Adapter *a = najdi(adapterIndex);
	if (!a || thermalControllerIndex != 0)
		return ADL_ERR_INVALID_ADL_IDX;
	a->otacky = a->otackyVychozi;
	return ADL_OK;
}

int ADL_Overdrive5_CurrentActivity_Get(int adapterIndex, ADLPMActivity *activity)
{
	Adapter *a = najdi(adapterIndex);
	if (!a || !activity)
		return ADL_ERR_INVALID_ADL_IDX;
	activity->iEngineClock = a->jadro;
	activity->iMemoryClock = a->pamet;
	activity->iVddc = a->vddc;
	activity->iActivityPercent = a->zatez;
	activity->iCurrentPerformanceLevel = a->rozsahy.iNumberOfPerformanceLevels - 1;
	return ADL_OK;
}

int ADL_Overdrive5_ODParameters_Get(int adapterIndex, ADLODParameters *parameters)
{
	Adapter *a = najdi(adapterIndex);
	if (!a || !parameters)
		return ADL_ERR_INVALID_ADL_IDX;
	*parameters = a->rozsahy;
	parameters->iSize = sizeof(ADLODParameters);
	return ADL_OK;
}
