// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.Droid.Enums.AvdManager
{
    public enum ActionAvdManagerParametersTypeDroid
    {
        Directory,
        AvdName,
        Architecture,
        Imei,
        Phone,
        AndroidVersion,
        AvdTitle,
        Ova,
        ReadOnly,
        Replace,
        AvdSelectMode,
        List,
        System,
        GetListFilter,
        GetList,
        ApplyProfile,
        CaptureScreenMethod,
        Restart,
        AllowDuplicates,
        Clear,
        Guid,
        Data,
        SdCard,
        ProxyMethod,
        Proxy,
        UsePCConnection,
        DnsAddresses,
        IPv4Address,
        IPv6Address,
        WhiteList,
        BlackList,
        Rules,
        CpuCount,
        RamSize,
        ResolutionWidth,
        ResolutionHeight,
        ResolutionDPI,
        RenderMode,
        PhoneFingerprint,
        PhoneManufacturer,
        PhoneModel,
        PhoneBrand,
        PhoneBoard,
        PhoneHardware,
        IMEI,
        AndroidId,
        IMSI,
        SimSerial,
        OperatorCountry,
        OperatorCode,
        OperatorName,
        PhoneNumber,
        WiFiMacAddress,
        BluetoothName,
        BluetoothMacAddress,
        DRM,
        GSF,
        SerialNumber,
        GpuVendor,
        GpuRenderer,
        AddCanvasNoise,
        DeviceGeneratorMethod,
        Json,
        UseGpu,
        SharedFolderKey,
        SharedFolderPath,
        Language,
        Timezone,
        TimeYear,
        TimeMonth,
        TimeDay,
        TimeHour,
        TimeMinute,
        TimeSecond,
        CameraType,
        WiFiEmulation,
        DiskAttachMode,
        RootMode,
        WebViewAccess,
    }

    public enum AvdCaptureScreenMethod
    {
        Default,
        H264,
        MJPEG,
        Off,
    }

    public enum AvdDeviceGeneratorMethod
    {
        Random,
        FromJson,
    }

    public enum AvdListFilter
    {
        All,
        IsBusy,
        IsNotBusy,
        IsRunning,
        IsNotRunning,
    }

    public enum AvdListTypeDroid
    {
        Index,
        Title,
    }

    public enum AvdManagerActionTypeDroid
    {
        CreateDevice,
        Settings,
        Load,
        SaveAs,
        Start,
        Stop,
        Proxy,
        SetPerformance,
        SetPhone,
        SetPhoneId,
        SetPhoneOperator,
        SetWiFiMacAddress,
        SetResolution,
        Select,
        FactoryReset,
        GetList,
        Delete,
        SetRenderMode,
        CreateNew,
        Clone,
        Rename,
        Import,
        Export,
        SetRootMode,
        SetSharedFolder,
        SetSystemLanguage,
        SetTimezone,
        SetCameraType,
        SetTime,
        SetSystemDiskAttachMode,
        SetBluetooth,
        SetDRM,
        SetGSF,
        SetSerialNumber,
        SetGPU,
        GenerateDevice,
        SetWebViewAccess,
        SetWifiEmulation,
    }

    public enum AvdProxyMethod
    {
        Default,
        Proxifier,
        Redsocks,
        Clash,
    }

    public enum AvdRenderModeDroid
    {
        OpenGL,
        DirectX,
        Vulkan,
    }

    public enum AvdSharedFolderKeyDroid
    {
        download,
        movie,
        music,
        picture,
        misc,
        applications,
    }
}
