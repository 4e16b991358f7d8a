/*
 * Builds one fixed light colour scheme for the diagram: a searchable list of tinted SVG icons and
 * one ActionSettings style for each kind of action, all created once in the constructor and
 * exposed through get-only overrides of AEachActionsLightTheme members. The constructor fills
 * IconsSettings first. Each SvgIconSettings there pairs a pipe-separated search tag with an SVG
 * resource and, usually, a tint colour. It then assigns every ActionSettings property in
 * declaration order. Each style sets a background colour family, an icon background (a colour, or
 * transparency for the list, table and spreadsheet styles), a line colour and an image from
 * Resources, except two styles that hold only a read-only list of alternatives. Nothing is read or
 * computed at run time, so the theme holds no state beyond these values once construction
 * finishes.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.Utils.Svg;
using ThemeManager.Properties;

namespace ThemeManager.DiagramThemes
{
    /// <summary>
    /// Светлая тема в стиле EATModern.
    /// </summary>
    internal class EATModern1LightTheme : AEachActionsLightTheme
    {
        /// <summary>
        /// Holds every SVG icon entry the theme offers. The tags assigned in the constructor are
        /// all distinct, so looking up an exact TagForSearch value yields at most one entry.
        /// </summary>
        public override ReadOnlyCollection<SvgIconSettings> IconsSettings { get; }
        /// <summary>
        /// Unlike almost every style below, this one has no colours or image of its own. Its
        /// content is a list of alternative styles in AdditionalActionSettings, built in the
        /// constructor.
        /// </summary>
        public override ActionSettings SettingsActionSettings { get; }
        /// <summary>
        /// Every ActionSettings property from here on holds one style. The exception is
        /// AlertActionSettings, which, like SettingsActionSettings, holds only a list of
        /// alternatives.
        /// </summary>
        public override ActionSettings TabManageActionSettings { get; }
        public override ActionSettings CookiesActionSettings { get; }
        public override ActionSettings ExtensionsActionSettings { get; }
        public override ActionSettings ZbIntegrationActionSettings { get; }
        /// <summary>
        /// The background type and the RGB values are set separately on each style, so a style can
        /// pair, for example, the Blue type with a non-blue colour, as the constructor does here.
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
        /// The Droid-suffixed styles that follow get the same colours and images as their
        /// unsuffixed counterparts declared further down, except RiseEventDroidActionSettings,
        /// whose (140, 120, 230) differs from RiseEventActionSettings.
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
        public override ActionSettings DirectoriesFtpActionSettings { get; }
        public override ActionSettings FilesFtpActionSettings { get; }
        /// <summary>
        /// Get through Trace are eight HTTP-method styles that share one orange and differ only in
        /// their image.
        /// </summary>
        public override ActionSettings GetActionSettings { get; }
        public override ActionSettings PostActionSettings { get; }
        public override ActionSettings PutActionSettings { get; }
        public override ActionSettings DeleteActionSettings { get; }
        public override ActionSettings HeadActionSettings { get; }
        public override ActionSettings OptionsActionSettings { get; }
        public override ActionSettings PatchActionSettings { get; }
        public override ActionSettings TraceActionSettings { get; }
        public override ActionSettings ListOperationsActionSettings { get; }
        /// <summary>
        /// Like SettingsActionSettings, this holds a list of alternatives rather than a single
        /// style.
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
        public override ActionSettings TableOperationsActionSettings { get; }
        public override ActionSettings GoogleSpreadsheetOperationsActionSettings { get; }

        /// <summary>
        /// Because every property is a get-only auto-property, this constructor is the only place
        /// they can be assigned, and a property left out here would keep its default value for the
        /// life of the theme. No region reads a value set by another region, so the order of the
        /// regions does not affect the result.
        /// </summary>
        public EATModern1LightTheme()
        {
            #region Инициализация IconsSettings.
            // Создание массива
            SvgIconSettings[] icons = new[]
            {
                new SvgIconSettings
                {
                    // Tags are pipe-separated. Action entries read action|group|subtype, and block
                    // entries read block|name, sometimes with a third segment such as None.
                    // IconColor comes from Color.FromArgb(r, g, b), so this entry is tinted (40,
                    // 180, 140), the green that the green ActionSettings below use for icon
                    // background and line. Entries that set UseColorForSvg = false give no
                    // IconColor. The gray block entries set it to true next to (100, 110, 130).
                    // The remaining entries give only a colour.
                    TagForSearch = "action|Profile|Load",
                    SvgIcon = Resources.Modern2ProfileSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|File|None",
                    SvgIcon = Resources.Modern2FileProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Sms|None",
                    SvgIcon = Resources.Modern2SMSSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Directory|None",
                    SvgIcon = Resources.Modern2DirectoryProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Db|Query",
                    SvgIcon = Resources.Modern2DBSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Random|None",
                    SvgIcon = Resources.Modern2RandomSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|TextProcessing|None",
                    SvgIcon = Resources.Modern2TextProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|JsonXml|None",
                    SvgIcon = Resources.Modern2JsonXmlSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|ImageProcessing|None",
                    SvgIcon = Resources.Modern2ImageProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|VariableOperations|None",
                    SvgIcon = Resources.Modern2VariableProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Spintax|WordAi",
                    SvgIcon = Resources.Modern2ContentGenerationSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|ContentAnalysis|ArticleExtraction",
                    SvgIcon = Resources.Modern2ArticleExtrSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },
                new SvgIconSettings
                {
                    TagForSearch = "action|ContentAnalysis|ContextRecognition",
                    SvgIcon = Resources.Modern2ContextRecognitionSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|List|None",
                    SvgIcon = Resources.Modern2ListOperationSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|List",
                    SvgIcon = Resources.DefaultStaticBlockList,
                    UseColorForSvg = false,
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Table|GetSell",
                    SvgIcon = Resources.Modern2TableOperationSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|Table",
                    SvgIcon = Resources.DefaultStaticBlockTable,
                    UseColorForSvg = false,
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|GoogleSpreadsheet",
                    SvgIcon = Resources.DefaultStaticBlockGoogleSpreadsheet,
                    UseColorForSvg = false,
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|WB_SETTINGS_NONE",
                    SvgIcon = Resources.Modern2BrowserSvg,
                    IconColor = Color.FromArgb(130, 140, 160),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|WB_TAB_NONE",
                    SvgIcon = Resources.Modern2TabControlSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|WB_COOKIES_NONE",
                    SvgIcon = Resources.Modern2BrowserCookiesSvg,
                    IconColor = Color.FromArgb(230, 150, 50),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|WB_EXTENSIONS_NONE",
                    SvgIcon = Resources.Modern2BrowserExtensionsSvg,
                    IconColor = Color.FromArgb(77, 144, 221),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|ZbIntegration|ZB_INTEGRATION_NONE",
                    SvgIcon = Resources.Modern1ZbIntegrationSvg16,
                    IconColor = Color.FromArgb(0, 160, 255),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|AI|AIAgent",
                    SvgIcon = Resources.Modern1AiAgentSvg16,
                    IconColor = Color.FromArgb(190, 80, 245),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|CMD_NAVIGATE",
                    SvgIcon = Resources.Modern2NavigateSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|CMD_DOM_HTML",
                    SvgIcon = Resources.Modern2DOMSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|SetAttribute",
                    SvgIcon = Resources.Modern2SetValueSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|GetAttribute",
                    SvgIcon = Resources.Modern2GetValueSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|RiseEvent",
                    SvgIcon = Resources.Modern2RiseEventSvg,
                    IconColor = Color.FromArgb(140, 120, 230),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|Recognize",
                    SvgIcon = Resources.Modern2CaptchaRecognitionSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|SolveReCaptcha2",
                    SvgIcon = Resources.Modern2SolveRecaptcha2Svg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|SolveHCaptcha",
                    SvgIcon = Resources.Modern2SolveHCaptchaSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|SolveFunCaptcha",
                    SvgIcon = Resources.Modern2SolveFunCaptchaSvg,
                    UseColorForSvg = false,
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|CMD_NAVIGATIONTIMEOUT",
                    SvgIcon = Resources.Modern2TabSettingsSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|ParsePage",
                    SvgIcon = Resources.Modern2ParsePageSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|TouchEvent",
                    SvgIcon = Resources.Modern2TouchSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|SwipeEvent",
                    SvgIcon = Resources.Modern2SwipeSvg,
                    IconColor = Color.FromArgb(70, 130, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTMLElement|CheckText",
                    SvgIcon = Resources.Modern2CheckTextSvg,
                    IconColor = Color.FromArgb(50, 135, 235),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Logic|If",
                    SvgIcon = Resources.Modern2IfSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Logic|Switch",
                    SvgIcon = Resources.Modern2SwitchSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Logic|Alert",
                    SvgIcon = Resources.Modern2AlertInfoSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Logic|Pause",
                    SvgIcon = Resources.Modern2PauseSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|WebBrowser|CMD_WAITFORUSERACTION",
                    SvgIcon = Resources.Modern2UserActionsSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|BadEnd",
                    SvgIcon = Resources.Modern2BadEndSvg,
                    IconColor = Color.FromArgb(230, 80, 80),
                },
                new SvgIconSettings
                {
                    TagForSearch = "block|GoodEnd",
                    SvgIcon = Resources.Modern2GoodEndSvg,
                    IconColor = Color.FromArgb(30, 170, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Mail|Receive",
                    SvgIcon = Resources.Modern1MailProcessingSvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Mail|Send",
                    SvgIcon = Resources.Modern1MailSendProcessingSvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Emulation|MouseClick",
                    SvgIcon = Resources.Modern2MouseEmuationSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Emulation|KeyBoard",
                    SvgIcon = Resources.Modern2KeyboardEmulationSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Emulation|PageviewSimulation",
                    SvgIcon = Resources.Modern2MouseMoveEmulationSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|ProxyChecker|GetProxy",
                    SvgIcon = Resources.Modern2GetProxySvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTTP|Get",
                    SvgIcon = Resources.Modern2GetSvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTTP|Post",
                    SvgIcon = Resources.Modern2PostSvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|HTTP|Put",
                    SvgIcon = Resources.Modern2HttpSvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|FTPFile|Download",
                    SvgIcon = Resources.Modern2FileFtpSvg,
                    IconColor=Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|FTPDirectory|Download",
                    SvgIcon = Resources.Modern2DirectoryFtpSvg,
                    IconColor = Color.FromArgb(240, 125, 30),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|FtpConnection",
                    SvgIcon = Resources.DefaultStaticBlockFtpConnection,
                    IconColor = Color.FromArgb(100, 110, 130),
                    UseColorForSvg = true,
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|Project|ProjectInProject",
                    SvgIcon = Resources.Modern2ProjectInProjectSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|StickyNote",
                    SvgIcon = Resources.Modern2NoteSvg,
                    IconColor = Color.FromArgb(240, 110, 20),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|BotUI|None",
                    SvgIcon = Resources.DefaultStaticBlockBotUI,
                    UseColorForSvg = false,
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|Protection",
                    SvgIcon = Resources.DefaultStaticBlockProtection,
                    IconColor = Color.FromArgb(100, 110, 130),
                    UseColorForSvg = true,
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|InputSettings|None",
                    SvgIcon = Resources.DefaultStaticBlockInputSettings,
                    IconColor = Color.FromArgb(100, 110, 130),
                    UseColorForSvg = true,
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|OwnCode|JavaScript",
                    SvgIcon = Resources.Modern2JavaScriptSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|OwnCode|LaunchProgram",
                    SvgIcon = Resources.Modern2ProcessStartSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|OwnCode|CSharp",
                    SvgIcon = Resources.Modern2CSharpSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|OwnCode|VisualStudioProject",
                    SvgIcon = Resources.Modern2VisualStudioProjectSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|GACReferences|None",
                    SvgIcon = Resources.DefaultStaticBlockGACReferences,
                    IconColor = Color.FromArgb(100, 110, 130),
                    UseColorForSvg = true,
                },

                new SvgIconSettings
                {
                    TagForSearch = "block|OwnCodeUsings|None",
                    SvgIcon = Resources.DefaultStaticBlockOwnCodeUsing,
                    IconColor = Color.FromArgb(100, 110, 130),
                    UseColorForSvg = true,
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|AvdManager|None",
                    SvgIcon = Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|AvdManager|SettingsSubGroup",
                    SvgIcon = Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidUtils|None",
                    SvgIcon = Resources.Modern2BrowserSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidUtils|AppsSubGroup",
                    SvgIcon = Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|CalabashManipulation|GetAttribute",
                    SvgIcon = Resources.Modern2GetValueSvg,
                    IconColor = Color.FromArgb(70, 140, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|CalabashManipulation|CheckText",
                    SvgIcon = Resources.Modern2CheckTextSvg,
                    IconColor = Color.FromArgb(50, 135, 235),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|CalabashManipulation|SetValue",
                    SvgIcon = Resources.Modern2SetValueSvg,
                    IconColor = Color.FromArgb(70, 140, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|CalabashManipulation|RiseEvent",
                    SvgIcon = Resources.Modern2RiseEventSvg,
                    IconColor = Color.FromArgb(70, 140, 220),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidEmulation|Touch",
                    SvgIcon = Resources.Modern2TouchSvg,
                    IconColor=Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidEmulation|Swipe",
                    SvgIcon = Resources.Modern2SwipeSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidEmulation|KeyPress",
                    SvgIcon = Resources.Modern2KeyboardEmulationSvg,
                    IconColor = Color.FromArgb(230, 90, 90),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidFile|None",
                    SvgIcon = Resources.Modern2FileProcessingSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

                new SvgIconSettings
                {
                    TagForSearch = "action|DroidLSPosed|None",
                    SvgIcon = Resources.Modern2AndroidSvg,
                    IconColor = Color.FromArgb(40, 180, 140),
                },

            };
            // ReadOnlyCollection wraps the array instead of copying it, but icons is a local that
            // never escapes, so the wrapper is the only way to reach the entries. Several tags
            // share one resource: Modern2AndroidSvg serves the AvdManager, DroidUtils apps and
            // DroidLSPosed entries, and Modern2BrowserSvg serves both WB_SETTINGS_NONE and
            // DroidUtils|None. Editing such a resource therefore changes every entry that points
            // at it.
            IconsSettings = new ReadOnlyCollection<SvgIconSettings>(icons);
            #endregion
            
            #region Инициализация SettingsActionSettings.
            // The outer ActionSettings sets only AdditionalActionSettings, so its own type,
            // colours and image keep whatever ActionSettings defaults to. All visible
            // browser-settings styling lives in the fourteen inner entries.
            SettingsActionSettings = new ActionSettings
            {
                AdditionalActionSettings = new ReadOnlyCollection<ActionSettings>(new ActionSettings[] {
                    new ActionSettings
                    {
                        // Each inner entry uses the Gray type with (130, 140, 160) for both icon
                        // background and line, the same tint as the WB_SETTINGS_NONE SVG icon, and
                        // differs only in IconImage. Modern1Browser is both the first and the last
                        // entry. The entries are reached by index in a ReadOnlyCollection, so
                        // inserting or removing one shifts the index of every later entry.
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1Browser
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserAdv
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserAudioContext
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserClearCash
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserClearCookie
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserGeo
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserImage
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserMedia
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserNotification
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserCertificate
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserSetProxy
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserStartInstance
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1BrowserTimezone
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Gray,
                        IconBackgroundColor = Color.FromArgb(130, 140, 160),
                        LineColor = Color.FromArgb(130, 140, 160),
                        IconImage = Resources.Modern1Browser
                    }
                })
            };
            #endregion
            
            #region Инициализация TabManageActionSettings.
            // Blue type with (70, 140, 220). The WB_TAB_NONE SVG icon is tinted (70, 130, 220), so
            // the node and its search icon differ only in the green component, 140 against 130.
            TabManageActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1TabControl,
            };
            #endregion

            #region Инициализация CookiesActionSettings.
            // Uses (225, 130, 50). That orange differs from the (240, 125, 30) used by the FTP,
            // HTTP, mail and proxy styles further down, and from the (230, 150, 50) of the
            // WB_COOKIES_NONE SVG icon.
            CookiesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(225, 130, 50),
                LineColor = Color.FromArgb(225, 130, 50),
                IconImage = Resources.Modern1BrowserCookies,
            };
            #endregion

            #region Инициализация ExtensionsActionSettings.
            // Icon background and line are both (77, 144, 221), exactly the tint of the
            // WB_EXTENSIONS_NONE SVG entry, so node and icon match.
            ExtensionsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(77, 144, 221),
                LineColor = Color.FromArgb(77, 144, 221),
                IconImage = Resources.Modern1BrowserExtensions,
            };
            #endregion

            #region Инициализация ZbIntegrationActionSettings.
            // (0, 160, 255) matches the ZbIntegration SVG entry. The type stays Blue, and nothing
            // ties the enum to the RGB values, so changing one leaves the other as it is.
            ZbIntegrationActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(0, 160, 255),
                LineColor = Color.FromArgb(0, 160, 255),
                IconImage = Resources.Modern1ZbIntegration,
            };
            #endregion

            #region Инициализация AIActionSettings.
            // Pairs the Blue type with (190, 80, 245), the same colour as the action|AI|AIAgent
            // SVG entry. Retinting means editing both this region and that icon entry.
            AIActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(190, 80, 245),
                LineColor = Color.FromArgb(190, 80, 245),
                IconImage = Resources.Modern1AiAgent,
            };
            #endregion

            #region Инициализация ArticleExtractionActionSettings.
            // Starts a run through WordAiSpintaxActionSettings in which every style uses
            // ColorType.Green with (40, 180, 140) for both icon background and line. The value is
            // written out in each region rather than shared, so retinting the group means editing
            // every one of them.
            ArticleExtractionActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1ArticleExtraction,
            };
            #endregion

            #region Инициализация ContextRecognitionActionSettings.
            // Same green as the style above, with only the image changed. The SVG entry tagged
            // action|ContentAnalysis|ContextRecognition carries the same tint.
            ContextRecognitionActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1ContextRecognition,
            };
            #endregion

            #region Инициализация DbActionSettings.
            // The SVG entry tagged action|Db|Query is tinted with the same green, so this node and
            // that search icon share one colour.
            DbActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1DB,
            };
            #endregion

            #region Инициализация DirectoriesActionSettings.
            // The node image comes from Modern1DirectoriesProcessing, and the search icon tagged
            // action|Directory|None uses Modern2DirectoryProcessingSvg. These are separate
            // resources, so replacing one leaves the other unchanged.
            DirectoriesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1DirectoriesProcessing,
            };
            #endregion

            #region Инициализация FilesActionSettings.
            // Modern1FileProcessing is the node image. Modern2FileProcessingSvg is shared by the
            // action|File|None and action|DroidFile|None SVG entries, both tinted (40, 180, 140).
            FilesActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1FileProcessing,
            };
            #endregion

            #region Инициализация ImageProcessingActionSettings.
            // Green like its neighbours. The action|ImageProcessing|None SVG entry uses the same
            // tint with Modern2ImageProcessingSvg.
            ImageProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1ImageProcessing,
            };
            #endregion

            #region Инициализация JsonXmlActionSettings.
            // The action|JsonXml|None SVG entry carries the same (40, 180, 140) tint as this
            // style.
            JsonXmlActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1JsonXml,
            };
            #endregion

            #region Инициализация ProfileActionSettings.
            // The SVG entry for this area is tagged action|Profile|Load, with subtype Load rather
            // than None, and uses the same green.
            ProfileActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1Profile,
            };
            #endregion

            #region Инициализация RandomGenerateActionSettings.
            // Same green values. The search icon is tagged action|Random|None and drawn from
            // Modern2RandomSvg.
            RandomGenerateActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1Random,
            };
            #endregion

            #region Инициализация SmsActionSettings.
            // Green, with the Modern1SMS image. The action|Sms|None SVG entry uses Modern2SMSSvg
            // with the same tint.
            SmsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1SMS,
            };
            #endregion

            #region Инициализация TextProcessingActionSettings.
            // Same values as the other green styles, changing only the image. The matching tint
            // appears on action|TextProcessing|None.
            TextProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1TextProcessing,
            };
            #endregion

            #region Инициализация VariableProcessingActionSettings.
            // The SVG entry with this green and the Modern2VariableProcessingSvg resource is
            // tagged action|VariableOperations|None, so its tag reads Operations where this
            // property name reads Processing.
            VariableProcessingActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1VariableProcessing,
            };
            #endregion

            #region Инициализация WordAiSpintaxActionSettings.
            // Image Modern1ContentGeneration closes the green run. The SVG entry using
            // Modern2ContentGenerationSvg is tagged action|Spintax|WordAi, with Spintax as the
            // group and WordAi as the subtype.
            WordAiSpintaxActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1ContentGeneration,
            };
            #endregion

            #region Инициализация AvdOperationsActionSettings.
            // Green like the run above, but its image is the PNG resource Modern2AndroidPng, where
            // the neighbouring styles use Modern1 images.
            AvdOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern2AndroidPng,
            };
            #endregion

            #region Инициализация CaptchaDroidActionSettings.
            // Identical in type, colours and image to CaptchaActionSettings further down, so the
            // Android and browser captcha nodes look the same.
            CaptchaDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1CaptchaRecognition,
            };
            #endregion

            #region Инициализация GetValueDroidActionSettings.
            // Same Blue type, (70, 140, 220) and Modern1GetValue image as GetValueActionSettings.
            GetValueDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1GetValue,
            };
            #endregion

            #region Инициализация RiseEventDroidActionSettings.
            // Purple type with (140, 120, 230), the tint of the HTMLElement|RiseEvent SVG entry.
            // RiseEventActionSettings below keeps the Purple type and the same image but uses (70,
            // 140, 220), so the two nodes differ in colour.
            RiseEventDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(140, 120, 230),
                LineColor = Color.FromArgb(140, 120, 230),
                IconImage = Resources.Modern1RiseEvent,
            };
            #endregion

            #region Инициализация SetValueDroidActionSettings.
            // Same values as SetValueActionSettings, including the Modern1SetValue image.
            SetValueDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1SetValue,
            };
            #endregion

            #region Инициализация ImageClickDroidActionSettings.
            // Red type with (230, 90, 90) and the Modern1ImageClick image, all three also used by
            // ImageClickActionSettings.
            ImageClickDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1ImageClick,
            };
            #endregion

            #region Инициализация KeysDroidActionSettings.
            // Same red and Modern1KeyboardEmulation image as KeysActionSettings.
            KeysDroidActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1KeyboardEmulation,
            };
            #endregion

            #region Инициализация SwipeActionSettings.
            // Red with the Modern2SwipePng image. HtmlElementSwipeActionSettings reuses that image
            // but with the Purple type and (70, 140, 220). The action|DroidEmulation|Swipe SVG
            // entry is tinted the same red as here.
            SwipeActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern2SwipePng,
            };
            #endregion

            #region Инициализация TouchActionSettings.
            // Red with Modern2TouchPng. The PNG is shared with HtmlElementTouchActionSettings,
            // whose colours differ. The action|DroidEmulation|Touch SVG entry uses this red.
            TouchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern2TouchPng,
            };
            #endregion

            #region Инициализация UtilsActionSettings.
            // Green with Modern1Browser, the image that opens and closes the browser settings
            // list, where it is paired with gray. Likewise, the action|DroidUtils|None SVG entry
            // draws the browser SVG in green.
            UtilsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1Browser,
            };
            #endregion

            #region Инициализация ImageClickActionSettings.
            // Red, with the same values as ImageClickDroidActionSettings above.
            ImageClickActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1ImageClick,
            };
            #endregion

            #region Инициализация KeysActionSettings.
            // The action|Emulation|KeyBoard and action|DroidEmulation|KeyPress SVG entries both
            // use Modern2KeyboardEmulationSvg in this same red.
            KeysActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1KeyboardEmulation,
            };
            #endregion

            #region Инициализация MouseActionSettings.
            // Red with Modern1MouseEmulation. The action|Emulation|MouseClick SVG entry uses the
            // resource spelled Modern2MouseEmuationSvg, in the same red.
            MouseActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1MouseEmulation,
            };
            #endregion

            #region Инициализация PageviewSimulationActionSettings.
            // Image Modern1MouseMoveEmulation. The action|Emulation|PageviewSimulation SVG entry
            // uses Modern2MouseMoveEmulationSvg, also red.
            PageviewSimulationActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1MouseMoveEmulation,
            };
            #endregion

            #region Инициализация DirectoriesFtpActionSettings.
            // Starts an orange run through TraceActionSettings, all using (240, 125, 30). The
            // block|FtpConnection SVG entry is instead tinted gray (100, 110, 130), while the
            // FTPDirectory and FTPFile download entries use this orange.
            DirectoriesFtpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1DirectoryFtp,
            };
            #endregion

            #region Инициализация FilesFtpActionSettings.
            // Same orange as the directory style, with only the image changed. Its search icon is
            // tagged action|FTPFile|Download.
            FilesFtpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1FileFtp,
            };
            #endregion

            #region Инициализация GetActionSettings.
            // First of the HTTP-method styles. The action|HTTP|Get SVG entry uses Modern2GetSvg
            // with the same orange.
            GetActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Get,
            };
            #endregion

            #region Инициализация PostActionSettings.
            // Orange like Get. The action|HTTP|Post SVG entry is drawn from Modern2PostSvg.
            PostActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Post,
            };
            #endregion

            #region Инициализация PutActionSettings.
            // The node image is Modern1Put, while the action|HTTP|Put SVG entry uses the general
            // Modern2HttpSvg resource rather than a Put-named one.
            PutActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Put,
            };
            #endregion

            #region Инициализация DeleteActionSettings.
            // Same orange, with image Modern1Delete.
            DeleteActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Delete,
            };
            #endregion

            #region Инициализация HeadActionSettings.
            // Same orange, with image Modern1Head.
            HeadActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Head,
            };
            #endregion

            #region Инициализация OptionsActionSettings.
            // Same orange, with image Modern1Options.
            OptionsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Options,
            };
            #endregion

            #region Инициализация PatchActionSettings.
            // Same orange, with image Modern1Patch.
            PatchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Patch,
            };
            #endregion

            #region Инициализация TraceActionSettings.
            // Closes the orange HTTP run. The next style switches to blue.
            TraceActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1Trace,
            };
            #endregion

            #region Инициализация ListOperationsActionSettings.
            // IconBackgroundIsTransparent takes the place of IconBackgroundColor, so no icon
            // background colour is given, while LineColor keeps (70, 140, 220). The
            // action|List|None SVG entry is tinted (70, 130, 220), and block|List is drawn
            // untinted.
            ListOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1ListOperation,
            };
            #endregion

            #region Инициализация AlertActionSettings.
            // Holds only AdditionalActionSettings, as SettingsActionSettings does, so the outer
            // object's own colours and image stay at their defaults.
            AlertActionSettings = new ActionSettings
            {
                AdditionalActionSettings = new ReadOnlyCollection<ActionSettings>(new ActionSettings[] {
                    new ActionSettings
                    {
                        // The three entries come in the order Error, Info, Warning, all Red with
                        // (230, 90, 90), and differ only in image. They are reached by index, so
                        // reordering them changes which image sits at each position. The single
                        // Logic|Alert SVG entry uses the info resource Modern2AlertInfoSvg.
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundColor = Color.FromArgb(230, 90, 90),
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Resources.Modern1AlertError
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundColor = Color.FromArgb(230, 90, 90),
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Resources.Modern1AlertInfo
                    },

                    new ActionSettings
                    {
                        ActionBackgroundColorType = ColorType.Red,
                        IconBackgroundColor = Color.FromArgb(230, 90, 90),
                        LineColor = Color.FromArgb(230, 90, 90),
                        IconImage = Resources.Modern1AlertWarning
                    }
                })
            };
            #endregion

            #region Инициализация IfActionSettings.
            // Begins the red logic styles (If, Pause, WaitForUser, Switch), each with (230, 90,
            // 90). The Logic|If, Logic|Switch, Logic|Alert and Logic|Pause SVG entries use the
            // same red.
            IfActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1If,
            };
            #endregion
            
            #region Инициализация PauseActionSettings.
            // Red logic style. The SVG entry tagged action|Logic|Pause carries the same tint.
            PauseActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1Pause,
            };
            #endregion
            
            #region Инициализация WaitForUserActionSettings.
            // Red like the logic styles, although its SVG entry is tagged under WebBrowser, as
            // action|WebBrowser|CMD_WAITFORUSERACTION, not under Logic.
            WaitForUserActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1UserActions,
            };
            #endregion

            #region Инициализация SwitchActionSettings.
            // Last of the red logic group, tinted like the action|Logic|Switch SVG entry.
            SwitchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1Switch,
            };
            #endregion

            #region Инициализация ReceiveActionSettings.
            // Orange (240, 125, 30). The action|Mail|Receive SVG entry uses
            // Modern1MailProcessingSvg, a Modern1-named resource among mostly Modern2 SVGs, in the
            // same orange.
            ReceiveActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1MailProcessing
            };
            #endregion

            #region Инициализация SendActionSettings.
            // Same orange as Receive. Its SVG entry action|Mail|Send uses
            // Modern1MailSendProcessingSvg.
            SendActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1MailSendProcessing
            };
            #endregion

            #region Инициализация CSharpActionSettings.
            // Starts the red code-execution styles (CSharp, VisualStudioProject, JavaScript, PHP,
            // ProcessStart). The OwnCode SVG entries are tinted with the same (230, 90, 90).
            CSharpActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1CSharp,
            };
            #endregion

            #region Инициализация VisualStudioProjectActionSettings.
            // Same red, with image Modern1VisualStudioProject. The
            // action|OwnCode|VisualStudioProject SVG entry matches its tint.
            VisualStudioProjectActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1VisualStudioProject,
            };
            #endregion

            #region Инициализация JavaScriptActionSettings.
            // Red, with image Modern1JavaScript, matching the action|OwnCode|JavaScript SVG tint.
            JavaScriptActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1JavaScript,
            };
            #endregion

            #region Инициализация PHPActionSettings.
            // Red, with image Modern1PHP, like the other code styles.
            PHPActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1PHP,
            };
            #endregion

            #region Инициализация ProcessStartActionSettings.
            // Red. The SVG entry with Modern2ProcessStartSvg is tagged
            // action|OwnCode|LaunchProgram, not ProcessStart.
            ProcessStartActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Red,
                IconBackgroundColor = Color.FromArgb(230, 90, 90),
                LineColor = Color.FromArgb(230, 90, 90),
                IconImage = Resources.Modern1ProcessStart,
            };
            #endregion

            #region Инициализация PluginActionSettings.
            // Returns to the green (40, 180, 140) used by the data-processing styles.
            PluginActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1Plugin,
            };
            #endregion

            #region Инициализация ProjectInProjectActionSettings.
            // Green. The action|Project|ProjectInProject SVG entry uses the same tint with
            // Modern2ProjectInProjectSvg.
            ProjectInProjectActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundColor = Color.FromArgb(40, 180, 140),
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1ProjectInProject,
            };
            #endregion

            #region Инициализация GetProxyActionSettings.
            // Orange (240, 125, 30). Its SVG entry is tagged action|ProxyChecker|GetProxy.
            GetProxyActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Orange,
                IconBackgroundColor = Color.FromArgb(240, 125, 30),
                LineColor = Color.FromArgb(240, 125, 30),
                IconImage = Resources.Modern1GetProxy,
            };
            #endregion

            #region Инициализация AsyncCaptchaActionSettings.
            // Starts a run through CheckTextActionSettings in which every style uses (70, 140,
            // 220) for icon background and line. Most of these use the Blue type; RiseEvent,
            // HtmlElementTouch and HtmlElementSwipe use Purple.
            AsyncCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1AsyncCaptchaRecognition,
            };
            #endregion

            #region Инициализация CaptchaActionSettings.
            // Blue, with the same image as CaptchaDroidActionSettings. The
            // action|HTMLElement|Recognize SVG entry uses Modern2CaptchaRecognitionSvg tinted (70,
            // 130, 220).
            CaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1CaptchaRecognition,
            };
            #endregion

            #region Инициализация DataActionSettings.
            // Image Modern1DOM. The SVG entry using Modern2DOMSvg is tagged
            // action|WebBrowser|CMD_DOM_HTML.
            DataActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1DOM,
            };
            #endregion

            #region Инициализация GetValueActionSettings.
            // The HTMLElement|GetAttribute and CalabashManipulation|GetAttribute SVG entries share
            // Modern2GetValueSvg, tinted (70, 130, 220) and (70, 140, 220) respectively.
            GetValueActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1GetValue,
            };
            #endregion

            #region Инициализация NavigateActionSettings.
            // Blue, with Modern1Navigate. The action|WebBrowser|CMD_NAVIGATE SVG entry uses (70,
            // 130, 220), one step of 10 off in green from this style.
            NavigateActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1Navigate,
            };
            #endregion

            #region Инициализация ParsePageActionSettings.
            // Blue, with image Modern1ParsePage. Its SVG counterpart is tagged
            // action|HTMLElement|ParsePage.
            ParsePageActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1ParsePage,
            };
            #endregion

            #region Инициализация RiseEventActionSettings.
            // Sets the Purple type but gives icon background and line (70, 140, 220), unlike
            // RiseEventDroidActionSettings, which uses (140, 120, 230) with the same image.
            RiseEventActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1RiseEvent,
            };
            #endregion

            #region Инициализация SetValueActionSettings.
            // The HTMLElement|SetAttribute and CalabashManipulation|SetValue SVG entries both use
            // Modern2SetValueSvg, so a change to that resource affects both searches.
            SetValueActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1SetValue,
            };
            #endregion

            #region Инициализация SolveReCaptcha2ActionSettings.
            // Blue, with Modern1SolveRecaptcha2. Its SVG entry is tagged
            // action|HTMLElement|SolveReCaptcha2.
            SolveReCaptcha2ActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1SolveRecaptcha2,
            };
            #endregion

            #region Инициализация SolveHCaptchaActionSettings.
            // Blue, with Modern1SolveHCaptcha, matching the action|HTMLElement|SolveHCaptcha SVG
            // entry.
            SolveHCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1SolveHCaptcha,
            };
            #endregion

            #region Инициализация SolveFunCaptchaActionSettings.
            // Blue, with Modern1SolveFunCaptcha. Its SVG entry sets UseColorForSvg = false and
            // gives no IconColor, unlike the other captcha entries.
            SolveFunCaptchaActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1SolveFunCaptcha,
            };
            #endregion

            #region Инициализация TabSettingsActionSettings.
            // Blue, with Modern1TabSettings. The SVG entry using Modern2TabSettingsSvg is tagged
            // action|WebBrowser|CMD_NAVIGATIONTIMEOUT.
            TabSettingsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern1TabSettings,
            };
            #endregion

            #region Инициализация HtmlElementTouchActionSettings.
            // Purple type with (70, 140, 220) and the Modern2TouchPng image that
            // TouchActionSettings also uses with red. The action|HTMLElement|TouchEvent SVG entry
            // is tinted (70, 130, 220).
            HtmlElementTouchActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern2TouchPng,
            };
            #endregion

            #region Инициализация HtmlElementSwipeActionSettings.
            // Mirrors the touch style above, with Modern2SwipePng. The
            // action|HTMLElement|SwipeEvent SVG entry uses the same (70, 130, 220).
            HtmlElementSwipeActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Purple,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern2SwipePng,
            };
            #endregion

            #region Инициализация CheckTextActionSettings.
            // Blue (70, 140, 220) with Modern2CheckTextPng. Both CheckText SVG entries,
            // HTMLElement and CalabashManipulation, use (50, 135, 235), a different blue.
            CheckTextActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Blue,
                IconBackgroundColor = Color.FromArgb(70, 140, 220),
                LineColor = Color.FromArgb(70, 140, 220),
                IconImage = Resources.Modern2CheckTextPng,
            };
            #endregion

            #region Инициализация TableOperationsActionSettings.
            // Transparent icon background with the green line (40, 180, 140). The
            // action|Table|GetSell SVG entry is tinted the same green, while block|Table is drawn
            // untinted.
            TableOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1TableOperation,
            };
            #endregion

            #region Инициализация GoogleSpreadsheetOperationsActionSettings.
            // Same transparent-background pattern as the table style, and the last property
            // assigned by the constructor. Its only SVG entry, block|GoogleSpreadsheet, is drawn
            // untinted.
            GoogleSpreadsheetOperationsActionSettings = new ActionSettings
            {
                ActionBackgroundColorType = ColorType.Green,
                IconBackgroundIsTransparent = true,
                LineColor = Color.FromArgb(40, 180, 140),
                IconImage = Resources.Modern1GoogleSpreadsheetOperation,
            };
            #endregion
        }
    }
}
