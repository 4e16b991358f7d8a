namespace CyneRex.CommandCenter.Properties {
    /// <summary>
    ///   The strings of CyneRex_CommandCenterStringResources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CyneRex_CommandCenterStringResources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CyneRex.CommandCenter.Properties.CyneRex_CommandCenterStringResources", typeof(CyneRex_CommandCenterStringResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        ///   "{0} указан в неверном формате".
        /// </summary>
        internal static string _0__указан_в_неверном_формате {
            get {
                return ResourceManager.GetString("_0__указан_в_неверном_формате", Culture);
            }
        }
    }
}
