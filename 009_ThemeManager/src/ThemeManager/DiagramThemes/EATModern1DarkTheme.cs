/*
 * Builds one fixed dark diagram theme: the constructor fills an icon table, one appearance record
 * per action kind and three records for the start and end nodes, and the base type
 * AEachActionsDarkTheme declares every property it fills. Icon entries pair a pipe-separated tag
 * string such as "action|HTTP|Get" with an SVG resource and usually a tint colour. Action records
 * carry a ColorType, an icon backdrop colour, a connector line colour and a raster image. All
 * properties are get-only, so their values are fixed once the constructor returns; no method in
 * this class reads or changes them afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace ThemeManager.DiagramThemes
{
    /// <summary>
    /// Overrides abstract or virtual getters of AEachActionsDarkTheme with get-only
    /// auto-properties, and is internal, so only this assembly can create it. Each new instance
    /// runs the whole constructor again and builds every settings object afresh, so two instances
    /// share no ActionSettings, StartActionSettings or SvgIconSettings objects, although both read
    /// the same Properties.Resources members.
    /// </summary>
    internal class EATModern1DarkTheme : AEachActionsDarkTheme
    {
        /// <summary>
        /// A read-only wrapper over a local array built in the constructor; that array is
        /// referenced nowhere else, so entries cannot be added, removed or replaced through this
        /// property. Each SvgIconSettings entry still has settable properties, as the object
        /// initializers below show, so changing one entry's colour after construction is seen by
        /// every reader of this theme instance.
        /// </summary>
        public override ReadOnlyCollection<SvgIconSettings> IconsSettings { get; }

        /// <summary>
        /// Apart from AlertActionSettings, this is the only record in the theme whose
        /// AdditionalActionSettings is filled; it holds the gray browser image plus thirteen
        /// alternates.
        /// </summary>
        public override ActionSettings SettingsActionSettings { get; }

        /// <summary>
        /// Blue record for tab management, with (70,140,220) as backdrop and line colour.
        /// </summary>
        public override ActionSettings TabManageActionSettings { get; }

        /// <summary>
        /// Orange record, but with its own shade, (225,130,50), not the (240,125,30) shared by the
        /// HTTP, FTP, mail and proxy records.
        /// </summary>
        public override ActionSettings CookiesActionSettings { get; }

        public override ActionSettings ExtensionsActionSettings { get; }

        /// <summary>
        /// Its RGB value (0,160,255) is used nowhere else among the ActionSettings records.
        /// </summary>
        public override ActionSettings ZbIntegrationActionSettings { get; }

        /// <summary>
        /// The only ActionSettings record using (190,80,245); the same value tints the
        /// "action|AI|AIAgent" SVG entry.
        /// </summary>
        public override ActionSettings AIActionSettings { get; }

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
        /// Green record whose raster image comes from a Modern2 resource rather than a Modern1 one.
        /// </summary>
        public override ActionSettings AvdOperationsActionSettings { get; }

        public override ActionSettings CaptchaDroidActionSettings { get; }

        public override ActionSettings GetValueDroidActionSettings { get; }

        public override ActionSettings RiseEventDroidActionSettings { get; }

        public override ActionSettings SetValueDroidActionSettings { get; }

        public override ActionSettings ImageClickDroidActionSettings { get; }

        public override ActionSettings KeysDroidActionSettings { get; }

        /// <summary>
        /// Red record; HtmlElementSwipeActionSettings reads the same Modern2SwipePng image but sets
        /// a different ColorType and colours.
        /// </summary>
        public override ActionSettings SwipeActionSettings { get; }

        /// <summary>
        /// Red record; HtmlElementTouchActionSettings reads the same Modern2TouchPng image but sets
        /// a different ColorType and colours.
        /// </summary>
        public override ActionSettings TouchActionSettings { get; }

        /// <summary>
        /// Green record that reuses the Modern1Browser image, also read by SettingsActionSettings
        /// and by its last alternate.
        /// </summary>
        public override ActionSettings UtilsActionSettings { get; }

        public override ActionSettings ImageClickActionSettings { get; }

        public override ActionSettings KeysActionSettings { get; }

        public override ActionSettings MouseActionSettings { get; }

        public override ActionSettings PageviewSimulationActionSettings { get; }

        public override ActionSettings DirectoriesFtpActionSettings { get; }

        public override ActionSettings FilesFtpActionSettings { get; }

        /// <summary>
        /// First of eight HTTP verb records, Get through Trace, all orange (240,125,30), each with
        /// its own image.
        /// </summary>
        public override ActionSettings GetActionSettings { get; }

        public override ActionSettings PostActionSettings { get; }

        public override ActionSettings PutActionSettings { get; }

        public override ActionSettings DeleteActionSettings { get; }

        public override ActionSettings HeadActionSettings { get; }

        public override ActionSettings OptionsActionSettings { get; }

        public override ActionSettings PatchActionSettings { get; }

        public override ActionSettings TraceActionSettings { get; }

        /// <summary>
        /// Blue record with a transparent icon backdrop; only its line colour carries the blue.
        /// </summary>
        public override ActionSettings ListOperationsActionSettings { get; }

        /// <summary>
        /// Red record whose AdditionalActionSettings holds two alternates, so it has three images
        /// in all.
        /// </summary>
        public override ActionSettings AlertActionSettings { get; }

        public override ActionSettings IfActionSettings { get; }

        public override ActionSettings PauseActionSettings { get; }

        public override ActionSettings WaitForUserActionSettings { get; }

        public override ActionSettings SwitchActionSettings { get; }

        public override ActionSettings ReceiveActionSettings { get; }

        public override ActionSettings SendActionSettings { get; }

        public override ActionSettings CSharpActionSettings { get; }

        public override ActionSettings VisualStudioProjectActionSettings { get; }

        public override ActionSettings JavaScriptActionSettings { get; }

        public override ActionSettings PHPActionSettings { get; }

        public override ActionSettings ProcessStartActionSettings { get; }

        public override ActionSettings PluginActionSettings { get; }

        public override ActionSettings ProjectInProjectActionSettings { get; }

        public override ActionSettings GetProxyActionSettings { get; }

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

        /// <summary>
        /// Green record with a transparent icon backdrop, like
        /// GoogleSpreadsheetOperationsActionSettings below.
        /// </summary>
        public override ActionSettings TableOperationsActionSettings { get; }

        public override ActionSettings GoogleSpreadsheetOperationsActionSettings { get; }

        /// <summary>
        /// Typed StartActionSettings rather than ActionSettings: these three records carry
        /// background, border, font and line colours, and no image, ColorType or alternates.
        /// </summary>
        public override StartActionSettings StartColor { get; }

        /// <summary>
        /// Green terminal colours (50,180,140), one step redder in its first component than the
        /// (40,180,140) used by the green action records.
        /// </summary>
        public override StartActionSettings GoodEndColor { get; }

        /// <summary>
        /// Red terminal colours (235,90,90), a slightly different red from the (230,90,90) of the
        /// red action records.
        /// </summary>
        public override StartActionSettings BadEndColor { get; }

        /// <summary>
        /// Assigns every get-only property exactly once, each with a new non-null object, in the
        /// order the regions appear. The base constructor runs before this body, so any base-class
        /// code that read these overridden getters during its own construction would still see
        /// null. If a Properties.Resources access or a Color.FromArgb call throws here,
        /// construction fails and no half-built theme is returned.
        /// </summary>
        public EATModern1DarkTheme()
        {
            #region SvgIconSettings

            // The array order is the order readers see through IconsSettings. Tags starting with
            // "action|" have three segments, for example "action|Db|Query"; most "block|" tags
            // have two, such as "block|Table", though "block|BotUI|None",
            // "block|InputSettings|None", "block|GACReferences|None" and
            // "block|OwnCodeUsings|None" carry a third. No two entries share a tag, but several
            // share an SVG resource: Modern2AndroidSvg serves four tags, and Modern2BrowserSvg,
            // Modern2FileProcessingSvg, Modern2GetValueSvg and Modern2TouchSvg serve two each.
            SvgIconSettings[] iconsSettings = new SvgIconSettings[]
            {
                new SvgIconSettings
                {
                    // Color.FromArgb with three arguments sets alpha to 255, so (40,180,140)
                    // becomes ARGB 0xFF28B48C, which ToArgb returns as -14109556. Each component
                    // must lie between 0 and 255 or FromArgb throws ArgumentException. This green
                    // is the commonest tint in the array, and it is the same value the green
                    // ActionSettings records use for backdrop and line.
                    TagForSearch = "action|Profile|Load",
                    SvgIcon = Properties.Resources.Modern2ProfileSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|File|None",
                    SvgIcon = Properties.Resources.Modern2FileProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|Sms|None",
                    SvgIcon = Properties.Resources.Modern2SMSSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|Directory|None",
                    SvgIcon = Properties.Resources.Modern2DirectoryProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|Db|Query",
                    SvgIcon = Properties.Resources.Modern2DBSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|Random|None",
                    SvgIcon = Properties.Resources.Modern2RandomSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|TextProcessing|None",
                    SvgIcon = Properties.Resources.Modern2TextProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|JsonXml|None",
                    SvgIcon = Properties.Resources.Modern2JsonXmlSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|ImageProcessing|None",
                    SvgIcon = Properties.Resources.Modern2ImageProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|VariableOperations|None",
                    SvgIcon = Properties.Resources.Modern2VariableProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|Spintax|WordAi",
                    SvgIcon = Properties.Resources.Modern2ContentGenerationSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|ContentAnalysis|ArticleExtraction",
                    SvgIcon = Properties.Resources.Modern2ArticleExtrSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|ContentAnalysis|ContextRecognition",
                    SvgIcon = Properties.Resources.Modern2ContextRecognitionSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|List|None",
                    SvgIcon = Properties.Resources.Modern2ListOperationSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|List",
                    SvgIcon = Properties.Resources.DefaultStaticBlockList,
                    UseColorForSvg = false
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Table|GetSell",
                    SvgIcon = Properties.Resources.Modern2TableOperationSvg,
                    IconColor = Color.FromArgb(40, 180, 140)

                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|Table",
                    SvgIcon = Properties.Resources.DefaultStaticBlockTable,
                    UseColorForSvg = false
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|GoogleSpreadsheet",
                    SvgIcon = Properties.Resources.DefaultStaticBlockGoogleSpreadsheet,
                    UseColorForSvg = false
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|WB_SETTINGS_NONE",
                    SvgIcon = Properties.Resources.Modern2BrowserSvg,
                    IconColor = Color.FromArgb(130, 140, 160)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|WB_TAB_NONE",
                    SvgIcon = Properties.Resources.Modern2TabControlSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|WB_COOKIES_NONE",
                    SvgIcon = Properties.Resources.Modern2BrowserCookiesSvg,
                    IconColor = Color.FromArgb(230, 150, 50)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|WB_EXTENSIONS_NONE",
                    SvgIcon = Properties.Resources.Modern2BrowserExtensionsSvg,
                    IconColor = Color.FromArgb(77, 144, 221)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|ZbIntegration|ZB_INTEGRATION_NONE",
                    SvgIcon = Properties.Resources.Modern2ZbIntegrationSvg16,
                    IconColor = Color.FromArgb(0, 160, 255),
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|AI|AIAgent",
                    SvgIcon = Properties.Resources.Modern1AiAgentSvg16,
                    IconColor = Color.FromArgb(190, 80, 245),
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|CMD_NAVIGATE",
                    SvgIcon = Properties.Resources.Modern2NavigateSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|CMD_DOM_HTML",
                    SvgIcon = Properties.Resources.Modern2DOMSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|SetAttribute",
                    SvgIcon = Properties.Resources.Modern2SetValueSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|GetAttribute",
                    SvgIcon = Properties.Resources.Modern2GetValueSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|RiseEvent",
                    SvgIcon = Properties.Resources.Modern2RiseEventSvg,
                    IconColor = Color.FromArgb(140, 120, 230)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|Recognize",
                    SvgIcon = Properties.Resources.Modern2CaptchaRecognitionSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|SolveReCaptcha2",
                    SvgIcon = Properties.Resources.Modern2SolveRecaptcha2Svg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|SolveHCaptcha",
                    SvgIcon = Properties.Resources.Modern2SolveHCaptchaSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|SolveFunCaptcha",
                    SvgIcon = Properties.Resources.Modern2SolveFunCaptchaSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|CMD_NAVIGATIONTIMEOUT",
                    SvgIcon = Properties.Resources.Modern2TabSettingsSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|ParsePage",
                    SvgIcon = Properties.Resources.Modern2ParsePageSvg,
                    IconColor = Color.FromArgb(70, 130, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|TouchEvent",
                    SvgIcon = Properties.Resources.Modern2TouchSvg,
                    IconColor = Color.FromArgb(140, 120, 230)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|SwipeEvent",
                    SvgIcon = Properties.Resources.Modern2SwipeSvg,
                    IconColor = Color.FromArgb(140, 120, 230)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTMLElement|CheckText",
                    SvgIcon = Properties.Resources.Modern2CheckTextSvg,
                    IconColor = Color.FromArgb(50, 135, 235)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Logic|If",
                    SvgIcon = Properties.Resources.Modern2IfSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Logic|Switch",
                    SvgIcon = Properties.Resources.Modern2SwitchSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Logic|Alert",
                    SvgIcon = Properties.Resources.Modern2AlertInfoSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Logic|Pause",
                    SvgIcon = Properties.Resources.Modern2PauseSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|WebBrowser|CMD_WAITFORUSERACTION",
                    SvgIcon = Properties.Resources.Modern2UserActionsSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|BadEnd",
                    SvgIcon = Properties.Resources.Modern2BadEndSvg,
                    IconColor = Color.FromArgb(230, 80, 80)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|GoodEnd",
                    SvgIcon = Properties.Resources.Modern2GoodEndSvg,
                    IconColor = Color.FromArgb(30, 170, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Mail|Receive",
                    SvgIcon = Properties.Resources.Modern1MailProcessingSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Mail|Send",
                    SvgIcon = Properties.Resources.Modern1MailSendProcessingSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Emulation|MouseClick",
                    SvgIcon = Properties.Resources.Modern2MouseEmuationSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Emulation|KeyBoard",
                    SvgIcon = Properties.Resources.Modern2KeyboardEmulationSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Emulation|PageviewSimulation",
                    SvgIcon = Properties.Resources.Modern2MouseMoveEmulationSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|ProxyChecker|GetProxy",
                    SvgIcon = Properties.Resources.Modern2GetProxySvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTTP|Get",
                    SvgIcon = Properties.Resources.Modern2GetSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTTP|Post",
                    SvgIcon = Properties.Resources.Modern2PostSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|HTTP|Put",
                    SvgIcon = Properties.Resources.Modern2HttpSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|FTPFile|Download",
                    SvgIcon = Properties.Resources.Modern2FileFtpSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|FTPDirectory|Download",
                    SvgIcon = Properties.Resources.Modern2DirectoryFtpSvg,
                    IconColor = Color.FromArgb(240, 125, 30)
                },
                new SvgIconSettings
                {
                    TagForSearch = "block|FtpConnection",
                    SvgIcon = Properties.Resources.DefaultStaticBlockFtpConnection,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|Project|ProjectInProject",
                    SvgIcon = Properties.Resources.Modern2ProjectInProjectSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|StickyNote",
                    SvgIcon = Properties.Resources.Modern2NoteSvg,
                    IconColor = Color.FromArgb(240, 110, 20)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|BotUI|None",
                    SvgIcon = Properties.Resources.DefaultStaticBlockBotUI,
                    UseColorForSvg = false
                },
                new SvgIconSettings
                {
                    TagForSearch = "block|Protection",
                    SvgIcon = Properties.Resources.DefaultStaticBlockProtection,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings
                {
                    TagForSearch = "block|InputSettings|None",
                    SvgIcon = Properties.Resources.DefaultStaticBlockInputSettings,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|OwnCode|JavaScript",
                    SvgIcon = Properties.Resources.Modern2JavaScriptSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|OwnCode|LaunchProgram",
                    SvgIcon = Properties.Resources.Modern2ProcessStartSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|OwnCode|VisualStudioProject",
                    SvgIcon = Properties.Resources.Modern2VisualStudioProjectSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|OwnCode|CSharp",
                    SvgIcon = Properties.Resources.Modern2CSharpSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|GACReferences|None",
                    SvgIcon = Properties.Resources.DefaultStaticBlockGACReferences,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },
                new SvgIconSettings()
                {
                    TagForSearch = "block|OwnCodeUsings|None",
                    SvgIcon = Properties.Resources.DefaultStaticBlockOwnCodeUsing,
                    IconColor = Color.FromArgb(130, 130, 140),
                    UseColorForSvg = true
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|AvdManager|None",
                    SvgIcon = Properties.Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|AvdManager|SettingsSubGroup",
                    SvgIcon = Properties.Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|DroidUtils|None",
                    SvgIcon = Properties.Resources.Modern2BrowserSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|DroidUtils|AppsSubGroup",
                    SvgIcon = Properties.Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|CalabashManipulation|GetAttribute",
                    SvgIcon = Properties.Resources.Modern2GetValueSvg,
                    IconColor = Color.FromArgb(70, 140, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|CalabashManipulation|CheckText",
                    SvgIcon = Properties.Resources.Modern2CheckTextSvg,
                    IconColor = Color.FromArgb(50, 135, 235)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|CalabashManipulation|SetValue",
                    SvgIcon = Properties.Resources.Modern2SetValueSvg,
                    IconColor = Color.FromArgb(70, 140, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|CalabashManipulation|RiseEvent",
                    SvgIcon = Properties.Resources.Modern2RiseEventSvg,
                    IconColor = Color.FromArgb(70, 140, 220)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|DroidEmulation|Touch",
                    SvgIcon = Properties.Resources.Modern2TouchSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|DroidEmulation|Swipe",
                    SvgIcon = Properties.Resources.Modern2SwipeSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|DroidEmulation|KeyPress",
                    SvgIcon = Properties.Resources.Modern2KeyboardEmulationSvg,
                    IconColor = Color.FromArgb(230, 90, 90)
                },
                new SvgIconSettings()
                {
                    TagForSearch = "action|DroidFile|None",
                    SvgIcon = Properties.Resources.Modern2FileProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|DroidLSPosed|None",
                    SvgIcon = Properties.Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140)
                }
            };

            // ReadOnlyCollection keeps a reference to iconsSettings instead of copying it and
            // exposes no mutators, and the array escapes nowhere else, so the list is fixed from
            // here on. Entries with UseColorForSvg = false, such as "block|List", set no IconColor
            // at all. Entries that set it to true, such as "block|FtpConnection", also give the
            // gray (130,130,140). The rest give only IconColor and leave UseColorForSvg at
            // whatever SvgIconSettings starts it as.
            IconsSettings = new ReadOnlyCollection<SvgIconSettings>(iconsSettings);

            #endregion SvgIconSettings

            #region Браузер

            // Gray family: ColorType.Gray, with icon backdrop and connector line both
            // (130,140,160). ReadOnlyCollection keeps the array order, so
            // AdditionalActionSettings[0] uses Modern1BrowserAdv and AdditionalActionSettings[12]
            // repeats the main Modern1Browser image. Inserting or removing an alternate therefore
            // shifts the index of every alternate after it.
            SettingsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Gray,
                IconBackgroundColor = Color.FromArgb(130, 140, 160),
                LineColor = Color.FromArgb(130, 140, 160),
                IconImage = Properties.Resources.Modern1Browser,
                AdditionalActionSettings = new ReadOnlyCollection<ActionSettings>(new ActionSettings[]
                {
                    new ActionSettings
                    {
                        // Each alternate copies the parent's three colour values and changes only
                        // IconImage. They are separate objects, so a colour edit on the parent
                        // does not carry over, and recolouring this family means editing all
                        // fourteen objects.
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserAdv
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserAudioContext
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserClearCash
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserClearCookie
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserGeo
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserImage
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserMedia
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserNotification
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserCertificate
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserSetProxy
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserStartInstance
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1BrowserTimezone
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Properties.Resources.Modern1Browser
                    }
                })
            };

            #endregion Браузер

            // The SVG entry "action|WebBrowser|WB_TAB_NONE" uses (70,130,220), not the
            // (70,140,220) set here. The icon array and the ActionSettings records are filled
            // separately, so editing a colour in one place leaves the other as it was.
            TabManageActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1TabControl
            };

            // The "action|WebBrowser|WB_COOKIES_NONE" SVG entry is tinted (230,150,50), a third
            // orange shade, so matching the cookies icon and node means editing both places.
            CookiesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(225, 130, 50),
                LineColor = Color.FromArgb(225, 130, 50),
                IconImage = Properties.Resources.Modern1BrowserCookies
            };

            // The value (77,144,221) appears here and on the
            // "action|WebBrowser|WB_EXTENSIONS_NONE" SVG entry, so the icon tint and this backdrop
            // are currently identical.
            ExtensionsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(77, 144, 221),
                LineColor = Color.FromArgb(77, 144, 221),
                IconImage = Properties.Resources.Modern1BrowserExtensions
            };

            // ColorType and the RGB fields are independent: this record sets the Blue enum value
            // and, separately, (0,160,255), the same value as the
            // "action|ZbIntegration|ZB_INTEGRATION_NONE" SVG tint.
            ZbIntegrationActionSettings = new ActionSettings()
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(0, 160, 255),
                LineColor = Color.FromArgb(0, 160, 255),
                IconImage = Properties.Resources.Modern1ZbIntegration
            };

            // Backdrop and line match the "action|AI|AIAgent" SVG tint exactly; changing one
            // without the other makes them differ.
            AIActionSettings = new ActionSettings()
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(190, 80, 245),
                LineColor = Color.FromArgb(190, 80, 245),
                IconImage = Properties.Resources.Modern1AiAgent
            };

            // Every Green record in this theme uses (40,180,140) for both backdrop and line,
            // except TableOperationsActionSettings and GoogleSpreadsheetOperationsActionSettings,
            // which make the backdrop transparent and set only the line.
            ArticleExtractionActionSettings = new ActionSettings()
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1ArticleExtraction
            };

            // Holds the same colour values as ArticleExtractionActionSettings, but it is a
            // separate object, so either one can be restyled without touching the other.
            ContextRecognitionActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1ContextRecognition
            };

            // Shares the green with the SVG entry tagged "action|Db|Query"; the two are set
            // separately.
            DbActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1DB
            };

            // Image Modern1DirectoriesProcessing; colours follow the green family rule described
            // above.
            DirectoriesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1DirectoriesProcessing
            };

            // Its green is also used by the two file-related SVG entries, "action|File|None" and
            // "action|DroidFile|None".
            FilesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1FileProcessing
            };

            // Green record; the image is the only field that tells it apart from its green
            // neighbours.
            ImageProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1ImageProcessing
            };

            // Green record with the Modern1JsonXml image.
            JsonXmlActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1JsonXml
            };

            // Green record; the SVG tag with the same green is "action|Profile|Load", whose last
            // segment is Load rather than None.
            ProfileActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1Profile
            };

            // The property is named RandomGenerateActionSettings while the image is Modern1Random,
            // so search by property name, not resource name, when tracing which node gets this
            // look.
            RandomGenerateActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1Random
            };

            // Green record with the Modern1SMS image.
            SmsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1SMS
            };

            // Green record with the Modern1TextProcessing image.
            TextProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1TextProcessing
            };

            // Green record with the Modern1VariableProcessing image; the SVG tag with the same
            // green is "action|VariableOperations|None".
            VariableProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1VariableProcessing
            };

            // The image is Modern1ContentGeneration even though the property mentions WordAi and
            // Spintax; the matching SVG tag is "action|Spintax|WordAi".
            WordAiSpintaxActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1ContentGeneration
            };

            // One of six records that draw a Modern2 raster; the others are SwipeActionSettings,
            // TouchActionSettings, the two HtmlElement gesture records and
            // CheckTextActionSettings.
            AvdOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern2AndroidPng
            };

            // Same colours and the same Modern1CaptchaRecognition image as CaptchaActionSettings
            // further down, but a separate object, so the two captcha nodes can be restyled
            // independently.
            CaptchaDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1CaptchaRecognition
            };

            // Mirrors GetValueActionSettings field for field, with the Modern1GetValue image and
            // blue (70,140,220).
            GetValueDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1GetValue
            };

            // Purple ColorType with (140,120,230), the same tint as the
            // "action|HTMLElement|RiseEvent" SVG entry.
            RiseEventDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(140, 120, 230),
                LineColor = Color.FromArgb(140, 120, 230),
                IconImage = Properties.Resources.Modern1RiseEvent
            };

            // Mirrors SetValueActionSettings field for field; both read Modern1SetValue.
            SetValueDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1SetValue
            };

            // Identical in every field to ImageClickActionSettings below, as separate objects.
            ImageClickDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1ImageClick
            };

            // Identical in every field to KeysActionSettings below; both read
            // Modern1KeyboardEmulation.
            KeysDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1KeyboardEmulation
            };

            // Red family value (230,90,90), matching the "action|DroidEmulation|Swipe" SVG tint.
            SwipeActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern2SwipePng
            };

            // Red family value (230,90,90), matching the "action|DroidEmulation|Touch" SVG tint.
            TouchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern2TouchPng
            };

            // Green backdrop with the Modern1Browser image. SettingsActionSettings and its last
            // alternate read the same Properties.Resources member, so replacing that resource
            // changes all three nodes at once.
            UtilsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1Browser
            };

            // Every Red record in this theme uses (230,90,90) for backdrop and line; BadEndColor's
            // (235,90,90) is a separate value.
            ImageClickActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1ImageClick
            };

            // Red record for keyboard input; the image is shared with KeysDroidActionSettings.
            KeysActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1KeyboardEmulation
            };

            // Red record with the Modern1MouseEmulation image; the matching SVG tag is
            // "action|Emulation|MouseClick".
            MouseActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1MouseEmulation
            };

            // Red record whose image is Modern1MouseMoveEmulation, though the property names
            // page-view simulation.
            PageviewSimulationActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1MouseMoveEmulation
            };

            // Orange family value (240,125,30), which is also the tint of the
            // "action|FTPDirectory|Download" SVG entry.
            DirectoriesFtpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1DirectoryFtp
            };

            // Same orange as DirectoriesFtpActionSettings, with the Modern1FileFtp image.
            FilesFtpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1FileFtp
            };

            // Orange record for GET; it shares its value with the "action|HTTP|Get" SVG tint.
            GetActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Get
            };

            // Orange record for POST; its SVG counterpart tag is "action|HTTP|Post".
            PostActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Post
            };

            // Orange record for PUT, using the Modern1Put image.
            PutActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Put
            };

            // Orange record for DELETE, using the Modern1Delete image.
            DeleteActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Delete
            };

            // Orange record for HEAD, using the Modern1Head image.
            HeadActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Head
            };

            // Orange record for OPTIONS, using the Modern1Options image.
            OptionsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Options
            };

            // Orange record for PATCH, using the Modern1Patch image.
            PatchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Patch
            };

            // Orange record for TRACE, the last of the eight HTTP verb records.
            TraceActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1Trace
            };

            // Sets IconBackgroundIsTransparent instead of an IconBackgroundColor, so the blue
            // shows only in the line (70,140,220) while the ColorType stays Blue.
            // IconBackgroundColor keeps whatever ActionSettings starts it as.
            ListOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1ListOperation
            };

            // The main image is Modern1AlertError, and the alternates follow as index 0 AlertInfo
            // and index 1 AlertWarning, all in the same red. The "action|Logic|Alert" SVG entry
            // uses Modern2AlertInfoSvg, the info variant.
            AlertActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1AlertError,
                AdditionalActionSettings = new ReadOnlyCollection<ActionSettings>(new ActionSettings[]
                {
                    new ActionSettings
                    {
                        // Both alternates copy the parent's colours and vary only the image, so a
                        // colour change for this family must be repeated in all three objects.
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundColor = Color.FromArgb(230, 90, 90),
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Properties.Resources.Modern1AlertInfo
                    },
                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundColor = Color.FromArgb(230, 90, 90),
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Properties.Resources.Modern1AlertWarning
                    }
                })
            };

            // Red record for conditions; it shares (230,90,90) with the "action|Logic|If" SVG
            // tint.
            IfActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1If
            };

            // Red record with the Modern1Pause image.
            PauseActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1Pause
            };

            // Red record with the Modern1UserActions image; its SVG tag is
            // "action|WebBrowser|CMD_WAITFORUSERACTION".
            WaitForUserActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1UserActions
            };

            // Red record for multi-way branching, with the Modern1Switch image.
            SwitchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1Switch
            };

            // Orange record for receiving mail, with the Modern1MailProcessing image; the
            // "action|Mail|Receive" SVG uses Modern1MailProcessingSvg.
            ReceiveActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1MailProcessing
            };

            // Orange record for sending mail; SendActionSettings and ReceiveActionSettings differ
            // only in their image.
            SendActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1MailSendProcessing
            };

            // Red record with the Modern1CSharp image; the "action|OwnCode|CSharp" SVG entry
            // shares the red.
            CSharpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1CSharp
            };

            // Red record with the Modern1VisualStudioProject image.
            VisualStudioProjectActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1VisualStudioProject
            };

            // Red record with the Modern1JavaScript image; its SVG tag is
            // "action|OwnCode|JavaScript".
            JavaScriptActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1JavaScript
            };

            // Red record with the Modern1PHP image.
            PHPActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1PHP
            };

            // Red record with the Modern1ProcessStart image; the SVG tag sharing its red is
            // "action|OwnCode|LaunchProgram".
            ProcessStartActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Properties.Resources.Modern1ProcessStart
            };

            // Green record with the Modern1Plugin image.
            PluginActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1Plugin
            };

            // Green record with the Modern1ProjectInProject image, matching the
            // "action|Project|ProjectInProject" SVG tint.
            ProjectInProjectActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1ProjectInProject
            };

            // Orange record; it shares (240,125,30) with the "action|ProxyChecker|GetProxy" SVG
            // entry.
            GetProxyActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Properties.Resources.Modern1GetProxy
            };

            // Blue record whose image is Modern1AsyncCaptchaRecognition, which is distinct from
            // the synchronous captcha image below.
            AsyncCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1AsyncCaptchaRecognition
            };

            // Blue record; CaptchaDroidActionSettings holds the same values and image in a
            // separate object.
            CaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1CaptchaRecognition
            };

            // The property is DataActionSettings but the image is Modern1DOM; the SVG tag
            // "action|WebBrowser|CMD_DOM_HTML" uses the related Modern2DOMSvg.
            DataActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1DOM
            };

            // Blue (70,140,220); the "action|HTMLElement|GetAttribute" SVG entry uses
            // (70,130,220), so the two blues are kept separately.
            GetValueActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1GetValue
            };

            // Blue record with the Modern1Navigate image; its SVG tag is
            // "action|WebBrowser|CMD_NAVIGATE".
            NavigateActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1Navigate
            };

            // Blue record with the Modern1ParsePage image.
            ParsePageActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1ParsePage
            };

            // Its image resource, Modern1RiseEvent, is also read by RiseEventDroidActionSettings;
            // the two objects are independent.
            RiseEventActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1RiseEvent
            };

            // Blue record with the Modern1SetValue image; the SVG tag in the same area is
            // "action|HTMLElement|SetAttribute".
            SetValueActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1SetValue
            };

            // Blue record with the Modern1SolveRecaptcha2 image.
            SolveReCaptcha2ActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1SolveRecaptcha2
            };

            // Blue record with the Modern1SolveHCaptcha image.
            SolveHCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1SolveHCaptcha
            };

            // Blue record with the Modern1SolveFunCaptcha image; the three solver records differ
            // only in their image.
            SolveFunCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1SolveFunCaptcha
            };

            // Blue record with the Modern1TabSettings image; the SVG with the same icon family is
            // tagged "action|WebBrowser|CMD_NAVIGATIONTIMEOUT".
            TabSettingsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern1TabSettings
            };

            // Purple ColorType with blue (70,140,220) and the Modern2TouchPng image shared with
            // TouchActionSettings, so the two touch nodes differ only in ColorType and colour
            // values.
            HtmlElementTouchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern2TouchPng
            };

            // Same fields as HtmlElementTouchActionSettings, except that the image is
            // Modern2SwipePng, which it shares with SwipeActionSettings.
            HtmlElementSwipeActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern2SwipePng
            };

            // Blue record with the Modern2CheckTextPng image; both CheckText SVG entries use
            // (50,135,235) instead.
            CheckTextActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Properties.Resources.Modern2CheckTextPng
            };

            // Transparent backdrop, with the green shown only by the line colour (40,180,140);
            // IconBackgroundColor is left unset.
            TableOperationsActionSettings = new ActionSettings()
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1TableOperation
            };

            // Same shape as TableOperationsActionSettings: Green type, transparent backdrop, green
            // line, different image.
            GoogleSpreadsheetOperationsActionSettings = new ActionSettings()
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Properties.Resources.Modern1GoogleSpreadsheetOperation
            };

            // The only terminal record with a border that differs from its background: light
            // (209,229,245) fill, darker (121,171,221) border, and a line matching the fill.
            // FontColor is the known colour Color.Black, and System.Drawing compares known and
            // ARGB-built colours as unequal, so Color.FromArgb(0,0,0) == FontColor is false.
            StartColor = new StartActionSettings
            {
                BackgroundColor = Color.FromArgb(209, 229, 245),
                BorderColor = Color.FromArgb(121, 171, 221),
                FontColor = Color.Black,
                LineColor = Color.FromArgb(209, 229, 245)
            };

            // Background, border and line are all (50,180,140), so the node edge merges with its
            // fill; white text keeps the label readable against it.
            GoodEndColor = new StartActionSettings
            {
                BackgroundColor = Color.FromArgb(50, 180, 140),
                BorderColor = Color.FromArgb(50, 180, 140),
                FontColor = Color.White,
                LineColor = Color.FromArgb(50, 180, 140)
            };

            // Same pattern as GoodEndColor with (235,90,90) in all three colour fields and white
            // text; the "block|BadEnd" SVG entry is tinted (230,80,80), a separate value.
            BadEndColor = new StartActionSettings
            {
                BackgroundColor = Color.FromArgb(235, 90, 90),
                BorderColor = Color.FromArgb(235, 90, 90),
                FontColor = Color.White,
                LineColor = Color.FromArgb(235, 90, 90)
            };
        }
    }
}
