namespace CyneRex.AI.Chat.Api.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CyneRex_AIChatApiStringResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CyneRex_AIChatApiStringResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyneRex.AI.Chat.Api.Properties.CyneRex_AIChatApiStringResources", typeof(CyneRex_AIChatApiStringResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string агент {
            get {
                return ResourceManager.GetString("агент", resourceCulture);
            }
        }
        
        internal static string ассистент {
            get {
                return ResourceManager.GetString("ассистент", resourceCulture);
            }
        }
        
        internal static string режим_агент_не_поддерживается {
            get {
                return ResourceManager.GetString("режим_агент_не_поддерживается", resourceCulture);
            }
        }
    }
}
