namespace ADFolder.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ADFolder.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ErrMsgStoreアクセスエラー {
            get {
                return ResourceManager.GetString("ErrMsgStoreアクセスエラー", resourceCulture);
            }
        }
        
        public static string ErrMsgアカウント取得エラー {
            get {
                return ResourceManager.GetString("ErrMsgアカウント取得エラー", resourceCulture);
            }
        }
        
        public static string ErrMsgドメイン情報取得エラー {
            get {
                return ResourceManager.GetString("ErrMsgドメイン情報取得エラー", resourceCulture);
            }
        }
        
        public static string ErrMsgフォルダ権限取得エラー {
            get {
                return ResourceManager.GetString("ErrMsgフォルダ権限取得エラー", resourceCulture);
            }
        }
        
        public static string ErrMsgメンバ取得エラー {
            get {
                return ResourceManager.GetString("ErrMsgメンバ取得エラー", resourceCulture);
            }
        }
        
        public static string ErrMsg共有権限取得エラー {
            get {
                return ResourceManager.GetString("ErrMsg共有権限取得エラー", resourceCulture);
            }
        }
        
        public static string ErrMsg定義ファイルアクセスエラー {
            get {
                return ResourceManager.GetString("ErrMsg定義ファイルアクセスエラー", resourceCulture);
            }
        }
        
        public static string ErrMsg想定外異常 {
            get {
                return ResourceManager.GetString("ErrMsg想定外異常", resourceCulture);
            }
        }
        
        public static string ErrMsg設定未定義 {
            get {
                return ResourceManager.GetString("ErrMsg設定未定義", resourceCulture);
            }
        }
        
        public static string ErrMsg設定異常 {
            get {
                return ResourceManager.GetString("ErrMsg設定異常", resourceCulture);
            }
        }
        
        public static string ErrMsg試用期限切れ {
            get {
                return ResourceManager.GetString("ErrMsg試用期限切れ", resourceCulture);
            }
        }
        
        public static string RetCodeStoreアクセスエラー {
            get {
                return ResourceManager.GetString("RetCodeStoreアクセスエラー", resourceCulture);
            }
        }
        
        public static string RetCodeアカウント取得エラー {
            get {
                return ResourceManager.GetString("RetCodeアカウント取得エラー", resourceCulture);
            }
        }
        
        public static string RetCodeドメイン情報取得エラー {
            get {
                return ResourceManager.GetString("RetCodeドメイン情報取得エラー", resourceCulture);
            }
        }
        
        public static string RetCodeフォルダ権限取得エラー {
            get {
                return ResourceManager.GetString("RetCodeフォルダ権限取得エラー", resourceCulture);
            }
        }
        
        public static string RetCodeメンバ取得エラー {
            get {
                return ResourceManager.GetString("RetCodeメンバ取得エラー", resourceCulture);
            }
        }
        
        public static string RetCode共有権限取得エラー {
            get {
                return ResourceManager.GetString("RetCode共有権限取得エラー", resourceCulture);
            }
        }
        
        public static string RetCode定義ファイルアクセスエラー {
            get {
                return ResourceManager.GetString("RetCode定義ファイルアクセスエラー", resourceCulture);
            }
        }
        
        public static string RetCode想定外異常 {
            get {
                return ResourceManager.GetString("RetCode想定外異常", resourceCulture);
            }
        }
        
        public static string RetCode正常 {
            get {
                return ResourceManager.GetString("RetCode正常", resourceCulture);
            }
        }
        
        public static string RetCode設定未定義 {
            get {
                return ResourceManager.GetString("RetCode設定未定義", resourceCulture);
            }
        }
        
        public static string RetCode設定異常 {
            get {
                return ResourceManager.GetString("RetCode設定異常", resourceCulture);
            }
        }
        
        public static string RetCode試用期限切れ {
            get {
                return ResourceManager.GetString("RetCode試用期限切れ", resourceCulture);
            }
        }
        
        public static string RetCode警告 {
            get {
                return ResourceManager.GetString("RetCode警告", resourceCulture);
            }
        }
    }
}
