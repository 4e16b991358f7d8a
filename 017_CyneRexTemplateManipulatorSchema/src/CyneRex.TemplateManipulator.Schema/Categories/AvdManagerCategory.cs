/*
 * Builds the catalog entry for the device-manager action category. Build starts from
 * Category.Define, sets the category target, title and summary text, and then registers each
 * action type with a short description and a private static method that fills that action's
 * ActionTypeBuilder. Each of those methods calls a.Variant once. Inside the variant lambda it
 * declares the parameters (kind, allowed values, required flags, descriptions), the result
 * variables, an optional narrower target and any minimum-version rules. The methods share no
 * state; the fluent chain in Build ends with Build(), which produces the returned ActionCategory.
 */
using CyneRex.TemplateManipulator.Droid;
using CyneRex.TemplateManipulator.Droid.Enums.AvdManager;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Static holder with no fields. Build is its only public member; every other method is a
    /// private callback handed to Action, and nothing else in this class calls them.
    /// </summary>
    public static class AvdManagerCategory
    {
        /// <summary>
        /// Assembles the whole category in one fluent chain. The numbered comments on the Action
        /// calls use the same numbers as the section headers of the builder methods further down.
        /// Those methods are laid out in a different order, so move between a registration and its
        /// definition by number rather than by position.
        /// </summary>
        public static ActionCategory Build()
        {
            // The Summary is one string joined with '+'. Its claims about which actions are
            // emulator-only or real-phone-only are prose; the Targets calls inside each variant
            // are what declare an action's target in code. When an action moves between device
            // types, edit both.
            return Category.Define(ActionAvailableTypeV4.AvdManager)
                .Targets(CatalogTarget.ZDroid)
                .Title("Device Manager")
                .Summary("ZDroid-only: create / start / stop / select / configure Android devices. "
                    + "Emulator devices can be stopped or started; RealPhone devices are always running. "
                    + "IMPORTANT: always use action|AvdManager|Select to select or pick a random device — do NOT use List|GetString or other workarounds for device selection. "
                    + "This catalog is already filtered to the current device subtype, so it lists exactly what this project supports. "
                    + "Device lifecycle and virtual-hardware actions (CreateNew, Clone, Import, Export, Delete, FactoryReset, SetPerformance, SetResolution, SetTimezone) apply to emulator devices only: a real phone is physical hardware that cannot be created, cloned, re-specced with more CPU or RAM, or wiped and recreated. "
                    + "Conversely, real-device fingerprint actions (GenerateDevice, SetGPU, SetGSF, SetDRM, SetBluetooth, SetSerialNumber) and the whole DroidLSPosed category exist only for RealPhone devices. "
                    + "When an action is absent from this catalog, the capability does not exist for this device type — report that plainly. "
                    + "Do NOT approximate it with DroidUtils|Command, OwnCode, OwnCode|LaunchProgram driving an external emulator manager, or another native action that merely resembles it.")
                // 0. Create Device (obsolete, hidden)
                .Action(AvdManagerActionTypeDroid.CreateDevice, "Create Device.", BuildCreate)
                // 1. Edit Device settings (GUID/IMEI/Phone/Data/SdCard; obsolete, hidden)
                .Action(AvdManagerActionTypeDroid.Settings, "Edit Device settings.", BuildSettings)
                // 2. Load Device state (Directory/AvdName/ReadOnly; obsolete, hidden)
                .Action(AvdManagerActionTypeDroid.Load, "Load Device state.", BuildLoad)
                // 3. Save Device state (Directory/Replace; obsolete, hidden)
                .Action(AvdManagerActionTypeDroid.SaveAs, "Save Device state.", BuildSaveAs)
                // 4. Start Device (Restart?/AllowDuplicates?/Clear?/ApplyProfile?/CaptureScreenMethod; bumps for ApplyProfile=true/Non-Default)
                .Action(AvdManagerActionTypeDroid.Start,
                    "Start Device. Emulator: power on. RealPhone: connect to device and start screen capture.",
                    BuildStart)
                // 5. Stop Device (Clear?; applies to emulator and RealPhone)
                .Action(AvdManagerActionTypeDroid.Stop,
                    "Stop Device. Emulator: power off. RealPhone: disconnect from device and stop screen capture.",
                    BuildStop)
                // 6. Configure Device proxy (Proxy/ProxyMethod?/UsePCConnection/DnsAddresses/IPv4Address/IPv6Address/WhiteList/BlackList/Rules; Non-Default → 2.4.2.0)
                .Action(AvdManagerActionTypeDroid.Proxy, "Configure Device proxy.", BuildProxy)
                // 7. Configure CPU/RAM (CpuCount?/RamSize?)
                .Action(AvdManagerActionTypeDroid.SetPerformance, "Configure performance.", BuildSetPerformance)
                // 8. Configure phone fingerprint (manufacturer/model/brand/board/hardware/fingerprint; Stopped precondition, LDPlayer excepted; PhoneFingerprint non-empty → 2.3.7.0)
                .Action(AvdManagerActionTypeDroid.SetPhone,
                    "Configure phone fingerprint.",
                    BuildSetPhone)
                // 9. Set phone IDs (IMEI/AndroidId/IMSI/SimSerial; Stopped precondition, LDPlayer excepted)
                .Action(AvdManagerActionTypeDroid.SetPhoneId,
                    "Set phone IDs (IMEI/IMSI/etc).",
                    BuildSetPhoneId)
                // 10. Set mobile operator (OperatorCountry/OperatorCode/OperatorName/PhoneNumber)
                .Action(AvdManagerActionTypeDroid.SetPhoneOperator, "Set mobile operator.", BuildSetPhoneOperator)
                // 11. Set Wi-Fi MAC address (WiFiMacAddress)
                .Action(AvdManagerActionTypeDroid.SetWiFiMacAddress, "Set Wi-Fi MAC address.", BuildSetWiFiMacAddress)
                // 12. Set resolution (ResolutionWidth/ResolutionHeight/ResolutionDPI)
                .Action(AvdManagerActionTypeDroid.SetResolution, "Set screen resolution.", BuildSetResolution)
                // 13. Select Device (AvdTitle/AvdSelectMode; mode 2 needs input List; 2.4.0.0)
                .Action(AvdManagerActionTypeDroid.Select,
                    "Select / pick / choose a random Device by regex mask or from a list. Use this — NOT List|GetString — for random device selection.",
                    BuildSelect)
                // 14. Factory reset (System bool)
                .Action(AvdManagerActionTypeDroid.FactoryReset, "Factory reset Device.", BuildFactoryReset)
                // 15. Get Devices (GetList/GetListFilter; GetListFilter > All → 2.3.6.0)
                .Action(AvdManagerActionTypeDroid.GetList, "Get list of Devices.", BuildGetList)
                // 16. Delete Device (AvdTitle, single string)
                .Action(AvdManagerActionTypeDroid.Delete, "Delete Device.", BuildDelete)
                // 17. Set render mode (RenderMode; Vulkan → 2.3.10.0)
                .Action(AvdManagerActionTypeDroid.SetRenderMode, "Set render mode.", BuildSetRenderMode)
                // 18. CreateNew (AndroidVersion/AvdTitle)
                .Action(AvdManagerActionTypeDroid.CreateNew, "Create a new Device.", BuildCreateNew)
                // 19. Clone (AvdTitle, single)
                .Action(AvdManagerActionTypeDroid.Clone, "Clone Device.", BuildClone)
                // 20. Rename (AvdTitle, single)
                .Action(AvdManagerActionTypeDroid.Rename, "Rename Device.", BuildRename)
                // 21. Import (Ova/AvdTitle)
                .Action(AvdManagerActionTypeDroid.Import, "Import Device.", BuildImport)
                // 22. Export (Ova, single)
                .Action(AvdManagerActionTypeDroid.Export, "Export Device.", BuildExport)
                // 23. SetRootMode (RootMode)
                .Action(AvdManagerActionTypeDroid.SetRootMode, "Toggle root mode.", BuildSetRootMode)
                // 24. SetSharedFolder (SharedFolderKey/SharedFolderPath; baseline 7.4.0 / 2.2.3.0)
                .Action(AvdManagerActionTypeDroid.SetSharedFolder, "Configure shared folder.", BuildSetSharedFolder)
                // 25. SetSystemLanguage (Language; baseline 2.2.4.0)
                .Action(AvdManagerActionTypeDroid.SetSystemLanguage, "Set system language.", BuildSetSystemLanguage)
                // 26. SetTimezone (Timezone; baseline 2.3.2.0)
                .Action(AvdManagerActionTypeDroid.SetTimezone, "Set timezone.", BuildSetTimezone)
                // 27. SetCameraType (CameraType; baseline 2.3.6.0)
                .Action(AvdManagerActionTypeDroid.SetCameraType, "Set camera type.", BuildSetCameraType)
                // 28. SetTime (TimeYear/TimeMonth/TimeDay/TimeHour/TimeMinute/TimeSecond; baseline 2.3.6.0)
                .Action(AvdManagerActionTypeDroid.SetTime, "Set time.", BuildSetTime)
                // 29. SetSystemDiskAttachMode (DiskAttachMode; baseline 2.3.8.0)
                .Action(AvdManagerActionTypeDroid.SetSystemDiskAttachMode, "Set system-disk attach mode.", BuildSetSystemDiskAttachMode)
                // 30. SetBluetooth (BluetoothName/BluetoothMacAddress; baseline 2.3.9.0)
                .Action(AvdManagerActionTypeDroid.SetBluetooth, "Configure Bluetooth.", BuildSetBluetooth)
                // 31. SetDRM (DRM; baseline 2.3.9.0)
                .Action(AvdManagerActionTypeDroid.SetDRM, "Configure DRM.", BuildSetDRM)
                // 32. SetGSF (GSF; baseline 2.3.9.0)
                .Action(AvdManagerActionTypeDroid.SetGSF, "Configure GSF.", BuildSetGSF)
                // 33. SetSerialNumber (SerialNumber; baseline 2.3.9.0)
                .Action(AvdManagerActionTypeDroid.SetSerialNumber, "Set serial number.", BuildSetSerialNumber)
                // 34. SetGPU (GpuVendor/GpuRenderer/AddCanvasNoise; baseline 2.4.3.0)
                .Action(AvdManagerActionTypeDroid.SetGPU, "Set GPU.", BuildSetGPU)
                // 35. GenerateDevice (RealPhone only; FromJson needs Json)
                .Action(AvdManagerActionTypeDroid.GenerateDevice, "Generate device.", BuildGenerateDevice)
                // 36. SetWebViewAccess (WebViewAccess; baseline 2.4.6.0)
                .Action(AvdManagerActionTypeDroid.SetWebViewAccess, "Configure WebView access.", BuildSetWebViewAccess)
                // 37. SetWifiEmulation (WiFiEmulation; baseline 2.4.8.0)
                .Action(AvdManagerActionTypeDroid.SetWifiEmulation, "Configure Wi-Fi emulation.", BuildSetWiFiEmulation)
                .Build();
        }

        // ---------------- 0. Create Device ----------------
        private static void BuildCreate(ActionTypeBuilder a)
        {
            // Hidden is called on the action builder before Variant, so the whole action is marked
            // obsolete with the given reason, not a single parameter. This is one of four actions
            // hidden this way; Settings, Load and SaveAs are the others. The variant still
            // declares its full parameter list, in the order its text gives.
            a.Hidden("Obsolete — do not use.").Variant(AvdManagerActionTypeDroid.CreateDevice, "Create a new Device from a base directory. Real parameter array: [Directory, AvdName, Architecture, Imei, Phone].", v =>
            {
                // Directory and AvdName are the same two required inputs that the hidden Load
                // action declares. Here Architecture is required as well, while Imei and Phone are
                // optional strings.
                v.Param(ActionAvdManagerParametersTypeDroid.Directory, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Base directory where the Device files will be created."));
                v.Param(ActionAvdManagerParametersTypeDroid.AvdName, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Internal Device name (file/folder identifier)."));
                // Architecture is a free String rather than an Enum, so the examples in its text
                // are not enforced by any value list.
                v.Param(ActionAvdManagerParametersTypeDroid.Architecture, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("CPU architecture of the Device (e.g. x86, x86_64, arm64)."));
                v.Param(ActionAvdManagerParametersTypeDroid.Imei, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Initial IMEI to assign to the Device."));
                v.Param(ActionAvdManagerParametersTypeDroid.Phone, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Initial phone number to assign to the Device."));
            });
        }

        // ---------------- 18. CreateNew ----------------
        private static void BuildCreateNew(ActionTypeBuilder a)
        {
            // Unlike the hidden CreateDevice action, this variant takes no directory or
            // architecture and is narrowed to the Emulator target. Neither parameter calls
            // Required. That agrees with the descriptions, which treat an empty value as valid for
            // both.
            a.Variant(AvdManagerActionTypeDroid.CreateNew, "Create a new Device by Android version + title. Real parameter array: [AndroidVersion, AvdTitle].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                // AndroidVersion has no Values list because the allowed codes differ per engine,
                // and the codes live only in this description. Adding an engine or an image code
                // therefore means editing the text; no value list constrains the input.
                v.Param(ActionAvdManagerParametersTypeDroid.AndroidVersion, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Android version code of the new Device. What is allowed depends on the engine. "
                        + "Memu: '' (a random image among those installed), '51' (5.1), '71' (7.1), '76' (7.1 x64), '96' (9.0 x64), '120' (12.0 x64) — on Memu an empty value is the correct answer when the user named no version, and an arbitrary code must never be substituted for one they did not give. "
                        + "LDPlayer9: '96' is the only value. "
                        + "LDPlayer14: '140' (14.0 x64) is the only value — on either LDPlayer pass that single code even when the user named no version, because the ProjectMaker UI offers no random entry there and cannot represent an empty one. "
                        + "A non-empty value must name an image that is actually installed, otherwise the action fails at runtime."));
                // AvdTitle is optional here, whereas Delete, Clone and Rename declare the same
                // parameter with Required. Each builder method configures the parameter
                // independently, so changing one declaration leaves the others as they are.
                v.Param(ActionAvdManagerParametersTypeDroid.AvdTitle, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Display title for the new Device. Empty is a valid, working choice, not an unfilled "
                        + "gap: the engine names the device itself and no rename is attempted, so the action still "
                        + "succeeds — read the resulting name from OutputVariable2. Supply a title only when the user "
                        + "named one; do not invent one, and do not report an empty title as something the user must "
                        + "fill in before running."));
                // The index comes back in OutputVariable and the title in OutputVariable2. Clone,
                // Import and Select declare the same pair of result names with the same split
                // between index and title.
                v.Result("OutputVariable", "Variable to receive the Device index of the created instance.");
                v.Result("OutputVariable2", "Variable to receive the Device title of the created instance — this is how to learn the engine-assigned name when AvdTitle was left empty.");
            });
        }

        // ---------------- 16. Delete Device ----------------
        private static void BuildDelete(ActionTypeBuilder a)
        {
            // AvdTitle is the single required input and no result is declared. The Emulator target
            // matches the Summary's list of lifecycle actions that do not exist for real phones.
            a.Variant(AvdManagerActionTypeDroid.Delete, "Delete a Device by title, destroying the virtual machine together with its snapshots, settings and data. Emulator devices only. IRREVERSIBLE when it runs: the VM is destroyed at RUNTIME, when the built project reaches this cube — adding the cube to the project destroys nothing by itself. Real parameter array: [AvdTitle].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.AvdTitle, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Title of the Device to delete."));
            });
        }

        // ---------------- 19. Clone Device ----------------
        private static void BuildClone(ActionTypeBuilder a)
        {
            // Clone takes only the source title. No parameter names the copy, so the new device's
            // index and title are learned only through the two results.
            a.Variant(AvdManagerActionTypeDroid.Clone, "Clone an existing Device. Real parameter array: [AvdTitle].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.AvdTitle, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Title of the source Device to clone."));
                v.Result("OutputVariable", "Variable to receive the Device index of the cloned Device.");
                v.Result("OutputVariable2", "Variable to receive the Device title of the cloned Device.");
            });
        }

        // ---------------- 21. Import ----------------
        private static void BuildImport(ActionTypeBuilder a)
        {
            // Ova is required and declared as FilePath, although the accepted extension depends on
            // the engine, as the parameter text says. AvdTitle is optional, and the two results
            // report the index and title the import produced.
            a.Variant(AvdManagerActionTypeDroid.Import, "Import a Device from an .ova file. Real parameter array: [Ova, AvdTitle].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.Ova, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Path to the backup file to import. Memu: .ova file; LDPlayer: .ldbk file."));
                v.Param(ActionAvdManagerParametersTypeDroid.AvdTitle, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Title to assign to the imported Device."));
                v.Result("OutputVariable", "Variable to receive the Device index of the imported Device.");
                v.Result("OutputVariable2", "Variable to receive the Device title of the imported Device.");
            });
        }

        // ---------------- 22. Export ----------------
        private static void BuildExport(ActionTypeBuilder a)
        {
            // Export has no title parameter; it acts on the current device. Its one required path
            // is the only input, and it declares no result.
            a.Variant(AvdManagerActionTypeDroid.Export, "Export the current Device to an .ova file. Real parameter array: [Ova].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.Ova, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Target backup file path. Memu: .ova file; LDPlayer: .ldbk file."));
            });
        }

        // ---------------- 2. Load ([Directory, AvdName, ReadOnly]) ----------------
        private static void BuildLoad(ActionTypeBuilder a)
        {
            // Hidden at action level like CreateDevice. Directory and AvdName are required;
            // ReadOnly is an optional Bool limited to lowercase true and false.
            a.Hidden("Obsolete — do not use.").Variant(AvdManagerActionTypeDroid.Load, "Load Device state from disk. Real parameter array: [Directory, AvdName, ReadOnly].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.Directory, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Directory of the Device on disk."));
                v.Param(ActionAvdManagerParametersTypeDroid.AvdName, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Internal name of the Device to load."));
                v.Param(ActionAvdManagerParametersTypeDroid.ReadOnly, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, mount the Device read-only."));
            });
        }

        // ---------------- 3. SaveAs ([Directory, Replace]) ----------------
        private static void BuildSaveAs(ActionTypeBuilder a)
        {
            // Directory is the only required input. Replace is an optional Bool limited to
            // lowercase true and false, and the action is hidden as a whole.
            a.Hidden("Obsolete — do not use.").Variant(AvdManagerActionTypeDroid.SaveAs, "Save Device state to a directory. Real parameter array: [Directory, Replace].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.Directory, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Target directory to save the Device into."));
                v.Param(ActionAvdManagerParametersTypeDroid.Replace, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, overwrite an existing directory."));
            });
        }

        // ---------------- 13. Select ([AvdTitle|AvdSelectMode|List]) ----------------
        private static void BuildSelect(ActionTypeBuilder a)
        {
            // The variant text fixes the three selection modes and states that mode 2 picks at
            // random from the list. The version rule, the List requirement and the mode
            // description all refer to the same string "2", so a change to that mode must touch
            // all three.
            a.Variant(AvdManagerActionTypeDroid.Select, "Select a Device. To pick a random device by name mask use AvdSelectMode=1 (Regex) — e.g. AvdTitle='TEST' picks a random device whose name matches 'TEST'; empty AvdTitle = any random device. To pick from a named list of device titles use AvdSelectMode=2 with List — the pick is RANDOM and the List is the ONLY selector; there is NO parameter to choose a specific device from the list, so a request like 'select a device from list X' is fully specified (do not ask which one). Real parameter array: [AvdTitle, AvdSelectMode, List]. AvdSelectMode=2 → 2.4.0.0.", v =>
            {
                v.MinVersionWhen(ActionAvdManagerParametersTypeDroid.AvdSelectMode, "7.8.0.0", "2");
                // AvdTitle is optional in every mode. With mode 1 an empty mask selects any
                // device, and with mode 2 the List, not the title, does the selecting.
                v.Param(ActionAvdManagerParametersTypeDroid.AvdTitle, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Regex mask or exact title/index (interpreted per AvdSelectMode). Use with AvdSelectMode=1 to select a random device matching the mask. Empty = any random device."));
                // The allowed values are the strings "0", "1" and "2". These are the same
                // spellings that MinVersionWhen and RequiredWhen above and below use for mode 2.
                v.Param(ActionAvdManagerParametersTypeDroid.AvdSelectMode, p => p
                    .OfKind(ParameterKind.Int).Values("0", "1", "2")
                    .Description("Selection mode: 0=by exact title or index, 1=by Regex mask (selects randomly among matches — use for random device by mask), 2=from input List (selects randomly from the list — use when you have a list of device titles). Mode 2 → ZDroid 2.4.0.0+."));
                // List is a ListName parameter. RequiredWhen makes it required only when
                // AvdSelectMode is "2"; in modes 0 and 1 it stays optional and AvdTitle carries
                // the selection.
                v.Param(ActionAvdManagerParametersTypeDroid.List, p => p
                    .OfKind(ParameterKind.ListName)
                    .RequiredWhen(ActionAvdManagerParametersTypeDroid.AvdSelectMode, "2")
                    .Description("Name of the input list of device titles (required when AvdSelectMode=2). One device is picked from the list at random — the list is the only selector for this mode; a specific device cannot be chosen."));
                // Same index-then-title result pair as CreateNew, Clone and Import. This holds for
                // all three modes, including random picks, so the chosen device can be read back.
                v.Result("OutputVariable", "Variable to receive the Device index of the selected Device.");
                v.Result("OutputVariable2", "Variable to receive the Device title of the selected Device.");
            });
        }

        // ---------------- 20. Rename ----------------
        private static void BuildRename(ActionTypeBuilder a)
        {
            // Rename acts on the current device. The single required title is the new name, not a
            // lookup key for finding a device.
            a.Variant(AvdManagerActionTypeDroid.Rename, "Rename the current Device. Real parameter array: [AvdTitle].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.AvdTitle, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("New title for the Device."));
            });
        }

        // ---------------- 14. FactoryReset ----------------
        private static void BuildFactoryReset(ActionTypeBuilder a)
        {
            // Narrowed to the Emulator target like Delete. System is an optional Bool; per its
            // text, true extends the reset to the system partition.
            a.Variant(AvdManagerActionTypeDroid.FactoryReset, "Factory-reset the current Device, wiping its apps, accounts, settings and files. Emulator devices only. IRREVERSIBLE when it runs: the wipe happens at RUNTIME, when the built project reaches this cube — adding the cube to the project destroys nothing by itself. Real parameter array: [System].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.System, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, also reset the system partition (full reset)."));
            });
        }

        // ---------------- 15. GetList ----------------
        private static void BuildGetList(ActionTypeBuilder a)
        {
            // Both enum parameters take their offered values from AvdListTypeDroid and
            // AvdListFilter. Adding an enum member changes what is offered without any edit here,
            // but the version rule below names the filter values one by one.
            a.Variant(AvdManagerActionTypeDroid.GetList, "Get list of Devices. Real parameter array: [GetList, GetListFilter]. GetListFilter > All → 2.3.6.0.", v =>
            {
                v.MinVersionWhen(ActionAvdManagerParametersTypeDroid.GetListFilter, "7.7.6.0", "IsBusy", "IsNotBusy", "IsRunning", "IsNotRunning");
                // GetList chooses whether each entry holds an index or a title. It has no Required
                // call, so leaving it out falls to whatever default applies downstream.
                v.Param(ActionAvdManagerParametersTypeDroid.GetList, p => p
                    .OfKind(ParameterKind.Enum).Values<AvdListTypeDroid>()
                    .Description("What to list: Index or Title."));
                v.Param(ActionAvdManagerParametersTypeDroid.GetListFilter, p => p
                    .OfKind(ParameterKind.Enum).Values<AvdListFilter>()
                    .Description("Filter: All / IsBusy / IsNotBusy / IsRunning / IsNotRunning. Anything other than All → ZDroid 2.3.6.0+."));
                // The result is OutputList, a list variable, not the OutputVariable pair that
                // Select, Clone and Import declare.
                v.Result("OutputList", "Variable name to receive the list of Devices.");
            });
        }

        // ---------------- 4. Start ----------------
        private static void BuildStart(ActionTypeBuilder a)
        {
            // Three hidden obsolete parameters come before the two live ones, so the declaration
            // order still matches the five-slot array in the variant text. Removing them would put
            // ApplyProfile and CaptureScreenMethod out of step with that array.
            a.Variant(AvdManagerActionTypeDroid.Start, "Start device. Emulator: powers on the emulator. RealPhone: connects to the physical device and starts screen capture. Real parameter array: [Restart, AllowDuplicates, Clear, ApplyProfile, CaptureScreenMethod]. Conditional bumps: ApplyProfile=true → 2.3.2.0; CaptureScreenMethod!=Default → 2.4.0.0.", v =>
            {
                v.MinVersionWhen(ActionAvdManagerParametersTypeDroid.ApplyProfile, "7.7.2.0", "true", "True");
                v.MinVersionWhen(ActionAvdManagerParametersTypeDroid.CaptureScreenMethod, "7.8.0.0", "H264", "MJPEG", "Off");
                // Hidden on a single parameter marks only that slot as obsolete while the action
                // stays visible. This differs from the action-level Hidden used on CreateDevice,
                // Settings, Load and SaveAs.
                v.Param(ActionAvdManagerParametersTypeDroid.Restart,
                    p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                          .Hidden()
                          .Description("Obsolete — do not use."));
                v.Param(ActionAvdManagerParametersTypeDroid.AllowDuplicates,
                    p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                          .Hidden()
                          .Description("Obsolete — do not use."));
                v.Param(ActionAvdManagerParametersTypeDroid.Clear,
                    p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                          .Hidden()
                          .Description("Obsolete — do not use."));
                v.Param(ActionAvdManagerParametersTypeDroid.ApplyProfile,
                    p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                           .Description("If true, apply the project's device profile on start. Emulator devices only: the flag is read by the emulator start path, so on a RealPhone device it has no effect. true → ZDroid 2.3.2.0+."));
                // Values<AvdCaptureScreenMethod>() draws the offered values from the enum, while
                // the MinVersionWhen list above names the non-Default members by hand. The two
                // must agree on which members are non-Default.
                v.Param(ActionAvdManagerParametersTypeDroid.CaptureScreenMethod,
                    p => p.OfKind(ParameterKind.Enum).Values<AvdCaptureScreenMethod>()
                           .Description("Screen capture method: Default / H264 / MJPEG / Off. Non-Default → ZDroid 2.4.0.0+."));
            });
        }

        // ---------------- 5. Stop ----------------
        private static void BuildStop(ActionTypeBuilder a)
        {
            // Stop keeps only the hidden Clear slot, so in the visible catalog it takes no input.
            // Unlike Start, it has no Targets call and no version rule.
            a.Variant(AvdManagerActionTypeDroid.Stop, "Stop device. Emulator: powers off the emulator. RealPhone: disconnects from the physical device and stops screen capture. Real parameter array: [Clear].", v =>
            {
                // Clear reappears here with the same hidden, obsolete setup it has in Start. The
                // two declarations are separate, so each must be edited on its own.
                v.Param(ActionAvdManagerParametersTypeDroid.Clear,
                    p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                          .Hidden()
                          .Description("Obsolete — do not use."));
            });
        }

        // ---------------- 1. Edit Device settings (obsolete) ----------------
        private static void BuildSettings(ActionTypeBuilder a)
        {
            // Every parameter here is an optional String, including Data and SdCard, whose text
            // allows either a path or a size. Nothing in the schema constrains their format.
            a.Hidden("Obsolete — do not use.").Variant(AvdManagerActionTypeDroid.Settings, "Edit Device settings. Real parameter array: [Guid, Imei, Phone, Data, SdCard].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.Guid, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Device GUID."));
                v.Param(ActionAvdManagerParametersTypeDroid.Imei, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Device IMEI."));
                v.Param(ActionAvdManagerParametersTypeDroid.Phone, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Phone number."));
                v.Param(ActionAvdManagerParametersTypeDroid.Data, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Path / size of the user-data partition."));
                v.Param(ActionAvdManagerParametersTypeDroid.SdCard, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Path / size of the SD-card image."));
            });
        }

        // ---------------- 6. Proxy ----------------
        // Non-Default ProxyMethod → 2.4.2.0.
        private static void BuildProxy(ActionTypeBuilder a)
        {
            // None of the nine parameters calls Required, so a proxy action can be declared with
            // any subset filled in. Only ProxyMethod carries a version rule.
            a.Variant(AvdManagerActionTypeDroid.Proxy, "Configure Device proxy. Real parameter array: [Proxy, ProxyMethod, UsePCConnection, DnsAddresses, IPv4Address, IPv6Address, WhiteList, BlackList, Rules]. ProxyMethod != Default → 2.4.2.0.", v =>
            {
                v.MinVersionWhen(ActionAvdManagerParametersTypeDroid.ProxyMethod, "7.8.4.1", "Proxifier", "Redsocks", "Clash");
                // Proxy is a free String. The host:port form with optional credentials exists only
                // in the description; no format check is declared.
                v.Param(ActionAvdManagerParametersTypeDroid.Proxy, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Proxy URL / connection string (e.g. host:port[:user:pass])."));
                // Values<AvdProxyMethod>() offers the enum's members, while the MinVersionWhen
                // call above names the non-Default ones by hand. Both lists must agree when a
                // method is added.
                v.Param(ActionAvdManagerParametersTypeDroid.ProxyMethod, p => p
                    .OfKind(ParameterKind.Enum).Values<AvdProxyMethod>()
                    .Description("Proxy method: Default / Proxifier / Redsocks / Clash. Non-Default → ZDroid 2.4.2.0+."));
                v.Param(ActionAvdManagerParametersTypeDroid.UsePCConnection, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, route Device traffic through the host PC connection."));
                // DnsAddresses, WhiteList, BlackList and Rules are each a single String. Any list
                // structure, such as the comma separation described for DNS, is described rather
                // than modelled as a list kind.
                v.Param(ActionAvdManagerParametersTypeDroid.DnsAddresses, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Comma-separated DNS servers to use inside the Device."));
                v.Param(ActionAvdManagerParametersTypeDroid.IPv4Address, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Static IPv4 address (optional)."));
                v.Param(ActionAvdManagerParametersTypeDroid.IPv6Address, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Static IPv6 address (optional)."));
                v.Param(ActionAvdManagerParametersTypeDroid.WhiteList, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Whitelist of hosts / processes routed through the proxy."));
                v.Param(ActionAvdManagerParametersTypeDroid.BlackList, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Blacklist of hosts / processes excluded from the proxy."));
                v.Param(ActionAvdManagerParametersTypeDroid.Rules, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Additional proxy / routing rules."));
            });
        }

        // ---------------- 7. SetPerformance (CPU + RAM) ----------------
        private static void BuildSetPerformance(ActionTypeBuilder a)
        {
            // Emulator target; both values are required Ints with no declared range. The unit is
            // fixed by the RAM description, so a RamSize of 4096 means 4096 MiB, which is 4 GiB.
            a.Variant(AvdManagerActionTypeDroid.SetPerformance, "Configure CPU / RAM. Real parameter array: [CpuCount, RamSize].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.CpuCount, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Number of CPU cores allocated to the Device."));
                v.Param(ActionAvdManagerParametersTypeDroid.RamSize, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("RAM size in MiB."));
            });
        }

        // ---------------- 12. SetResolution ----------------
        private static void BuildSetResolution(ActionTypeBuilder a)
        {
            // All three values are required Ints, so a resolution change must give width, height
            // and DPI together, for example 1080, 1920 and 480. No bounds are declared.
            a.Variant(AvdManagerActionTypeDroid.SetResolution, "Set screen resolution. Real parameter array: [ResolutionWidth, ResolutionHeight, ResolutionDPI].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.ResolutionWidth, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Screen width in pixels."));
                v.Param(ActionAvdManagerParametersTypeDroid.ResolutionHeight, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Screen height in pixels."));
                v.Param(ActionAvdManagerParametersTypeDroid.ResolutionDPI, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Screen DPI."));
            });
        }

        // ---------------- 17. SetRenderMode ----------------
        private static void BuildSetRenderMode(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetRenderMode, "Set render mode. Real parameter array: [RenderMode]. Vulkan → 2.3.10.0.", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.MinVersionWhen(ActionAvdManagerParametersTypeDroid.RenderMode, "7.7.17.0", "Vulkan");
                v.Param(ActionAvdManagerParametersTypeDroid.RenderMode, p => p
                    .OfKind(ParameterKind.Enum).Values<AvdRenderModeDroid>()
                    .Description("GPU renderer backend: OpenGL / DirectX / Vulkan. Vulkan → ZDroid 2.3.10.0+."));
            });
        }

        // ---------------- 8. SetPhone (manufacturer/model/brand/board/hardware/fingerprint) ----------------
        private static void BuildSetPhone(ActionTypeBuilder a)
        {
            // The stopped-device precondition appears only in the variant text; no Param or rule
            // encodes it. PhoneManufacturer and PhoneModel are required, and brand, board,
            // hardware and fingerprint are optional.
            a.Variant(AvdManagerActionTypeDroid.SetPhone, "Set phone fingerprint. Device must be stopped first (except on LDPlayer). Real parameter array: [PhoneManufacturer, PhoneModel, PhoneBrand, PhoneBoard, PhoneHardware, PhoneFingerprint]. PhoneFingerprint non-empty → 2.3.7.0.", v =>
            {
                v.MinVersionWhenNotEmpty(ActionAvdManagerParametersTypeDroid.PhoneFingerprint, "7.7.9.0");
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneManufacturer, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Phone manufacturer (ro.product.manufacturer)."));
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneModel, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Phone model (ro.product.model)."));
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneBrand, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Phone brand (ro.product.brand)."));
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneBoard, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Phone board name (ro.product.board)."));
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneHardware, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Phone hardware name (ro.hardware)."));
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneFingerprint, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Full build fingerprint (ro.build.fingerprint). Non-empty → ZDroid 2.3.7.0+."));
            });
        }

        // ---------------- 9. SetPhoneId (IMEI/AndroidId/IMSI/SimSerial) ----------------
        private static void BuildSetPhoneId(ActionTypeBuilder a)
        {
            // Unlike SetPhone, all four IDs are required, so changing any one ID means supplying
            // the other three as well. The digit and hex lengths given in the descriptions are not
            // enforced by a value list.
            a.Variant(AvdManagerActionTypeDroid.SetPhoneId, "Set phone IDs. Device must be stopped first (except on LDPlayer). Real parameter array: [IMEI, AndroidId, IMSI, SimSerial].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.IMEI, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("IMEI (15 digits)."));
                v.Param(ActionAvdManagerParametersTypeDroid.AndroidId, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Android ID (16-hex)."));
                v.Param(ActionAvdManagerParametersTypeDroid.IMSI, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("IMSI (subscriber id)."));
                v.Param(ActionAvdManagerParametersTypeDroid.SimSerial, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("SIM serial number (ICCID)."));
            });
        }

        // ---------------- 10. SetPhoneOperator ----------------
        private static void BuildSetPhoneOperator(ActionTypeBuilder a)
        {
            // All four operator fields are required Strings. OperatorCode holds the country and
            // network codes joined into one string, so 250 followed by 01 is given as 25001.
            a.Variant(AvdManagerActionTypeDroid.SetPhoneOperator, "Set mobile operator. Real parameter array: [OperatorCountry, OperatorCode, OperatorName, PhoneNumber].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.OperatorCountry, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Operator country code (ISO)."));
                v.Param(ActionAvdManagerParametersTypeDroid.OperatorCode, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Operator MCC+MNC code."));
                v.Param(ActionAvdManagerParametersTypeDroid.OperatorName, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Operator display name."));
                v.Param(ActionAvdManagerParametersTypeDroid.PhoneNumber, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Subscriber phone number."));
            });
        }

        // ---------------- 11. SetWiFiMacAddress ----------------
        private static void BuildSetWiFiMacAddress(ActionTypeBuilder a)
        {
            // One required String; the colon-separated hex form is described, not checked. The
            // variant has no Targets call and no version rule.
            a.Variant(AvdManagerActionTypeDroid.SetWiFiMacAddress, "Set Wi-Fi MAC address. Real parameter array: [WiFiMacAddress].", v =>
            {
                v.Param(ActionAvdManagerParametersTypeDroid.WiFiMacAddress, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Wi-Fi MAC address (hex, e.g. 00:11:22:33:44:55)."));
            });
        }

        // ---------------- 30. SetBluetooth ----------------
        private static void BuildSetBluetooth(ActionTypeBuilder a)
        {
            // Targets narrows this to RealPhone, matching the Summary's list of real-device
            // fingerprint actions. Only the MAC address is required; the adapter name may be left
            // empty.
            a.Variant(AvdManagerActionTypeDroid.SetBluetooth, "Configure Bluetooth. Real parameter array: [BluetoothName, BluetoothMacAddress]. Baseline 2.3.9.0.", v =>
            {
                v.Targets(CatalogTarget.RealPhone);
                v.MinVersion("7.7.12.0");
                v.Param(ActionAvdManagerParametersTypeDroid.BluetoothName, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Bluetooth adapter name."));
                v.Param(ActionAvdManagerParametersTypeDroid.BluetoothMacAddress, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Bluetooth MAC address (hex)."));
            });
        }

        // ---------------- 31. SetDRM ----------------
        private static void BuildSetDRM(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetDRM, "Configure DRM. Real parameter array: [DRM]. Baseline 2.3.9.0.", v =>
            {
                v.Targets(CatalogTarget.RealPhone);
                v.MinVersion("7.7.12.0");
                // The described length follows from the GUID format: ToString("N") gives 32 hex
                // digits with no dashes, so two concatenated give 32 + 32 = 64 characters.
                v.Param(ActionAvdManagerParametersTypeDroid.DRM, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("MediaDrm identity: 64-char hex string = two GUIDs concatenated with dashes removed (e.g. Guid.NewGuid().ToString(\"N\") + Guid.NewGuid().ToString(\"N\"))."));
            });
        }

        // ---------------- 32. SetGSF ----------------
        private static void BuildSetGSF(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetGSF, "Configure GSF. Real parameter array: [GSF]. Baseline 2.3.9.0.", v =>
            {
                v.Targets(CatalogTarget.RealPhone);
                v.MinVersion("7.7.12.0");
                v.Param(ActionAvdManagerParametersTypeDroid.GSF, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Google Services Framework Android ID."));
            });
        }

        // ---------------- 33. SetSerialNumber ----------------
        private static void BuildSetSerialNumber(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetSerialNumber, "Set device serial number. Real parameter array: [SerialNumber]. Baseline 2.3.9.0.", v =>
            {
                v.Targets(CatalogTarget.RealPhone);
                v.MinVersion("7.7.12.0");
                v.Param(ActionAvdManagerParametersTypeDroid.SerialNumber, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Device serial number (ro.serialno)."));
            });
        }

        // ---------------- 34. SetGPU ----------------
        private static void BuildSetGPU(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetGPU, "Set GPU vendor/renderer/canvas-noise. Real parameter array: [GpuVendor, GpuRenderer, AddCanvasNoise]. Baseline 2.4.3.0.", v =>
            {
                v.Targets(CatalogTarget.RealPhone);
                v.MinVersion("7.8.7.0");
                v.Param(ActionAvdManagerParametersTypeDroid.GpuVendor, p => p
                    .OfKind(ParameterKind.String)
                    .Description("GPU vendor string (GL_VENDOR)."));
                v.Param(ActionAvdManagerParametersTypeDroid.GpuRenderer, p => p
                    .OfKind(ParameterKind.String)
                    .Description("GPU renderer string (GL_RENDERER)."));
                // AddCanvasNoise is declared here and again in GenerateDevice with the same kind
                // and value list. The two declarations are independent, so a change to one does
                // not reach the other.
                v.Param(ActionAvdManagerParametersTypeDroid.AddCanvasNoise, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, inject canvas noise into rendering output."));
            });
        }

        // ---------------- 35. GenerateDevice (RealPhone only) ----------------
        // DeviceGeneratorMethod=FromJson needs input Json; Random mode fills OutputVariable.
        private static void BuildGenerateDevice(ActionTypeBuilder a)
        {
            // Eleven parameters, declared in the order of the array in the text.
            // DeviceGeneratorMethod is the only one always required, Json becomes required for one
            // method, and the remaining nine are optional.
            a.Variant(AvdManagerActionTypeDroid.GenerateDevice,
                "Generate a device fingerprint (random or from JSON). RealPhone only. Real parameter array: [DeviceGeneratorMethod, Json, OperatorCountry, PhoneManufacturer, PhoneBoard, PhoneModel, AndroidVersion, AddCanvasNoise, UseGpu, GpuVendor, PhoneBrand]. Baseline 2.4.6.0.", v =>
                {
                    v.Targets(CatalogTarget.RealPhone);
                    v.MinVersion("7.8.13.0");
                    v.Param(ActionAvdManagerParametersTypeDroid.DeviceGeneratorMethod, p => p
                        .OfKind(ParameterKind.Enum).Values<AvdDeviceGeneratorMethod>().Required()
                        .Description("How to generate: Random or FromJson."));
                    // RequiredWhen names the string "FromJson", so Json is required for that
                    // method and optional for Random. That string has to stay in step with the
                    // AvdDeviceGeneratorMethod member that Values offers.
                    v.Param(ActionAvdManagerParametersTypeDroid.Json, p => p
                        .OfKind(ParameterKind.Json)
                        .RequiredWhen(ActionAvdManagerParametersTypeDroid.DeviceGeneratorMethod, "FromJson")
                        .Description("Source JSON describing the device (used when DeviceGeneratorMethod=FromJson)."));
                    v.Param(ActionAvdManagerParametersTypeDroid.OperatorCountry, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional operator country filter for random generation."));
                    v.Param(ActionAvdManagerParametersTypeDroid.PhoneManufacturer, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional manufacturer filter for random generation."));
                    v.Param(ActionAvdManagerParametersTypeDroid.PhoneBoard, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Reserved — not used by the generator (entered in error). Leave empty."));
                    v.Param(ActionAvdManagerParametersTypeDroid.PhoneModel, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional model filter for random generation."));
                    // AndroidVersion reuses the parameter name from CreateNew, but here it is an
                    // optional filter, and no engine-specific codes are listed in its text.
                    v.Param(ActionAvdManagerParametersTypeDroid.AndroidVersion, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional Android version filter for random generation."));
                    v.Param(ActionAvdManagerParametersTypeDroid.AddCanvasNoise, p => p
                        .OfKind(ParameterKind.Bool).Values("true", "false")
                        .Description("If true, add canvas noise to the generated profile."));
                    v.Param(ActionAvdManagerParametersTypeDroid.UseGpu, p => p
                        .OfKind(ParameterKind.Bool).Values("true", "false")
                        .Description("If true, also generate a GPU vendor/renderer pair."));
                    v.Param(ActionAvdManagerParametersTypeDroid.GpuVendor, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional GPU vendor filter for random generation."));
                    v.Param(ActionAvdManagerParametersTypeDroid.PhoneBrand, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional brand filter for random generation."));
                    // Only one result is declared. Per its text, it is filled in Random mode only,
                    // so a FromJson action has no output to read.
                    v.Result("OutputVariable", "Variable to receive the generated device fingerprint as JSON. Only populated in Random mode; empty/unused in FromJson mode.");
                });
        }

        // ---------------- 24. SetSharedFolder ----------------
        private static void BuildSetSharedFolder(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetSharedFolder, "Configure shared folder. Real parameter array: [SharedFolderKey, SharedFolderPath]. Baseline 2.2.3.0.", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.MinVersion("7.4.0.0");
                v.Param(ActionAvdManagerParametersTypeDroid.SharedFolderKey, p => p
                    .OfKind(ParameterKind.Enum).Values<AvdSharedFolderKeyDroid>().Required()
                    .Description("Which Android folder is shared (download / movie / music / picture / misc / applications)."));
                v.Param(ActionAvdManagerParametersTypeDroid.SharedFolderPath, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Host directory mounted as the shared folder."));
            });
        }

        // ---------------- 25. SetSystemLanguage ----------------
        private static void BuildSetSystemLanguage(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetSystemLanguage, "Set system language. Real parameter array: [Language]. Baseline 2.2.4.0.", v =>
            {
                v.MinVersion("7.4.1.0");
                v.Param(ActionAvdManagerParametersTypeDroid.Language, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("System locale tag (e.g. 'en-US', 'ru-RU')."));
            });
        }

        // ---------------- 26. SetTimezone ----------------
        private static void BuildSetTimezone(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetTimezone, "Set timezone. Real parameter array: [Timezone]. Baseline 2.3.2.0.", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.MinVersion("7.7.2.0");
                v.Param(ActionAvdManagerParametersTypeDroid.Timezone, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("IANA timezone id (e.g. 'Europe/Berlin')."));
            });
        }

        // ---------------- 28. SetTime ----------------
        private static void BuildSetTime(ActionTypeBuilder a)
        {
            // Emulator target with an unconditional 7.7.6.0. There are six required Ints, one per
            // field. The ranges exist only in the descriptions; no Values or limits are declared.
            // Five past two in the afternoon is given as hour 14, minute 5, second 0.
            a.Variant(AvdManagerActionTypeDroid.SetTime, "Set time. Real parameter array: [TimeYear, TimeMonth, TimeDay, TimeHour, TimeMinute, TimeSecond]. Baseline 2.3.6.0.", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.MinVersion("7.7.6.0");
                v.Param(ActionAvdManagerParametersTypeDroid.TimeYear, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Year (e.g. 2025)."));
                v.Param(ActionAvdManagerParametersTypeDroid.TimeMonth, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Month (1..12)."));
                v.Param(ActionAvdManagerParametersTypeDroid.TimeDay, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Day (1..31)."));
                v.Param(ActionAvdManagerParametersTypeDroid.TimeHour, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Hour (0..23)."));
                v.Param(ActionAvdManagerParametersTypeDroid.TimeMinute, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Minute (0..59)."));
                v.Param(ActionAvdManagerParametersTypeDroid.TimeSecond, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Second (0..59)."));
            });
        }

        // ---------------- 27. SetCameraType ----------------
        private static void BuildSetCameraType(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetCameraType, "Set camera type. Real parameter array: [CameraType]. Baseline 2.3.6.0.", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.MinVersion("7.7.6.0");
                v.Param(ActionAvdManagerParametersTypeDroid.CameraType, p => p
                    .OfKind(ParameterKind.String)
                    .Description("Camera emulation type / source."));
            });
        }

        // ---------------- 37. SetWifiEmulation ----------------
        private static void BuildSetWiFiEmulation(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetWifiEmulation, "Configure Wi-Fi emulation. Real parameter array: [WiFiEmulation]. Baseline 2.4.8.0.", v =>
            {
                v.MinVersion("7.8.14.1");
                v.Param(ActionAvdManagerParametersTypeDroid.WiFiEmulation, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, present the network connection as Wi-Fi inside the Device."));
            });
        }

        // ---------------- 29. SetDiskAttachMode ----------------
        private static void BuildSetSystemDiskAttachMode(ActionTypeBuilder a)
        {
            // Emulator target with an unconditional 7.7.10.0. The mode is a required Int with no
            // value list; its description names the method the number is passed to.
            a.Variant(AvdManagerActionTypeDroid.SetSystemDiskAttachMode, "Set system-disk attach mode. Real parameter array: [DiskAttachMode]. Baseline 2.3.8.0.", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.MinVersion("7.7.10.0");
                v.Param(ActionAvdManagerParametersTypeDroid.DiskAttachMode, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("Numeric mode used to attach the system disk image (passed to DroidEmulator.SetSystemDiskAttachMode)."));
            });
        }

        // ---------------- 23. SetRootMode ----------------
        private static void BuildSetRootMode(ActionTypeBuilder a)
        {
            // Emulator target with no version rule. RootMode is an optional Bool limited to
            // lowercase true and false.
            a.Variant(AvdManagerActionTypeDroid.SetRootMode, "Toggle root mode. Real parameter array: [RootMode].", v =>
            {
                v.Targets(CatalogTarget.Emulator);
                v.Param(ActionAvdManagerParametersTypeDroid.RootMode, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, enable root access inside the Device."));
            });
        }

        // ---------------- 36. SetWebViewAccess ----------------
        private static void BuildSetWebViewAccess(ActionTypeBuilder a)
        {
            a.Variant(AvdManagerActionTypeDroid.SetWebViewAccess, "Configure WebView access. Real parameter array: [WebViewAccess]. Baseline 2.4.6.0.", v =>
            {
                v.Targets(CatalogTarget.RealPhone);
                v.MinVersion("7.8.13.0");
                v.Param(ActionAvdManagerParametersTypeDroid.WebViewAccess, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, enable WebView traffic capture / access from the host."));
            });
        }
    }
}
