using System.Collections.ObjectModel;
using DevExpress.Utils.Svg;

namespace ThemeManager
{
    /// <summary>
    /// Тема диаграммы, задающая оформление каждого действия. Общая часть тёмных и светлых тем.
    /// </summary>
    public abstract class AEachActionsTheme
    {
        /// <summary>
        /// Иконки по тегам создания.
        /// </summary>
        public abstract ReadOnlyCollection<SvgIconSettings> IconsSettings { get; }

        public virtual SvgImage StaticBlockListImage { get; }
        public virtual SvgImage StaticBlockTableImage { get; }

        public virtual StartActionSettings StartColor { get; }
        public virtual StartActionSettings GoodEndColor { get; }
        public virtual StartActionSettings BadEndColor { get; }

        public abstract ActionSettings AIActionSettings { get; }
        public abstract ActionSettings AlertActionSettings { get; }
        public abstract ActionSettings ArticleExtractionActionSettings { get; }
        public abstract ActionSettings AsyncCaptchaActionSettings { get; }
        public abstract ActionSettings AvdOperationsActionSettings { get; }
        public abstract ActionSettings CSharpActionSettings { get; }
        public abstract ActionSettings CaptchaActionSettings { get; }
        public abstract ActionSettings CaptchaDroidActionSettings { get; }
        public abstract ActionSettings CheckTextActionSettings { get; }
        public abstract ActionSettings ContextRecognitionActionSettings { get; }
        public abstract ActionSettings CookiesActionSettings { get; }
        public abstract ActionSettings DataActionSettings { get; }
        public abstract ActionSettings DbActionSettings { get; }
        public abstract ActionSettings DeleteActionSettings { get; }
        public abstract ActionSettings DirectoriesActionSettings { get; }
        public abstract ActionSettings DirectoriesFtpActionSettings { get; }
        public abstract ActionSettings ExtensionsActionSettings { get; }
        public abstract ActionSettings FilesActionSettings { get; }
        public abstract ActionSettings FilesFtpActionSettings { get; }
        public abstract ActionSettings GetActionSettings { get; }
        public abstract ActionSettings GetProxyActionSettings { get; }
        public abstract ActionSettings GetValueActionSettings { get; }
        public abstract ActionSettings GetValueDroidActionSettings { get; }
        public abstract ActionSettings GoogleSpreadsheetOperationsActionSettings { get; }
        public abstract ActionSettings HeadActionSettings { get; }
        public abstract ActionSettings HtmlElementSwipeActionSettings { get; }
        public abstract ActionSettings HtmlElementTouchActionSettings { get; }
        public abstract ActionSettings IfActionSettings { get; }
        public abstract ActionSettings ImageClickActionSettings { get; }
        public abstract ActionSettings ImageClickDroidActionSettings { get; }
        public abstract ActionSettings ImageProcessingActionSettings { get; }
        public abstract ActionSettings JavaScriptActionSettings { get; }
        public abstract ActionSettings JsonXmlActionSettings { get; }
        public abstract ActionSettings KeysActionSettings { get; }
        public abstract ActionSettings KeysDroidActionSettings { get; }
        public abstract ActionSettings ListOperationsActionSettings { get; }
        public abstract ActionSettings MouseActionSettings { get; }
        public abstract ActionSettings NavigateActionSettings { get; }
        public abstract ActionSettings OptionsActionSettings { get; }
        public abstract ActionSettings PHPActionSettings { get; }
        public abstract ActionSettings PageviewSimulationActionSettings { get; }
        public abstract ActionSettings ParsePageActionSettings { get; }
        public abstract ActionSettings PatchActionSettings { get; }
        public abstract ActionSettings PauseActionSettings { get; }
        public abstract ActionSettings PluginActionSettings { get; }
        public abstract ActionSettings PostActionSettings { get; }
        public abstract ActionSettings ProcessStartActionSettings { get; }
        public abstract ActionSettings ProfileActionSettings { get; }
        public abstract ActionSettings ProjectInProjectActionSettings { get; }
        public abstract ActionSettings PutActionSettings { get; }
        public abstract ActionSettings RandomGenerateActionSettings { get; }
        public abstract ActionSettings ReceiveActionSettings { get; }
        public abstract ActionSettings RiseEventActionSettings { get; }
        public abstract ActionSettings RiseEventDroidActionSettings { get; }
        public abstract ActionSettings SendActionSettings { get; }
        public abstract ActionSettings SetValueActionSettings { get; }
        public abstract ActionSettings SetValueDroidActionSettings { get; }
        public abstract ActionSettings SettingsActionSettings { get; }
        public abstract ActionSettings SmsActionSettings { get; }
        public abstract ActionSettings SolveFunCaptchaActionSettings { get; }
        public abstract ActionSettings SolveHCaptchaActionSettings { get; }
        public abstract ActionSettings SolveReCaptcha2ActionSettings { get; }
        public abstract ActionSettings SwipeActionSettings { get; }
        public abstract ActionSettings SwitchActionSettings { get; }
        public abstract ActionSettings TabManageActionSettings { get; }
        public abstract ActionSettings TabSettingsActionSettings { get; }
        public abstract ActionSettings TableOperationsActionSettings { get; }
        public abstract ActionSettings TextProcessingActionSettings { get; }
        public abstract ActionSettings TouchActionSettings { get; }
        public abstract ActionSettings TraceActionSettings { get; }
        public abstract ActionSettings UtilsActionSettings { get; }
        public abstract ActionSettings VariableProcessingActionSettings { get; }
        public abstract ActionSettings VisualStudioProjectActionSettings { get; }
        public abstract ActionSettings WaitForUserActionSettings { get; }
        public abstract ActionSettings WordAiSpintaxActionSettings { get; }
        public abstract ActionSettings ZbIntegrationActionSettings { get; }
    }
}
