/*
 * Holds the enumerations the shown assemblies pass between each other: FileItem records a
 * FileTypes, IncompatiblePluginDialogData a FirmwareCompareReturnCodes, FindScannerFlow a
 * ScannerContext and a FindScannerMode, and the main window and discovered-scanners tab use
 * IOReturnCodes and GlobalActions. No member has an explicit value, so each one's number is its
 * position from zero. Inserting or reordering members renumbers every member after it, and the
 * first member of each enum is also the value of any field of that type that was never set.
 */
namespace NGSolutionGlobals
{
    /// <summary>
    /// Holds the enumerations shared by every assembly of the program. It is a class rather than a
    /// namespace, so callers write GlobalEnumerations.X after "using NGSolutionGlobals;".
    /// </summary>
    public static class GlobalEnumerations
    {
        /// <summary>
        /// Kind of a file handed to the program, found from its extension.
        /// </summary>
        public enum FileTypes
        {
            /// <summary>
            /// Value 0, so a FileItem whose Type was never assigned reads as INVALID rather than as
            /// a real file kind.
            /// </summary>
            INVALID,
            CONFIGURATION,
            ADC,
            PLUGIN,
            SMS,
            SFDSMS,
            STATDATA,
            SELECTED_RULE,
            DELETED_RULE
        }

        public enum IOReturnCodes
        {
            /// <summary>
            /// Value 0, so a default IOReturnCodes reads as SUCCESS. MainWindow treats every other
            /// member as a failed plugin import and shows the validation message, so FAILED,
            /// FILE_NOT_FOUND and DUPLICATE_RULE_NAME are not told apart there.
            /// </summary>
            SUCCESS,
            FAILED,
            FILE_NOT_FOUND,
            DUPLICATE_RULE_NAME
        }

        public enum MessageDialogType
        {
            /// <summary>
            /// The members are kept in ordinal alphabetical order, so putting a new member in its
            /// sorted place shifts the number of every member below it.
            /// </summary>
            APPLICATION_FILE_CORRUPTIONS,
            BTSCANNERS_FIRMWARE_UPGRADE_NOT_READY,
            C4U_UPDATE_HISTRORY_CLEARED,
            C4U_UPDATE_NEED_DOT_NET_FRAMEWORK,
            C4U_UPDATE_RESTART_DIALOG,
            CIOO_NOT_SUPPORT_BARCODE_PRINT_CFG,
            COMPATIBLE_FIRMWARE_AVAILABLE,
            COMPATIBLE_FIRMWARE_AVAILABLE_MDF,
            CONFIG_FILES_STRUCTURE_RE_VERIFY_RECHOSS_PATH,
            CONFIG_INCOMP_MDF,
            CONFIG_INCOMP_PLUGIN,
            CONFIG_LOAD_FAILED,
            CONFIG_NOT_FOUND,
            CONFIG_NO_PLUGIN,
            CONFIG_OUTDATED,
            CONFIG_READ_FAILED,
            CONFIRM_APPLICATION_CLOSE,
            CONFIRM_SAVE_UPLOAD_STATS,
            CONFIRM_TAB_CLOSE,
            CONNECTED_SCANNERS,
            CONNECT_BT_SCANNER,
            DEFAULT_RULE_ALERT,
            DEVICE_IN_USE,
            DISCONTINUED_PLUGIN,
            DISPLAY_DYMP_BT_PAIRSCANNER,
            DSL_CLOSING,
            FIRMWARE_DOWNLOAD_NOT_SUPPORTED,
            FIRMWARE_DOWNLOAD_NO_PAIRED_SCANNER,
            IMPORT_COMPLETE,
            IMPORT_FAILED,
            INCOMPATIBLE_PLUGIN,
            INVALID_FILE_TYPE_SELECTED,
            MAXTAB,
            NO_PLUGIN_AVAILABLE,
            NO_SCANNER_FOUND,
            RSM_INVALID_GUID,
            SCANNER_INCOMP_PLUGIN,
            SELECTED_BT_HAS_MULTIPLE_SLAVES,
            SELECTED_BT_HAS_NO_SLAVES,
            SMS_LOAD_FAILED,
            SMS_NOT_FOUND,
            STAGING_LOAD_FAILED,
            STATISTICS_LOAD_FAILED,
            STATS_FILES_STRUCTURE_RE_VERIFY_RECHOSS_PATH,
            STATS_PKG_NOT_FOUND,
            UNSAVED_SMS_PACKAGE,
            UNSAVED_STAGING_PACKAGE
        }

        /// <summary>
        /// The button a MessageDialog was closed with. CANCEL comes first, so a dialog closed
        /// without a button counts as cancelled.
        /// </summary>
        public enum MessageActionType
        {
            CANCEL,
            YES,
            NO,
            SAVE,
            EXPORT,
            RECHOOSE,
            RECHOOSE_FOLDER,
            PRINT,
            DympBTPrintBarCodes,
            HELP,
            FIND_BT_SCANNER,
            PAIR_BT_SCANNER
        }

        public enum GlobalActions
        {
            NEW_CONFIG,
            OPEN_CONFIG,
            OPEN_RECENT_CONFIG,
            OPEN_RECENT_SMS_PACKAGE,
            OPEN_RECENT_STAGING_PACKAGE,
            OPEN_RECENT_STAT,
            MODIFY_CONNECTED_SCANNERS,
            USE_PNP_PARAMETERS,
            LOAD_CONFIG,
            PRINT_BARCODES,
            DSL_ACTIVATE_SERVICE,
            /// <summary>
            /// DiscoveredScannerList raises this with a null argument and without checking whether
            /// a scanner is selected.
            /// </summary>
            DSL_GET_PARAMETERS,
            DATAFORMATTING_ADD_RULE,
            FIRMWARE_UPGROAD,
            IMPORT_PLUGIN,
            /// <summary>
            /// DiscoveredScannerList raises this only when a scanner is selected, and passes that
            /// RSMScanner as the action's argument.
            /// </summary>
            DISCOVERED_CONFIG,
            HELP_ITEM,
            EXIT,
            NEW_SMSPACKAGE,
            OPEN_SMSPACKAGE,
            NEW_STATISTICS,
            OPEN_STATISTICS,
            C4U_Continue,
            C4U_ViewReleaseNotesForRequiredComponants,
            C4U_RestartCheckForUpdates,
            C4U_RetryCheckForUpdates,
            C4U_ViewUpdateHistoryReport,
            C4U_OpenSelectedPreferences,
            C4U_CheckForUpdates,
            C4U_ShowSupportedModels,
            C4U_ViewReleaseNotes
        }

        public enum FindScannerMode
        {
            /// <summary>
            /// Value 0, so a new FindScannerFlow has Mode NONE until the caller chooses SEARCH or
            /// DIRECT_FW_DWNLD.
            /// </summary>
            NONE,
            SEARCH,
            DIRECT_FW_DWNLD
        }

        public enum StagingStorageType
        {
            /// <summary>
            /// Value 0, so a StagingStorageType that was never set means the computer.
            /// </summary>
            COMPUTER,
            FLASH_DRIVE
        }

        public enum LoadDialogType
        {
            DIALOGTYPE_APPLICATIONMETHODS,
            DIALOGTYPE_FIND_SCANNER,
            DIALOGTYPE_FIRMWARE_MULTIDEVICE,
            DIALOGTYPE_FIRMWARE_SINGLEDEVICE,
            DIALOGTYPE_IMPORT_FLASHDRIVE,
            DIALOGTYPE_IMPORT_STAT,
            DIALOGTYPE_LOAD,
            DIALOGTYPE_PRINT_USB_OPOS,
            DIALOGTYPE_SPCI,
            DIALOGTYPE_STATISTICS_SELECTTYPE,
            DIALONTYPE_PRINT_BARCODES
        }

        /// <summary>
        /// State of a configuration (Scanner.State) or of a statistics file (GetScannerStatistics).
        /// INITIALIZED is a configuration read without error; UNINITIALIZED a good statistics file.
        /// </summary>
        public enum ScannerObjectStates
        {
            /// <summary>
            /// Because this is value 0, a state that was never assigned also reads as
            /// UNINITIALIZED, the same value that marks a good statistics file.
            /// </summary>
            UNINITIALIZED,
            INITIALIZED,
            CORRUPTED,
            CONFIG_CORRUPT,
            CONFIG_FILE_INVALID,
            CONFIG_NOT_FOUND,
            CONFIG_OUTDATED,
            INVALID_GUID,
            NO_PLUGIN,
            DATA_FILE_INVALID
        }

        /// <summary>
        /// How the plugin found for a configuration matches the firmware the configuration records.
        /// </summary>
        public enum PluginStates
        {
            INSTALLED,
            MAJOR_MATCH,
            MINOR_MATCH,
            NOT_INSTALLED
        }

        public enum IncompatibleMDFInfo
        {
            CONFIG_PLUGIN_FIRMWARE,
            CONFIGFILE_NAME,
            INCOMP_PLUGIN_MODEL,
            SCANNER_MODEL,
            SCANNER_FIRMWARE
        }

        public enum FirmwareCompareReturnCodes
        {
            /// <summary>
            /// RSMScanner.PlugIn holds only a plugin whose firmware compare gives MATCH.
            /// IncompatiblePluginDialogData.Compare carries the result of the compare to the
            /// compatible-firmware messages.
            /// </summary>
            MATCH,
            MAJOR_MISMATCH,
            MINOR_MISMATCH
        }

        public enum SMSPackageStates
        {
            CONFIG_OK,
            CONFIG_INVALID,
            FILE_PARSE_ERROR,
            DISCONTINUED,
            INCOMPATIABLE
        }

        public enum ScannerPluginStatuses
        {
            PLUGIN_AVAILABLE,
            PLUGIN_NOT_PAIRED
        }

        public enum ConfigurationCompatibilities
        {
            COMPATIBLE,
            INCOMPATIBLE
        }

        public enum RSMScannerStates
        {
            /// <summary>
            /// The only member, so every RSMScannerStates value, including an unset one, is
            /// ssUserCancel.
            /// </summary>
            ssUserCancel
        }

        public enum BTScannerSearch
        {
            BT_SCANNER_NOT_FOUND,
            FIND_BT_SCANNER,
            BT_SCANNER_NO_PLUGIN,
            BTSCANNERS_UPGRADE_NOT_READY
        }

        public enum FirmwareDownloadCapabilities
        {
            NONE,
            FULL,
            RECOVERY
        }

        public enum ScannerContext
        {
            /// <summary>
            /// The only member, so FindScannerFlow.Conntext is CONFIG_LOAD whether or not a caller
            /// sets it.
            /// </summary>
            CONFIG_LOAD
        }

        /// <summary>
        /// Why an automatic update check could not finish; the Start tab shows it.
        /// </summary>
        public enum AutoUpdateState
        {
            CHECK_FAILED,
            DOWNLOAD_FAILED
        }
    }
}
