namespace Bellarix.Silverlight.PhotoBrowser {
    /// <summary>
    ///   Строго типизированный класс ресурса для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан средством "StronglyTypedResourceBuilder"
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DialogResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DialogResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bellarix.Silverlight.PhotoBrowser.DialogResources", typeof(DialogResources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Some functionality is disabled because of demo mode.
        /// </summary>
        internal static string DemoLimitationDescription {
            get {
                return ResourceManager.GetString("DemoLimitationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Demo mode..
        /// </summary>
        internal static string DemoLimitationTitle {
            get {
                return ResourceManager.GetString("DemoLimitationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Add images....
        /// </summary>
        internal static string MainPage_AddImagesButton {
            get {
                return ResourceManager.GetString("MainPage_AddImagesButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Add more....
        /// </summary>
        internal static string MainPage_AddMoreImagesButton {
            get {
                return ResourceManager.GetString("MainPage_AddMoreImagesButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cancel.
        /// </summary>
        internal static string MainPage_AlbumEditCancelButton {
            get {
                return ResourceManager.GetString("MainPage_AlbumEditCancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Description:.
        /// </summary>
        internal static string MainPage_AlbumEditDescriptionLabel {
            get {
                return ResourceManager.GetString("MainPage_AlbumEditDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ok.
        /// </summary>
        internal static string MainPage_AlbumEditOkButton {
            get {
                return ResourceManager.GetString("MainPage_AlbumEditOkButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Title:.
        /// </summary>
        internal static string MainPage_AlbumEditTitleLabel {
            get {
                return ResourceManager.GetString("MainPage_AlbumEditTitleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Close upload panel.
        /// </summary>
        internal static string MainPage_CloseUploadPanelButton {
            get {
                return ResourceManager.GetString("MainPage_CloseUploadPanelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Delete.
        /// </summary>
        internal static string MainPage_DeleteAlbumButton {
            get {
                return ResourceManager.GetString("MainPage_DeleteAlbumButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на The album and all pictures in it will be lost. Are you sure?.
        /// </summary>
        internal static string MainPage_DeleteAlbumConfimrMessage {
            get {
                return ResourceManager.GetString("MainPage_DeleteAlbumConfimrMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Delete album.
        /// </summary>
        internal static string MainPage_DeleteAlbumConfirmTitle {
            get {
                return ResourceManager.GetString("MainPage_DeleteAlbumConfirmTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Album settings....
        /// </summary>
        internal static string MainPage_EditAlbumButton {
            get {
                return ResourceManager.GetString("MainPage_EditAlbumButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на JPEG files (*.jpg)|*.jpg.
        /// </summary>
        internal static string MainPage_OpenDialogFilter {
            get {
                return ResourceManager.GetString("MainPage_OpenDialogFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Uploading....
        /// </summary>
        internal static string MainPage_Uploading {
            get {
                return ResourceManager.GetString("MainPage_Uploading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No.
        /// </summary>
        internal static string MessageBox_No {
            get {
                return ResourceManager.GetString("MessageBox_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ok.
        /// </summary>
        internal static string MessageBox_Ok {
            get {
                return ResourceManager.GetString("MessageBox_Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Yes.
        /// </summary>
        internal static string MessageBox_Yes {
            get {
                return ResourceManager.GetString("MessageBox_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Close.
        /// </summary>
        internal static string PictureDisplay_CloseToolTip {
            get {
                return ResourceManager.GetString("PictureDisplay_CloseToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Are you sure you want to delete this picture? This action is irreversible..
        /// </summary>
        internal static string PictureDisplay_DeletePictureConfirmMessage {
            get {
                return ResourceManager.GetString("PictureDisplay_DeletePictureConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Delete.
        /// </summary>
        internal static string PictureDisplay_DeletePictureConfirmTitle {
            get {
                return ResourceManager.GetString("PictureDisplay_DeletePictureConfirmTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Delete this picture.
        /// </summary>
        internal static string PictureDisplay_DeletePictureToolTip {
            get {
                return ResourceManager.GetString("PictureDisplay_DeletePictureToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cancel.
        /// </summary>
        internal static string PictureDisplay_EditCancelButton {
            get {
                return ResourceManager.GetString("PictureDisplay_EditCancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ok.
        /// </summary>
        internal static string PictureDisplay_EditOkButton {
            get {
                return ResourceManager.GetString("PictureDisplay_EditOkButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Edit picture.
        /// </summary>
        internal static string PictureDisplay_EditToolTip {
            get {
                return ResourceManager.GetString("PictureDisplay_EditToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Download this picture.
        /// </summary>
        internal static string PictureDisplay_SavePictureToolTip {
            get {
                return ResourceManager.GetString("PictureDisplay_SavePictureToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Set as default.
        /// </summary>
        internal static string ThumbnailDisplay_SetDefaultButton {
            get {
                return ResourceManager.GetString("ThumbnailDisplay_SetDefaultButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Abort.
        /// </summary>
        internal static string UploadPanel_Abort {
            get {
                return ResourceManager.GetString("UploadPanel_Abort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Uploading aborted..
        /// </summary>
        internal static string UploadPanel_Aborted {
            get {
                return ResourceManager.GetString("UploadPanel_Aborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Uploading completed..
        /// </summary>
        internal static string UploadPanel_Completed {
            get {
                return ResourceManager.GetString("UploadPanel_Completed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Retry.
        /// </summary>
        internal static string UploadPanel_Retry {
            get {
                return ResourceManager.GetString("UploadPanel_Retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Uploading failed..
        /// </summary>
        internal static string UploadPanel_UploadFailed {
            get {
                return ResourceManager.GetString("UploadPanel_UploadFailed", resourceCulture);
            }
        }
    }
}
