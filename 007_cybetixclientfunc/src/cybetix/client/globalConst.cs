namespace cybetix.client {
    public class globalConst
    {
        #region variavle

        public static long version = 1; 
        public static string currentUpdaterDownloadLink = "https://downloads.example/files/updater.zip";

        /// <summary>
        /// Возможность просмотра всех данных пользователей всех клиентов
        /// </summary>
        public static bool viewAllClientsData = false;
        /// <summary>
        /// Автоматическое закрытие приложения при нажатии кнопки закрытия
        /// </summary>
        public static bool updaterAutoClose = false;


        public static long updaterAutoCloseProgId = 0;
        public static long updaterAutoCloseVersion = 0;

        #endregion

        #region const
        public class loader
        {
            public static string progName = "";
            public static long progVersion = 0;
            public static string[] args = {"", ""};
        }
        #endregion
    }
}
