namespace Pelteza.Certificates.Helper {
    /// <summary>
    ///   Клас за типизиране на ресурс, който се използва, за търсене на локализирани низове и т.н.
    /// </summary>
    // Този клас беше генериран автоматично от StronglyTypedResourceBuilder
    // клас чрез инструмент, например ResGen или Visual Studio.
    // За да добавите или премахнете член, редактирайте .ResX файла и след това стартирайте ResGen
    // (с параметър /str) или правете презареждане във вашия проект на VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Връща кеширания екземпляр ResourceManager, използван от този клас.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelteza.Certificates.Helper.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Презаписва текущата CurrentUICulture на нишката за всички
        ///   търсения от тази класа за ресурс с тип, използващ този ResourceManager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за CERT_TITLE.
        /// </summary>
        internal static string CERT_TITLE {
            get {
                return ResourceManager.GetString("CERT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за CERTFILE_EXT_CER.
        /// </summary>
        internal static string CERTFILE_EXT_CER {
            get {
                return ResourceManager.GetString("CERTFILE_EXT_CER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за CERTFILE_EXT_PFX.
        /// </summary>
        internal static string CERTFILE_EXT_PFX {
            get {
                return ResourceManager.GetString("CERTFILE_EXT_PFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Empty email.
        /// </summary>
        internal static string ERROR_CER_EMPTY {
            get {
                return ResourceManager.GetString("ERROR_CER_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Certificate with this thumbprint already exist!.
        /// </summary>
        internal static string ERROR_CERT_EXIST {
            get {
                return ResourceManager.GetString("ERROR_CERT_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Unable to import CER. Error:.
        /// </summary>
        internal static string ERROR_CERT_FROM_CER {
            get {
                return ResourceManager.GetString("ERROR_CERT_FROM_CER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Unable to import PFX. Error:.
        /// </summary>
        internal static string ERROR_CERT_FROM_PFX {
            get {
                return ResourceManager.GetString("ERROR_CERT_FROM_PFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Certificate is invalid!.
        /// </summary>
        internal static string ERROR_CERT_IMPORT {
            get {
                return ResourceManager.GetString("ERROR_CERT_IMPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Unable to remove. Error:.
        /// </summary>
        internal static string ERROR_CERT_REMOVE {
            get {
                return ResourceManager.GetString("ERROR_CERT_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Unable to save. Error:.
        /// </summary>
        internal static string ERROR_CERT_SAVE {
            get {
                return ResourceManager.GetString("ERROR_CERT_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Certificate is empty!.
        /// </summary>
        internal static string ERROR_CERTIFICATE_EMPTY {
            get {
                return ResourceManager.GetString("ERROR_CERTIFICATE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за File is empty!.
        /// </summary>
        internal static string ERROR_PFX_EMPTY {
            get {
                return ResourceManager.GetString("ERROR_PFX_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Store is empty.
        /// </summary>
        internal static string ERROR_STORE_EMPTY {
            get {
                return ResourceManager.GetString("ERROR_STORE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Certificate.
        /// </summary>
        internal static string ERROR_TITLE {
            get {
                return ResourceManager.GetString("ERROR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Cant download certificate by this URL. Please try again later or download this certificate in another channel..
        /// </summary>
        internal static string MSG_ERROR_DOWNLOADCERTIFICATE {
            get {
                return ResourceManager.GetString("MSG_ERROR_DOWNLOADCERTIFICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ за Cant download certificate by this URL. Link not found..
        /// </summary>
        internal static string MSG_ERROR_URL {
            get {
                return ResourceManager.GetString("MSG_ERROR_URL", resourceCulture);
            }
        }
    }
}
