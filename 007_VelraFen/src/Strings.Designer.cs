namespace VelraFen
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelraFen.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string CommandFailedMessage
        {
            get
            {
                return ResourceManager.GetString("CommandFailedMessage", resourceCulture);
            }
        }

        internal static string CommandFailedTitle
        {
            get
            {
                return ResourceManager.GetString("CommandFailedTitle", resourceCulture);
            }
        }

        internal static string CommandSentTitle
        {
            get
            {
                return ResourceManager.GetString("CommandSentTitle", resourceCulture);
            }
        }

        internal static string CommunicationErrorTitle
        {
            get
            {
                return ResourceManager.GetString("CommunicationErrorTitle", resourceCulture);
            }
        }

        internal static string ConfirmCloseMessage
        {
            get
            {
                return ResourceManager.GetString("ConfirmCloseMessage", resourceCulture);
            }
        }

        internal static string ConfirmCloseTitle
        {
            get
            {
                return ResourceManager.GetString("ConfirmCloseTitle", resourceCulture);
            }
        }

        internal static string ConnectionErrorTitle
        {
            get
            {
                return ResourceManager.GetString("ConnectionErrorTitle", resourceCulture);
            }
        }

        internal static string EepromBackupErrorMessage
        {
            get
            {
                return ResourceManager.GetString("EepromBackupErrorMessage", resourceCulture);
            }
        }

        internal static string EepromBackupSuccessMessage
        {
            get
            {
                return ResourceManager.GetString("EepromBackupSuccessMessage", resourceCulture);
            }
        }

        internal static string EepromBackupTitle
        {
            get
            {
                return ResourceManager.GetString("EepromBackupTitle", resourceCulture);
            }
        }

        internal static string EepromHexFilter
        {
            get
            {
                return ResourceManager.GetString("EepromHexFilter", resourceCulture);
            }
        }

        internal static string EepromRestoreErrorMessage
        {
            get
            {
                return ResourceManager.GetString("EepromRestoreErrorMessage", resourceCulture);
            }
        }

        internal static string EepromRestoreSuccessMessage
        {
            get
            {
                return ResourceManager.GetString("EepromRestoreSuccessMessage", resourceCulture);
            }
        }

        internal static string EepromRestoreTitle
        {
            get
            {
                return ResourceManager.GetString("EepromRestoreTitle", resourceCulture);
            }
        }

        internal static string ExitPromptMessage
        {
            get
            {
                return ResourceManager.GetString("ExitPromptMessage", resourceCulture);
            }
        }

        internal static string ExitPromptTitle
        {
            get
            {
                return ResourceManager.GetString("ExitPromptTitle", resourceCulture);
            }
        }

        internal static string FileFilter
        {
            get
            {
                return ResourceManager.GetString("FileFilter", resourceCulture);
            }
        }

        internal static string InvalidData
        {
            get
            {
                return ResourceManager.GetString("InvalidData", resourceCulture);
            }
        }

        internal static string LoadErrorMessage
        {
            get
            {
                return ResourceManager.GetString("LoadErrorMessage", resourceCulture);
            }
        }

        internal static string LoadSuccessMessage
        {
            get
            {
                return ResourceManager.GetString("LoadSuccessMessage", resourceCulture);
            }
        }

        internal static string ModeAutomatic
        {
            get
            {
                return ResourceManager.GetString("ModeAutomatic", resourceCulture);
            }
        }

        internal static string ModeFrequency
        {
            get
            {
                return ResourceManager.GetString("ModeFrequency", resourceCulture);
            }
        }

        internal static string ModePeriod
        {
            get
            {
                return ResourceManager.GetString("ModePeriod", resourceCulture);
            }
        }

        internal static string NewConfigCompleteMessage
        {
            get
            {
                return ResourceManager.GetString("NewConfigCompleteMessage", resourceCulture);
            }
        }

        internal static string NewConfigCompleteTitle
        {
            get
            {
                return ResourceManager.GetString("NewConfigCompleteTitle", resourceCulture);
            }
        }

        internal static string NewConfigConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("NewConfigConfirmMessage", resourceCulture);
            }
        }

        internal static string NewConfigConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("NewConfigConfirmTitle", resourceCulture);
            }
        }

        internal static string OfflineCommandError
        {
            get
            {
                return ResourceManager.GetString("OfflineCommandError", resourceCulture);
            }
        }

        internal static string OfflineReadError
        {
            get
            {
                return ResourceManager.GetString("OfflineReadError", resourceCulture);
            }
        }

        internal static string OfflineWriteError
        {
            get
            {
                return ResourceManager.GetString("OfflineWriteError", resourceCulture);
            }
        }

        internal static string OpenConfigTitle
        {
            get
            {
                return ResourceManager.GetString("OpenConfigTitle", resourceCulture);
            }
        }

        internal static string ReadConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("ReadConfirmMessage", resourceCulture);
            }
        }

        internal static string ReadConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("ReadConfirmTitle", resourceCulture);
            }
        }

        internal static string ReadDefaultsConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("ReadDefaultsConfirmMessage", resourceCulture);
            }
        }

        internal static string ReadDefaultsConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("ReadDefaultsConfirmTitle", resourceCulture);
            }
        }

        internal static string ReadDefaultsSuccess
        {
            get
            {
                return ResourceManager.GetString("ReadDefaultsSuccess", resourceCulture);
            }
        }

        internal static string ReadEepromConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("ReadEepromConfirmMessage", resourceCulture);
            }
        }

        internal static string ReadEepromConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("ReadEepromConfirmTitle", resourceCulture);
            }
        }

        internal static string ReadEepromSuccess
        {
            get
            {
                return ResourceManager.GetString("ReadEepromSuccess", resourceCulture);
            }
        }

        internal static string ReadFromDeviceTitle
        {
            get
            {
                return ResourceManager.GetString("ReadFromDeviceTitle", resourceCulture);
            }
        }

        internal static string ReadSuccessMessage
        {
            get
            {
                return ResourceManager.GetString("ReadSuccessMessage", resourceCulture);
            }
        }

        internal static string ResetDeviceConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("ResetDeviceConfirmMessage", resourceCulture);
            }
        }

        internal static string ResetDeviceConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("ResetDeviceConfirmTitle", resourceCulture);
            }
        }

        internal static string ResetDeviceSuccess
        {
            get
            {
                return ResourceManager.GetString("ResetDeviceSuccess", resourceCulture);
            }
        }

        internal static string RestartRequiredMessage
        {
            get
            {
                return ResourceManager.GetString("RestartRequiredMessage", resourceCulture);
            }
        }

        internal static string RestartRequiredTitle
        {
            get
            {
                return ResourceManager.GetString("RestartRequiredTitle", resourceCulture);
            }
        }

        internal static string SaveConfigTitle
        {
            get
            {
                return ResourceManager.GetString("SaveConfigTitle", resourceCulture);
            }
        }

        internal static string SaveEepromConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("SaveEepromConfirmMessage", resourceCulture);
            }
        }

        internal static string SaveEepromConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("SaveEepromConfirmTitle", resourceCulture);
            }
        }

        internal static string SaveEepromSuccess
        {
            get
            {
                return ResourceManager.GetString("SaveEepromSuccess", resourceCulture);
            }
        }

        internal static string SaveErrorMessage
        {
            get
            {
                return ResourceManager.GetString("SaveErrorMessage", resourceCulture);
            }
        }

        internal static string SaveErrorTitle
        {
            get
            {
                return ResourceManager.GetString("SaveErrorTitle", resourceCulture);
            }
        }

        internal static string SaveSuccessMessage
        {
            get
            {
                return ResourceManager.GetString("SaveSuccessMessage", resourceCulture);
            }
        }

        internal static string SaveSuccessTitle
        {
            get
            {
                return ResourceManager.GetString("SaveSuccessTitle", resourceCulture);
            }
        }

        internal static string SimStatusActive
        {
            get
            {
                return ResourceManager.GetString("SimStatusActive", resourceCulture);
            }
        }

        internal static string SimStatusError
        {
            get
            {
                return ResourceManager.GetString("SimStatusError", resourceCulture);
            }
        }

        internal static string Status_0
        {
            get
            {
                return ResourceManager.GetString("Status_0", resourceCulture);
            }
        }

        internal static string Status_1
        {
            get
            {
                return ResourceManager.GetString("Status_1", resourceCulture);
            }
        }

        internal static string Status_2
        {
            get
            {
                return ResourceManager.GetString("Status_2", resourceCulture);
            }
        }

        internal static string Status_3
        {
            get
            {
                return ResourceManager.GetString("Status_3", resourceCulture);
            }
        }

        internal static string Status_4
        {
            get
            {
                return ResourceManager.GetString("Status_4", resourceCulture);
            }
        }

        internal static string UnsavedChangesLanguageMessage
        {
            get
            {
                return ResourceManager.GetString("UnsavedChangesLanguageMessage", resourceCulture);
            }
        }

        internal static string UnsavedChangesLanguageTitle
        {
            get
            {
                return ResourceManager.GetString("UnsavedChangesLanguageTitle", resourceCulture);
            }
        }

        internal static string UnsavedChangesMessage
        {
            get
            {
                return ResourceManager.GetString("UnsavedChangesMessage", resourceCulture);
            }
        }

        internal static string UnsavedChangesTitle
        {
            get
            {
                return ResourceManager.GetString("UnsavedChangesTitle", resourceCulture);
            }
        }

        internal static string WriteSuccessMessage
        {
            get
            {
                return ResourceManager.GetString("WriteSuccessMessage", resourceCulture);
            }
        }

        internal static string WriteToDeviceTitle
        {
            get
            {
                return ResourceManager.GetString("WriteToDeviceTitle", resourceCulture);
            }
        }

        internal static string WriteConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("WriteConfirmMessage", resourceCulture);
            }
        }

        internal static string WriteConfirmTitle
        {
            get
            {
                return ResourceManager.GetString("WriteConfirmTitle", resourceCulture);
            }
        }

        internal static string Live_Charger
        {
            get
            {
                return ResourceManager.GetString("Live_Charger", resourceCulture);
            }
        }

        internal static string Live_Mode
        {
            get
            {
                return ResourceManager.GetString("Live_Mode", resourceCulture);
            }
        }

        internal static string Live_Voltage
        {
            get
            {
                return ResourceManager.GetString("Live_Voltage", resourceCulture);
            }
        }

        internal static string Live_Current
        {
            get
            {
                return ResourceManager.GetString("Live_Current", resourceCulture);
            }
        }

        internal static string Live_Temperature
        {
            get
            {
                return ResourceManager.GetString("Live_Temperature", resourceCulture);
            }
        }
    }
}
