namespace GalnoNor.N3DSCameraToolbox {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalnoNor.N3DSCameraToolbox.Resource", typeof(Resource).Assembly);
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
        

        internal static string FinishDialog_SuggestionString {
            get {
                return ResourceManager.GetString("FinishDialog_SuggestionString", resourceCulture);
            }
        }
        

        internal static string OptionsDialog_DirectoryNotFoundExceptionString {
            get {
                return ResourceManager.GetString("OptionsDialog_DirectoryNotFoundExceptionString", resourceCulture);
            }
        }
        

        internal static string OptionsDialog_PrefixFormatExceptionString {
            get {
                return ResourceManager.GetString("OptionsDialog_PrefixFormatExceptionString", resourceCulture);
            }
        }
        

        internal static string OptionsDialog_SDCardFolderFomatExceptionString {
            get {
                return ResourceManager.GetString("OptionsDialog_SDCardFolderFomatExceptionString", resourceCulture);
            }
        }
        

        internal static string OptionsDialog_SDCardNotFoundExceptionString {
            get {
                return ResourceManager.GetString("OptionsDialog_SDCardNotFoundExceptionString", resourceCulture);
            }
        }
        

        internal static string ToN3DSPage_RemainingString {
            get {
                return ResourceManager.GetString("ToN3DSPage_RemainingString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_CopyFailedString {
            get {
                return ResourceManager.GetString("ToVideoTask_CopyFailedString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_DirectoryNotFoundString {
            get {
                return ResourceManager.GetString("ToVideoTask_DirectoryNotFoundString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_FFMpegFailedString {
            get {
                return ResourceManager.GetString("ToVideoTask_FFMpegFailedString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_FilenameLeftString {
            get {
                return ResourceManager.GetString("ToVideoTask_FilenameLeftString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_FilenameRightString {
            get {
                return ResourceManager.GetString("ToVideoTask_FilenameRightString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_FormatErrorString {
            get {
                return ResourceManager.GetString("ToVideoTask_FormatErrorString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_NoEnoughIndexString {
            get {
                return ResourceManager.GetString("ToVideoTask_NoEnoughIndexString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_NoPermissionString {
            get {
                return ResourceManager.GetString("ToVideoTask_NoPermissionString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_NoSDCardString {
            get {
                return ResourceManager.GetString("ToVideoTask_NoSDCardString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_VideoMode_CombineString {
            get {
                return ResourceManager.GetString("ToVideoTask_VideoMode_CombineString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_VideoMode_LeftRightString {
            get {
                return ResourceManager.GetString("ToVideoTask_VideoMode_LeftRightString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_VideoMode_Non3DString {
            get {
                return ResourceManager.GetString("ToVideoTask_VideoMode_Non3DString", resourceCulture);
            }
        }
        

        internal static string ToVideoTask_VideoMode_TopBottomString {
            get {
                return ResourceManager.GetString("ToVideoTask_VideoMode_TopBottomString", resourceCulture);
            }
        }
    }
}
