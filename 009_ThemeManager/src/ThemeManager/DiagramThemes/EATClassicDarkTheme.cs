/*
 * Builds one fixed dark theme for a diagram. It holds two static block images, a list of SVG icons
 * keyed by pipe-separated search tags, and one ActionSettings per kind of action. The constructor
 * creates every value once and exposes it through get-only overrides of AEachActionsDarkTheme
 * members, so callers holding the base type only read values. Most ActionSettings pair a ColorType
 * background with an RGB line color, a transparent icon background and an icon image. Two settings
 * instead hold ordered lists of variants and set no colors of their own. Every image and icon
 * comes from the Resources class.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.Utils.Svg;
using ThemeManager;
using ThemeManager.Properties;

namespace ThemeManager.DiagramThemes
{
    /// <summary>
    /// Internal, so only code inside this assembly can create it. Apart from the constructor, every
    /// member is an override of an AEachActionsDarkTheme member, so this class only supplies values
    /// and adds no behaviour. When the base class gains a new abstract member, the compiler rejects
    /// this class until an override is added here and assigned in the constructor.
    /// </summary>
    internal class EATClassicDarkTheme : AEachActionsDarkTheme
    {
        /// <summary>
        /// Get-only auto-property, so it can be assigned only during construction. The constructor
        /// reads it from Resources.ClassicStaticBlockList, the same Resources property that the
        /// 'block|List' entry in IconsSettings uses, so editing that resource changes both places.
        /// </summary>
        public override SvgImage StaticBlockListImage { get; }

        /// <summary>
        /// Read from Resources.ClassicStaticBlockTable, the same Resources property that supplies
        /// the 'block|Table' icon entry, so the static table block and its search icon come from
        /// one resource.
        /// </summary>
        public override SvgImage StaticBlockTableImage { get; }

        /// <summary>
        /// Holds 81 entries in the order the constructor writes them. The ReadOnlyCollection wraps
        /// an array that nothing else references, so the list cannot grow, shrink or be reordered
        /// after construction. Several tags map to the same Resources property:
        /// 'action|DroidFile|None' and 'action|File|None' both use ClassicFileProcessingSvg.
        /// </summary>
        public override ReadOnlyCollection<SvgIconSettings> IconsSettings { get; }
        #region Каждый конкретный ActionSettings
        /// <summary>
        /// Carries no color or image of its own, because the constructor sets only
        /// AdditionalActionSettings. Its own ActionBackgroundColorType, LineColor and IconImage
        /// therefore stay at whatever a new ActionSettings starts with. Its visible content is the
        /// 14 variants in that list.
        /// </summary>
        public override ActionSettings SettingsActionSettings { get; }
        public override ActionSettings TabManageActionSettings { get; }
        public override ActionSettings CookiesActionSettings { get; }
        public override ActionSettings ExtensionsActionSettings { get; }
        /// <summary>
        /// One of three members here that pair the Blue background with a line color other than the
        /// common (70,140,220). This one and ExtensionsActionSettings use their own blue shades;
        /// the third is the Orange/Blue exceptions covered at their assignments.
        /// </summary>
        public override ActionSettings ZbIntegrationActionSettings { get; }
        public override ActionSettings AIActionSettings { get; }

        /// <summary>
        /// ArticleExtraction through AvdOperations are 14 settings, and every one of them gets
        /// Green with line (40,180,140). Nothing shares those values between them, so a new member
        /// of this group keeps the look only if its assignment repeats both values.
        /// </summary>
        public override ActionSettings ArticleExtractionActionSettings { get; }
        public override ActionSettings ContextRecognitionActionSettings { get; }
        public override ActionSettings DbActionSettings { get; }
        public override ActionSettings DirectoriesActionSettings { get; }
        public override ActionSettings FilesActionSettings { get; }
        public override ActionSettings ImageProcessingActionSettings { get; }
        public override ActionSettings JsonXmlActionSettings { get; }
        public override ActionSettings ProfileActionSettings { get; }
        public override ActionSettings RandomGenerateActionSettings { get; }
        public override ActionSettings SmsActionSettings { get; }
        public override ActionSettings TextProcessingActionSettings { get; }
        public override ActionSettings VariableProcessingActionSettings { get; }
        public override ActionSettings WordAiSpintaxActionSettings { get; }
        /// <summary>
        /// The Android-related settings, CaptchaDroid to Touch, mix groups. CaptchaDroid,
        /// GetValueDroid and SetValueDroid are Blue, RiseEventDroid is Purple, and ImageClickDroid,
        /// KeysDroid, Swipe and Touch are Red.
        /// </summary>
        public override ActionSettings AvdOperationsActionSettings { get; }
        public override ActionSettings CaptchaDroidActionSettings { get; }
        public override ActionSettings GetValueDroidActionSettings { get; }
        public override ActionSettings RiseEventDroidActionSettings { get; }
        public override ActionSettings SetValueDroidActionSettings { get; }
        public override ActionSettings ImageClickDroidActionSettings { get; }
        public override ActionSettings KeysDroidActionSettings { get; }
        public override ActionSettings SwipeActionSettings { get; }
        public override ActionSettings TouchActionSettings { get; }
        public override ActionSettings UtilsActionSettings { get; }
        public override ActionSettings ImageClickActionSettings { get; }
        public override ActionSettings KeysActionSettings { get; }
        public override ActionSettings MouseActionSettings { get; }
        public override ActionSettings PageviewSimulationActionSettings { get; }
        /// <summary>
        /// DirectoriesFtp and FilesFtp start a run of Orange settings with line (240,125,30). The
        /// run also covers the eight HTTP methods below, the two mail settings and GetProxy.
        /// </summary>
        public override ActionSettings DirectoriesFtpActionSettings { get; }
        public override ActionSettings FilesFtpActionSettings { get; }
        public override ActionSettings GetActionSettings { get; }
        public override ActionSettings PostActionSettings { get; }
        public override ActionSettings PutActionSettings { get; }
        public override ActionSettings DeleteActionSettings { get; }
        public override ActionSettings HeadActionSettings { get; }
        public override ActionSettings OptionsActionSettings { get; }
        public override ActionSettings PatchActionSettings { get; }
        public override ActionSettings TraceActionSettings { get; }
        /// <summary>
        /// ListOperations is Blue, while TableOperations and GoogleSpreadsheetOperations are Green.
        /// Settings that sound alike can therefore differ in color here.
        /// </summary>
        public override ActionSettings ListOperationsActionSettings { get; }
        /// <summary>
        /// Alert is the second member, besides SettingsActionSettings, whose value is a variant
        /// list rather than a single look.
        /// </summary>
        public override ActionSettings AlertActionSettings { get; }
        public override ActionSettings IfActionSettings { get; }
        public override ActionSettings PauseActionSettings { get; }
        public override ActionSettings WaitForUserActionSettings { get; }
        public override ActionSettings SwitchActionSettings { get; }
        public override ActionSettings ReceiveActionSettings { get; }
        public override ActionSettings SendActionSettings { get; }
        /// <summary>
        /// CSharp, VisualStudioProject, JavaScript, PHP and ProcessStart all get the Red pairing
        /// with line (230,90,90).
        /// </summary>
        public override ActionSettings CSharpActionSettings { get; }
        public override ActionSettings VisualStudioProjectActionSettings { get; }
        public override ActionSettings JavaScriptActionSettings { get; }
        public override ActionSettings PHPActionSettings { get; }
        public override ActionSettings ProcessStartActionSettings { get; }
        public override ActionSettings PluginActionSettings { get; }
        public override ActionSettings ProjectInProjectActionSettings { get; }
        public override ActionSettings GetProxyActionSettings { get; }
        /// <summary>
        /// AsyncCaptcha through CheckText are browser-element settings. They mostly use the common
        /// blue line (70,140,220) even where the background is Purple.
        /// </summary>
        public override ActionSettings AsyncCaptchaActionSettings { get; }
        public override ActionSettings CaptchaActionSettings { get; }
        public override ActionSettings DataActionSettings { get; }
        public override ActionSettings GetValueActionSettings { get; }
        public override ActionSettings NavigateActionSettings { get; }
        public override ActionSettings ParsePageActionSettings { get; }
        public override ActionSettings RiseEventActionSettings { get; }
        public override ActionSettings SetValueActionSettings { get; }
        public override ActionSettings SolveReCaptcha2ActionSettings { get; }
        public override ActionSettings SolveHCaptchaActionSettings { get; }
        public override ActionSettings SolveFunCaptchaActionSettings { get; }
        public override ActionSettings TabSettingsActionSettings { get; }
        public override ActionSettings HtmlElementTouchActionSettings { get; }
        public override ActionSettings HtmlElementSwipeActionSettings { get; }
        public override ActionSettings CheckTextActionSettings { get; }
        public override ActionSettings TableOperationsActionSettings { get; }
        /// <summary>
        /// Last member, and the last one assigned in the constructor. Once construction returns,
        /// every get-only member declared here holds a value.
        /// </summary>
        public override ActionSettings GoogleSpreadsheetOperationsActionSettings { get; }
        #endregion
        /// <summary>
        /// Parameterless. It fills the two block images, then the icon list, then the action
        /// settings in declaration order. No assignment reads another property, so reordering the
        /// statements changes no resulting value.
        /// </summary>
        public EATClassicDarkTheme()
        {
            // Assigned here because get-only auto-properties accept values only while the
            // constructor runs. The same two resources appear again among the icon entries below.
            StaticBlockListImage = Resources.ClassicStaticBlockList;
            StaticBlockTableImage = Resources.ClassicStaticBlockTable;

            // Each TagForSearch starts with 'action' or 'block' and splits its parts with '|'. For
            // example, 'action|HTTP|Post' has three parts and 'block|Table' has two. Only five
            // entries set UseColorForSvg true with IconColor (130,130,140), which is ARGB
            // 0xFF82828C: the FtpConnection, Protection, InputSettings, GACReferences and
            // OwnCodeUsings blocks. The other 76 set it false and leave IconColor unset. Those
            // five and 'block|BotUI|None' use Default-prefixed resources; the remaining 75 use
            // Classic ones. Four entries share ClassicAndroidSvg: both AvdManager tags,
            // 'DroidUtils|AppsSubGroup' and DroidLSPosed.
            IconsSettings = new ReadOnlyCollection<SvgIconSettings>(new SvgIconSettings[]
            {
                new SvgIconSettings {TagForSearch = "action|Profile|Load", SvgIcon = Resources.ClassicProfileSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|File|None", SvgIcon = Resources.ClassicFileProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Sms|None", SvgIcon = Resources.ClassicSMSSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Directory|None", SvgIcon = Resources.ClassicDirectoryProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Db|Query", SvgIcon = Resources.ClassicDBSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Random|None", SvgIcon = Resources.ClassicRandomSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|TextProcessing|None", SvgIcon = Resources.ClassicTextProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|JsonXml|None", SvgIcon = Resources.ClassicJsonXmlSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|ImageProcessing|None", SvgIcon = Resources.ClassicImageProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|VariableOperations|None", SvgIcon = Resources.ClassicVariableProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Spintax|WordAi", SvgIcon = Resources.ClassicContentGenerationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|ContentAnalysis|ArticleExtraction", SvgIcon = Resources.ClassicArticleExtractionSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|ContentAnalysis|ContextRecognition", SvgIcon = Resources.ClassicContextRecognitionSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|List|None", SvgIcon = Resources.ClassicListOperationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|List", SvgIcon = Resources.ClassicStaticBlockList, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Table|GetSell", SvgIcon = Resources.ClassicTableOperationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|Table", SvgIcon = Resources.ClassicStaticBlockTable, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|GoogleSpreadsheet", SvgIcon = Resources.ClassicStaticBlockGoogleSpreadsheet, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|WB_SETTINGS_NONE", SvgIcon = Resources.ClassicBrowserSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|WB_TAB_NONE", SvgIcon = Resources.ClassicTabControlSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|WB_COOKIES_NONE", SvgIcon = Resources.ClassicBrowserCookiesSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|WB_EXTENSIONS_NONE", SvgIcon = Resources.ClassicBrowserExtensionsSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|ZbIntegration|ZB_INTEGRATION_NONE", SvgIcon = Resources.ClassicZbIntegrationSvg16, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|AI|AIAgent", SvgIcon = Resources.ClassicAiAgentSvg16, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|CMD_NAVIGATE", SvgIcon = Resources.ClassicNavigateSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|CMD_DOM_HTML", SvgIcon = Resources.ClassicDOMSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|SetAttribute", SvgIcon = Resources.ClassicSetValueSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|GetAttribute", SvgIcon = Resources.ClassicGetValueSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|RiseEvent", SvgIcon = Resources.ClassicRiseEventSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|Recognize", SvgIcon = Resources.ClassicCaptchaRecognitionSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|SolveReCaptcha2", SvgIcon = Resources.ClassicSolveRecaptcha2Svg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|SolveHCaptcha", SvgIcon = Resources.ClassicSolveHCaptchaSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|SolveFunCaptcha", SvgIcon = Resources.ClassicSolveFunCaptchaSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|CMD_NAVIGATIONTIMEOUT", SvgIcon = Resources.ClassicTabSettingsSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|ParsePage", SvgIcon = Resources.ClassicParsePageSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|TouchEvent", SvgIcon = Resources.ClassicTouchSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|SwipeEvent", SvgIcon = Resources.ClassicSwipeSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTMLElement|CheckText", SvgIcon = Resources.ClassicCheckText, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Logic|If", SvgIcon = Resources.ClassicIfSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Logic|Switch", SvgIcon = Resources.ClassicSwitchSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Logic|Alert", SvgIcon = Resources.ClassicAlertInfoSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Logic|Pause", SvgIcon = Resources.ClassicPauseSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|WebBrowser|CMD_WAITFORUSERACTION", SvgIcon = Resources.ClassicUserActionSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|BadEnd", SvgIcon = Resources.ClassicBadEndSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|GoodEnd", SvgIcon = Resources.ClassicGoodEndSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Mail|Receive", SvgIcon = Resources.ClassicMailProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Mail|Send", SvgIcon = Resources.ClassicMailSendProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Emulation|MouseClick", SvgIcon = Resources.ClassicMouseEmulationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Emulation|KeyBoard", SvgIcon = Resources.ClassicKeyboardEmulationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|Emulation|PageviewSimulation", SvgIcon = Resources.ClassicMouseMoveEmulationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|ProxyChecker|GetProxy", SvgIcon = Resources.ClassicGetProxySvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTTP|Get", SvgIcon = Resources.ClassicGetSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTTP|Post", SvgIcon = Resources.ClassicPostSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|HTTP|Put", SvgIcon = Resources.ClassicHttpSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|FTPFile|Download", SvgIcon = Resources.ClassicFileFtpSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|FTPDirectory|Download", SvgIcon = Resources.ClassicDirectoryFtpSvg, UseColorForSvg = false},
                new SvgIconSettings
                {
                    TagForSearch = "block|FtpConnection",
                    SvgIcon = Resources.DefaultStaticBlockFtpConnection,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings
                    {TagForSearch = "action|Project|ProjectInProject", SvgIcon = Resources.ClassicProjectInProjectSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|StickyNote", SvgIcon = Resources.ClassicNoteSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "block|BotUI|None", SvgIcon = Resources.DefaultStaticBlockBotUI, UseColorForSvg = false},
                new SvgIconSettings
                {
                    TagForSearch = "block|Protection",
                    SvgIcon = Resources.DefaultStaticBlockProtection,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings
                {
                    TagForSearch = "block|InputSettings|None",
                    SvgIcon = Resources.DefaultStaticBlockInputSettings,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings {TagForSearch = "action|OwnCode|JavaScript", SvgIcon = Resources.ClassicJavaScriptSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|OwnCode|LaunchProgram", SvgIcon = Resources.ClassicProcessStartSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|OwnCode|CSharp", SvgIcon = Resources.ClassicCSharpSvg, UseColorForSvg = false},
                new SvgIconSettings
                    {TagForSearch = "action|OwnCode|VisualStudioProject", SvgIcon = Resources.ClassicVisualStudioProjectSvg, UseColorForSvg = false},
                new SvgIconSettings
                {
                    TagForSearch = "block|GACReferences|None",
                    SvgIcon = Resources.DefaultStaticBlockGACReferences,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings
                {
                    TagForSearch = "block|OwnCodeUsings|None",
                    SvgIcon = Resources.DefaultStaticBlockOwnCodeUsing,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings {TagForSearch = "action|AvdManager|None", SvgIcon = Resources.ClassicAndroidSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|AvdManager|SettingsSubGroup", SvgIcon = Resources.ClassicAndroidSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidUtils|None", SvgIcon = Resources.ClassicBrowserSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidUtils|AppsSubGroup", SvgIcon = Resources.ClassicAndroidSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|CalabashManipulation|GetAttribute", SvgIcon = Resources.ClassicGetValueSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|CalabashManipulation|CheckText", SvgIcon = Resources.ClassicCheckText, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|CalabashManipulation|SetValue", SvgIcon = Resources.ClassicSetValueSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|CalabashManipulation|RiseEvent", SvgIcon = Resources.ClassicRiseEventSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidEmulation|Touch", SvgIcon = Resources.ClassicTouchSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidEmulation|Swipe", SvgIcon = Resources.ClassicSwipeSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidEmulation|KeyPress", SvgIcon = Resources.ClassicKeyboardEmulationSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidFile|None", SvgIcon = Resources.ClassicFileProcessingSvg, UseColorForSvg = false},
                new SvgIconSettings {TagForSearch = "action|DroidLSPosed|None", SvgIcon = Resources.ClassicAndroidSvg, UseColorForSvg = false},
            });

            // The 14 variants differ only in IconImage. All are Gray with a transparent icon
            // background and line (130,140,160), which is ARGB 0xFF828CA0. Position is the only
            // thing that tells them apart, so inserting or reordering an entry shifts every later
            // index. The first and last entries both use ClassicDarkBrowser.
            SettingsActionSettings = new ActionSettings
            {
                AdditionalActionSettings = new ReadOnlyCollection<ActionSettings>(new ActionSettings[]
                {
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowser},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserAdv},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserAudioContext},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserClearCash},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserClearCookie},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserGeo},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserImage},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserMedia},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserNotification},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserCertificate},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserSetProxy},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserStartInstance},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowserTimezone},
                    new ActionSettings {ActionBackgroundColorType = ColorType.Gray, IconBackgroundIsTransparent = true, LineColor = Color.FromArgb(130, 140, 160), IconImage = Resources.ClassicDarkBrowser},
                })
            };
            // Blue with line (70,140,220), ARGB 0xFF468CDC. Most Blue settings in this constructor
            // use this pairing.
            TabManageActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkTabControl
            };
            // Orange, but with line (230,150,50) instead of the (240,125,30) that the FTP, HTTP,
            // mail and proxy settings use. This is the only Orange setting with that line.
            CookiesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 150, 50),
                IconImage = Resources.ClassicDarkBrowserCookies
            };
            // Blue with its own line (20,145,255) rather than the common blue (70,140,220), so it
            // stands apart from the tab and element settings.
            ExtensionsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(20, 145, 255),
                IconImage = Resources.ClassicDarkBrowserExtensions
            };
            // Blue with line (0,160,255). This is a third blue shade next to Extensions'
            // (20,145,255) and the common (70,140,220).
            ZbIntegrationActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(0, 160, 255),
                IconImage = Resources.ClassicDarkZbIntegration
            };
            // Reuses the Gray background and line (130,140,160) of the browser-settings variants,
            // but as a single look with ClassicDarkAiAgent rather than a list.
            AIActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Gray,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(130, 140, 160),
                IconImage = Resources.ClassicDarkAiAgent
            };
            // Green with line (40,180,140). The three-argument FromArgb sets alpha to 255, so the
            // packed ARGB value is 0xFF28B48C (R 0x28, G 0xB4, B 0x8C).
            ArticleExtractionActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkArticleExtraction
            };
            // Same Green pairing as ArticleExtraction but a separate instance, so changing one
            // object never alters the other.
            ContextRecognitionActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkContextRecognition
            };
            // Green pairing with ClassicDarkDB. The 'action|Db|Query' icon entry takes its SVG
            // from a different Resources property, ClassicDBSvg.
            DbActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkDB
            };
            // Green pairing with ClassicDarkDirectoriesProcessing. The FTP directory setting below
            // is Orange with ClassicDarkDirectoryFtp, so local and FTP directory actions differ in
            // background, line and image.
            DirectoriesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkDirectoriesProcessing
            };
            // Green pairing. The local file setting and FilesFtpActionSettings differ in
            // background type, line color and image.
            FilesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkFileProcessing
            };
            // Green pairing. Like every ActionSettings here that sets a color, it also sets
            // IconBackgroundIsTransparent to true.
            ImageProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkImageProcessing
            };
            // Green pairing with ClassicDarkJsonXml. Its line packs to 0xFF28B48C, the same as the
            // rest of this group.
            JsonXmlActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkJsonXml
            };
            // Green pairing. The 'action|Profile|Load' search icon is set separately in
            // IconsSettings from ClassicProfileSvg, so changing one image leaves the other as it
            // is.
            ProfileActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkProfile
            };
            // Green pairing with ClassicDarkRandom.
            RandomGenerateActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkRandom
            };
            // Green pairing. The icon list gives 'action|Sms|None' ClassicSMSSvg, a separate
            // resource from ClassicDarkSMS used here.
            SmsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkSMS
            };
            // Green pairing with ClassicDarkTextProcessing.
            TextProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkTextProcessing
            };
            // Green pairing with ClassicDarkVariableProcessing. The matching icon entry carries
            // the tag 'action|VariableOperations|None'.
            VariableProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkVariableProcessing
            };
            // Green pairing with ClassicDarkContentGeneration. The 'action|Spintax|WordAi' icon
            // entry uses ClassicContentGenerationSvg.
            WordAiSpintaxActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkContentGeneration
            };
            // Last of the 14 Green settings in this run. Its image is ClassicDarkAndroidPng.
            AvdOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkAndroidPng
            };
            // Blue common pairing with ClassicDarkCaptchaRecognition, the same image
            // CaptchaActionSettings uses, although the two are separate objects.
            CaptchaDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkCaptchaRecognition
            };
            // Blue common pairing. It has exactly the same values as GetValueActionSettings,
            // ClassicDarkGetValue included.
            GetValueDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkGetValue
            };
            // Purple with line (140,120,230), ARGB 0xFF8C78E6. This is the only setting in this
            // constructor whose line uses that value.
            RiseEventDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(140, 120, 230),
                IconImage = Resources.ClassicDarkRiseEvent
            };
            // Blue common pairing. It has exactly the same values as SetValueActionSettings.
            SetValueDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkSetValue
            };
            // Red with line (230,90,90), ARGB 0xFFE65A5A. Its values equal
            // ImageClickActionSettings.
            ImageClickDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkImageClick
            };
            // Red pairing with ClassicDarkKeyboardEmulation, the image KeysActionSettings also
            // uses.
            KeysDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkKeyboardEmulation
            };
            // Red pairing with ClassicDarkSwipePng. HtmlElementSwipeActionSettings uses the same
            // image but is Purple with the blue line, so the two differ only in background type
            // and line color.
            SwipeActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkSwipePng
            };
            // Red pairing with ClassicDarkTouchPng, which the Purple
            // HtmlElementTouchActionSettings shares.
            TouchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkTouchPng
            };
            // Green pairing with the ClassicDarkBrowser image, the same one the first and last
            // browser-settings variants use on their Gray look.
            UtilsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkBrowser
            };
            // Red pairing. Its values are identical to ImageClickDroidActionSettings.
            ImageClickActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkImageClick
            };
            // Red pairing. Its values are identical to KeysDroidActionSettings.
            KeysActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkKeyboardEmulation
            };
            // Red pairing with ClassicDarkMouseEmulation. The matching icon entry is
            // 'action|Emulation|MouseClick'.
            MouseActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkMouseEmulation
            };
            // Red pairing with ClassicDarkMouseMoveEmulation, not the mouse image above. The
            // 'action|Emulation|PageviewSimulation' icon entry likewise uses a mouse-move SVG.
            PageviewSimulationActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkMouseMoveEmulation
            };
            // Orange with line (240,125,30), ARGB 0xFFF07D1E. Both FTP settings, the eight HTTP
            // methods, the two mail settings and GetProxy all share this pairing.
            DirectoriesFtpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkDirectoryFtp
            };
            // Orange pairing with ClassicDarkFileFtp. The icon entry for this group is tagged
            // 'action|FTPFile|Download'.
            FilesFtpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkFileFtp
            };
            // First of the eight HTTP method settings, Get through Trace. All are Orange with line
            // (240,125,30), and each has its own image.
            GetActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkGet
            };
            // Orange pairing with ClassicDarkPost, matching the 'action|HTTP|Post' icon entry's
            // ClassicPostSvg.
            PostActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkPost
            };
            // Orange pairing with ClassicDarkPut. In IconsSettings, 'action|HTTP|Put' uses
            // ClassicHttpSvg rather than a Put-named SVG.
            PutActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkPut
            };
            // Orange pairing with ClassicDarkDelete.
            DeleteActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkDelete
            };
            // Orange pairing with ClassicDarkHead.
            HeadActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkHead
            };
            // Orange pairing with ClassicDarkOptions.
            OptionsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkOptions
            };
            // Orange pairing with ClassicDarkPatch.
            PatchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkPatch
            };
            // Last HTTP method setting: Orange pairing with ClassicDarkTrace.
            TraceActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkTrace
            };
            // Blue common pairing with ClassicDarkListOperation. The table operations further down
            // are Green instead.
            ListOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkListOperation
            };
            // Like SettingsActionSettings, this holds only variants and sets no color of its own.
            // There are three Red entries with line (230,90,90) that differ only in IconImage, so
            // code that picks one by index depends on their order.
            AlertActionSettings = new ActionSettings
            {
                AdditionalActionSettings = new ReadOnlyCollection<ActionSettings>(new ActionSettings[]
                {
                    new ActionSettings
                    {
                        // Index 0 uses ClassicDarkAlertError, index 1 ClassicDarkAlertInfo and
                        // index 2 ClassicDarkAlertWarning. The 'action|Logic|Alert' icon entry
                        // uses the info SVG.
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundIsTransparent = true,
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Resources.ClassicDarkAlertError
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundIsTransparent = true,
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Resources.ClassicDarkAlertInfo
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundIsTransparent = true,
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Resources.ClassicDarkAlertWarning
                    },
                })
            };
            // Red pairing with ClassicDarkIf. SwitchActionSettings below also uses this image.
            IfActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkIf
            };
            // Red pairing with ClassicDarkPause. The flow-control settings If, Switch, Pause and
            // WaitForUser are all Red.
            PauseActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkPause
            };
            // Red pairing with ClassicDarkUserActions. Its icon entry is tagged
            // 'action|WebBrowser|CMD_WAITFORUSERACTION'.
            WaitForUserActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkUserActions
            };
            // Same values as IfActionSettings, image included, so If and Switch draw alike while
            // staying separate objects.
            SwitchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkIf
            };
            // Orange pairing with ClassicDarkMailProcessing. Mail receive and send have separate
            // images.
            ReceiveActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkMailProcessing
            };
            // Orange pairing with ClassicDarkMailSendProcessing.
            SendActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkMailSendProcessing
            };
            // Red pairing with ClassicDarkCSharp. The 'action|OwnCode|CSharp' icon entry uses
            // ClassicCSharpSvg.
            CSharpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkCSharp
            };
            // Red pairing with ClassicDarkVisualStudioProject.
            VisualStudioProjectActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkVisualStudioProject
            };
            // Red pairing with ClassicDarkJavaScript, which is also the image of
            // PHPActionSettings.
            JavaScriptActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkJavaScript
            };
            // Takes ClassicDarkJavaScript, so PHP and JavaScript settings hold equal values while
            // remaining separate instances.
            PHPActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkJavaScript
            };
            // Red pairing with ClassicDarkProcessStart. The matching icon tag is
            // 'action|OwnCode|LaunchProgram'.
            ProcessStartActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.ClassicDarkProcessStart
            };
            // Green pairing with ClassicDarkPlugin.
            PluginActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkPlugin
            };
            // Green pairing with ClassicDarkProjectInProject. The
            // 'action|Project|ProjectInProject' icon entry uses ClassicProjectInProjectSvg.
            ProjectInProjectActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkProjectInProject
            };
            // Orange pairing with ClassicDarkGetProxy, the same look as the HTTP settings.
            GetProxyActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.ClassicDarkGetProxy
            };
            // Blue common pairing. Its image, ClassicDarkAsyncCaptchaRecognition, differs from the
            // one the plain captcha settings use.
            AsyncCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkAsyncCaptchaRecognition
            };
            // Blue common pairing with ClassicDarkCaptchaRecognition, the same as
            // CaptchaDroidActionSettings.
            CaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkCaptchaRecognition
            };
            // Blue common pairing with ClassicDarkDOM. The 'action|WebBrowser|CMD_DOM_HTML' icon
            // entry uses ClassicDOMSvg.
            DataActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkDOM
            };
            // Blue common pairing with ClassicDarkGetValue.
            GetValueActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkGetValue
            };
            // Blue common pairing with ClassicDarkNavigate. The 'action|WebBrowser|CMD_NAVIGATE'
            // icon entry uses ClassicNavigateSvg.
            NavigateActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkNavigate
            };
            // Blue common pairing with ClassicDarkParsePage.
            ParsePageActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkParsePage
            };
            // Purple background but the common blue line (70,140,220).
            // RiseEventDroidActionSettings, by contrast, pairs Purple with (140,120,230).
            RiseEventActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkRiseEvent
            };
            // Blue common pairing with ClassicDarkSetValue.
            SetValueActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkSetValue
            };
            // Blue common pairing. The three solver settings, ReCaptcha2, HCaptcha and FunCaptcha,
            // differ only in their image.
            SolveReCaptcha2ActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkSolveRecaptcha2
            };
            // Blue common pairing with ClassicDarkSolveHCaptcha.
            SolveHCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkSolveHCaptcha
            };
            // Blue common pairing with ClassicDarkSolveFunCaptcha.
            SolveFunCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkSolveFunCaptcha
            };
            // Blue common pairing with ClassicDarkTabSettings. Its icon entry is tagged
            // 'action|WebBrowser|CMD_NAVIGATIONTIMEOUT'.
            TabSettingsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkTabSettings
            };
            // Purple with the blue line (70,140,220) and ClassicDarkTouchPng, the image the Red
            // TouchActionSettings also uses.
            HtmlElementTouchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkTouchPng
            };
            // Purple with the blue line (70,140,220) and ClassicDarkSwipePng, matching
            // HtmlElementTouch's look apart from the image.
            HtmlElementSwipeActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkSwipePng
            };
            // Blue common pairing with ClassicDarkCheckText. The 'action|HTMLElement|CheckText'
            // and 'action|CalabashManipulation|CheckText' icon entries both use ClassicCheckText.
            CheckTextActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.ClassicDarkCheckText
            };
            // Green pairing, so table operations look like the green data-processing group rather
            // than the Blue list operations.
            TableOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkTableOperation
            };
            // Final assignment: Green pairing with ClassicDarkGoogleSpreadsheetOperation. The
            // matching icon entry is the 'block|GoogleSpreadsheet' static block.
            GoogleSpreadsheetOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.ClassicDarkGoogleSpreadsheetOperation
            };
        }
    }
}
