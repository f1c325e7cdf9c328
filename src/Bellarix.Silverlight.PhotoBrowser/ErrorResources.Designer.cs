namespace Bellarix.Silverlight.PhotoBrowser {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bellarix.Silverlight.PhotoBrowser.ErrorResources", typeof(ErrorResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        ///   Ищет локализованную строку, похожую на Invalid Album ID..
        /// </summary>
        internal static string BaseError_AlbumIDError {
            get {
                return ResourceManager.GetString("BaseError_AlbumIDError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Image downloading is not supported..
        /// </summary>
        internal static string BaseError_DownloadNotSupported {
            get {
                return ResourceManager.GetString("BaseError_DownloadNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Invalid Service URL..
        /// </summary>
        internal static string BaseError_ServiceUrlError {
            get {
                return ResourceManager.GetString("BaseError_ServiceUrlError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sorry, but there is an error..
        /// </summary>
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error in albums list..
        /// </summary>
        internal static string MainPage_AlbumError {
            get {
                return ResourceManager.GetString("MainPage_AlbumError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Album not found.
        ///Sorry..
        /// </summary>
        internal static string MainPage_AlbumNotFound {
            get {
                return ResourceManager.GetString("MainPage_AlbumNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Could not delete album:({0}).
        /// </summary>
        internal static string MainPage_DeleteAlbumError {
            get {
                return ResourceManager.GetString("MainPage_DeleteAlbumError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Could not create album thumbnail:({0}).
        /// </summary>
        internal static string MainPage_SetAlbumThumnbnailError {
            get {
                return ResourceManager.GetString("MainPage_SetAlbumThumnbnailError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Could not upload album thumbnails:({0}).
        /// </summary>
        internal static string MainPage_ThumbnailsError {
            get {
                return ResourceManager.GetString("MainPage_ThumbnailsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Could not delete picture:({0}).
        /// </summary>
        internal static string PictureDisplay_DeleteError {
            get {
                return ResourceManager.GetString("PictureDisplay_DeleteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unknown image format or corrupted image..
        /// </summary>
        internal static string PictureDisplay_GetImage {
            get {
                return ResourceManager.GetString("PictureDisplay_GetImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Could not update:({0})..
        /// </summary>
        internal static string PictureDisplay_Update {
            get {
                return ResourceManager.GetString("PictureDisplay_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на The description of this photo.
        ///Empty..
        /// </summary>
        internal static string ThumbnailDisplay {
            get {
                return ResourceManager.GetString("ThumbnailDisplay", resourceCulture);
            }
        }
    }
}
