using System.Globalization;

namespace EvtenexConf.Core;

/// <summary>Texts shared by the host, the modules and the core, in English and Spanish.</summary>
public static class ChromeText
{
    // One line per key in each table. Values with {n} are format strings.
    private static readonly Dictionary<string, string> English = new()
    {
        // Read by the host.
        ["NoPlugin"] = "No module installed",
        ["DeviceConnecting"] = "Connecting…",
        ["Devices"] = "Device configurators",
        ["DevicesHint"] = "Choose a device to open its configurator. The connected device is highlighted.",
        ["PluginRestartHint"] = "Changes to the plugin folder take effect after restarting the application.",
        ["UpdateChecking"] = "Checking for updates…",
        ["ThemeSystem"] = "Same as Windows",
        ["ThemeLight"] = "Light",
        ["ThemeDark"] = "Dark",
        // Applied by Localize (names in NameKeys).
        ["Menu_File"] = "File",
        ["Menu_Connect"] = "Connect",
        ["Menu_Disconnect"] = "Disconnect",
        ["Menu_Settings"] = "Settings…",
        ["Menu_Exit"] = "Exit",
        ["Menu_Language"] = "Language",
        ["Lang_es"] = "Español",
        ["Lang_en"] = "English",
        ["Menu_View"] = "View",
        ["Menu_Theme"] = "Theme",
        ["Menu_Legacy"] = "Legacy devices",
        ["Menu_Help"] = "Help",
        ["Menu_CheckUpdates"] = "Check for updates…",
        ["Menu_About"] = "About",
        ["Btn_Connect"] = "Connect",
        ["Btn_Disconnect"] = "Disconnect",
        ["Btn_Settings"] = "Com. settings",
        ["Tip_New"] = "New configuration",
        ["Tip_Open"] = "Open a configuration file",
        ["Tip_Save"] = "Save the configuration",
        ["Tip_About"] = "About this module",
        ["Menu_New"] = "New",
        ["Menu_Open"] = "Open…",
        ["Menu_Save"] = "Save",
        ["Menu_SaveAs"] = "Save as…",
        ["Menu_Communications"] = "Communications",
        ["Menu_ShowHelpPanel"] = "Show help panel",
        ["Btn_ReadFromDevice"] = "Read from device",
        ["Btn_WriteToDevice"] = "Send to device",
        ["Btn_SaveEeprom"] = "Save to EEPROM",
        ["Chk_LiveUpdate"] = "Live status",
        ["Grp_OnlineCommands"] = "Device commands",
        ["Lbl_CurrentFile"] = "Current file:",
        ["Lbl_FirmwareId"] = "Firmware ID",
        ["Lbl_BoardId"] = "Board ID",
        // Read by the modules.
        ["NewFile"] = "New file",
        ["Error"] = "Error",
        ["ConnectionFailed"] = "Could not connect to the device.\n\n{0}",
        // Module shell and help panel.
        ["UnsavedChangesTitle"] = "Unsaved changes",
        ["UnsavedChangesMessage"] = "The configuration has unsaved changes. Save them before closing?",
        ["LanguageSwitchTitle"] = "Change language",
        ["LanguageSwitchUnsaved"] = "The module reopens in the new language. Save the configuration first?",
        ["SaveFailed"] = "The file could not be saved.\n{0}",
        ["HelpPanelTitle"] = "Help",
        ["HelpPanelEmpty"] = "Point at a field to see its explanation.",
        // Used by the core itself.
        ["Busy"] = "Working…",
        ["BadgeNotConnected"] = "Not connected",
        ["BadgeUnknownDevice"] = "Unknown device (BID 0x{0:X4})",
        ["AboutTitle"] = "About {0}",
        ["AboutVersion"] = "Version {0}",
        ["Close"] = "Close",
        ["SplashLoading"] = "Loading device modules…",
        ["UpdateTitle"] = "Check for updates",
        ["UpdateNoSource"] = "No update source is configured for this installation.",
        ["UpdateAvailable"] = "A newer version {0} is available (you have {1}).",
        ["UpdateLatest"] = "You have the latest version ({0}).",
        ["UpdateFailed"] = "The update check failed.\n{0}",
        ["LiveTabTitle"] = "Live",
        ["TrendTabTitle"] = "Trends",
        ["LiveNotLiveHint"] = "Connect and switch on live status to see current values.",
        ["TrendPause"] = "Pause",
        ["TrendResume"] = "Resume",
        ["TrendClear"] = "Clear",
        ["TrendNoSignal"] = "Tick a signal on the left to draw it.",
    };

    private static readonly Dictionary<string, string> Spanish = new()
    {
        ["NoPlugin"] = "Sin módulo instalado",
        ["DeviceConnecting"] = "Conectando…",
        ["Devices"] = "Configuradores de equipos",
        ["DevicesHint"] = "Elija un equipo para abrir su configurador. El equipo conectado aparece resaltado.",
        ["PluginRestartHint"] = "Los cambios en la carpeta de módulos se aplican al reiniciar la aplicación.",
        ["UpdateChecking"] = "Buscando actualizaciones…",
        ["ThemeSystem"] = "Igual que Windows",
        ["ThemeLight"] = "Claro",
        ["ThemeDark"] = "Oscuro",
        ["Menu_File"] = "Archivo",
        ["Menu_Connect"] = "Conectar",
        ["Menu_Disconnect"] = "Desconectar",
        ["Menu_Settings"] = "Ajustes…",
        ["Menu_Exit"] = "Salir",
        ["Menu_Language"] = "Idioma",
        ["Lang_es"] = "Español",
        ["Lang_en"] = "English",
        ["Menu_View"] = "Ver",
        ["Menu_Theme"] = "Tema",
        ["Menu_Legacy"] = "Equipos anteriores",
        ["Menu_Help"] = "Ayuda",
        ["Menu_CheckUpdates"] = "Buscar actualizaciones…",
        ["Menu_About"] = "Acerca de",
        ["Btn_Connect"] = "Conectar",
        ["Btn_Disconnect"] = "Desconectar",
        ["Btn_Settings"] = "Ajustes de com.",
        ["Tip_New"] = "Nueva configuración",
        ["Tip_Open"] = "Abrir un archivo de configuración",
        ["Tip_Save"] = "Guardar la configuración",
        ["Tip_About"] = "Acerca de este módulo",
        ["Menu_New"] = "Nuevo",
        ["Menu_Open"] = "Abrir…",
        ["Menu_Save"] = "Guardar",
        ["Menu_SaveAs"] = "Guardar como…",
        ["Menu_Communications"] = "Comunicaciones",
        ["Menu_ShowHelpPanel"] = "Mostrar panel de ayuda",
        ["Btn_ReadFromDevice"] = "Leer del equipo",
        ["Btn_WriteToDevice"] = "Enviar al equipo",
        ["Btn_SaveEeprom"] = "Guardar en EEPROM",
        ["Chk_LiveUpdate"] = "Estado en vivo",
        ["Grp_OnlineCommands"] = "Comandos del equipo",
        ["Lbl_CurrentFile"] = "Archivo actual:",
        ["Lbl_FirmwareId"] = "ID de firmware",
        ["Lbl_BoardId"] = "ID de placa",
        ["NewFile"] = "Archivo nuevo",
        ["Error"] = "Error",
        ["ConnectionFailed"] = "No se pudo conectar con el equipo.\n\n{0}",
        ["UnsavedChangesTitle"] = "Cambios sin guardar",
        ["UnsavedChangesMessage"] = "La configuración tiene cambios sin guardar. ¿Guardarlos antes de cerrar?",
        ["LanguageSwitchTitle"] = "Cambiar idioma",
        ["LanguageSwitchUnsaved"] = "El módulo se vuelve a abrir en el nuevo idioma. ¿Guardar antes la configuración?",
        ["SaveFailed"] = "No se pudo guardar el archivo.\n{0}",
        ["HelpPanelTitle"] = "Ayuda",
        ["HelpPanelEmpty"] = "Señale un campo para ver su explicación.",
        ["Busy"] = "Procesando…",
        ["BadgeNotConnected"] = "Sin conexión",
        ["BadgeUnknownDevice"] = "Equipo desconocido (BID 0x{0:X4})",
        ["AboutTitle"] = "Acerca de {0}",
        ["AboutVersion"] = "Versión {0}",
        ["Close"] = "Cerrar",
        ["SplashLoading"] = "Cargando módulos de equipos…",
        ["UpdateTitle"] = "Buscar actualizaciones",
        ["UpdateNoSource"] = "No hay un origen de actualizaciones configurado en esta instalación.",
        ["UpdateAvailable"] = "Hay una versión más nueva, {0} (usted tiene la {1}).",
        ["UpdateLatest"] = "Tiene la última versión ({0}).",
        ["UpdateFailed"] = "No se pudo buscar actualizaciones.\n{0}",
        ["LiveTabTitle"] = "En vivo",
        ["TrendTabTitle"] = "Tendencias",
        ["LiveNotLiveHint"] = "Conéctese al equipo y active el estado en vivo para ver los valores actuales.",
        ["TrendPause"] = "Pausar",
        ["TrendResume"] = "Continuar",
        ["TrendClear"] = "Borrar",
        ["TrendNoSignal"] = "Marque una señal a la izquierda para graficarla.",
    };

    /// <summary>Control or item name → key of its text (table C.6.2).</summary>
    private static readonly Dictionary<string, string> NameKeys = new()
    {
        ["mnuFile"] = "Menu_File",
        ["fileToolStripMenuItem"] = "Menu_File",
        ["mnuFileConnect"] = "Menu_Connect",
        ["mnuFileDisConnect"] = "Menu_Disconnect",
        ["mnuFileSettings"] = "Menu_Settings",
        ["mnuFileExit"] = "Menu_Exit",
        ["languageToolStripMenuItem"] = "Menu_Language",
        ["spansihToolStripMenuItem"] = "Lang_es",
        ["spanishToolStripMenuItem"] = "Lang_es",
        ["englishToolStripMenuItem"] = "Lang_en",
        ["viewToolStripMenuItem"] = "Menu_View",
        ["themeToolStripMenuItem"] = "Menu_Theme",
        ["themeSystemToolStripMenuItem"] = "ThemeSystem",
        ["themeLightToolStripMenuItem"] = "ThemeLight",
        ["themeDarkToolStripMenuItem"] = "ThemeDark",
        ["legacyToolStripMenuItem"] = "Menu_Legacy",
        ["helpToolStripMenuItem"] = "Menu_Help",
        ["updateToolStripMenuItem"] = "Menu_CheckUpdates",
        ["aboutToolStripMenuItem"] = "Menu_About",
        ["buttonConnect"] = "Btn_Connect",
        ["buttonDisconnect"] = "Btn_Disconnect",
        ["buttonSettings"] = "Btn_Settings",
        ["mnuFileNew"] = "Menu_New",
        ["mnuFileOpen"] = "Menu_Open",
        ["abrirToolStripMenuItem"] = "Menu_Open",
        ["mnuFileSave"] = "Menu_Save",
        ["guardarToolStripMenuItem"] = "Menu_Save",
        ["mnuFileSaveAs"] = "Menu_SaveAs",
        ["salirToolStripMenuItem"] = "Menu_Exit",
        ["comunicacionesToolStripMenuItem"] = "Menu_Communications",
        ["conectarToolStripMenuItem"] = "Menu_Connect",
        ["desconectarToolStripMenuItem"] = "Menu_Disconnect",
        ["ajustesToolStripMenuItem"] = "Menu_Settings",
        ["idiomaToolStripMenuItem"] = "Menu_Language",
        ["ayudaToolStripMenuItem"] = "Menu_Help",
        ["showHelpPanelToolStripMenuItem"] = "Menu_ShowHelpPanel",
        ["acercaDeToolStripMenuItem"] = "Menu_About",
        ["btnReadFromDevice"] = "Btn_ReadFromDevice",
        ["btnSendConfigToDevice"] = "Btn_WriteToDevice",
        ["btnWriteToDevice"] = "Btn_WriteToDevice",
        ["btnDeviceSaveConfigEEPROM"] = "Btn_SaveEeprom",
        ["btnSaveEeprom"] = "Btn_SaveEeprom",
        ["cbLiveUpdate"] = "Chk_LiveUpdate",
        ["gbOnlineCommands"] = "Grp_OnlineCommands",
        ["lblCurrentFileCaption"] = "Lbl_CurrentFile",
        ["lblSID"] = "Lbl_FirmwareId",
        ["lblBID"] = "Lbl_BoardId",
    };

    /// <summary>Icon-only button name → key of its tooltip (table C.6.2).</summary>
    private static readonly Dictionary<string, string> TipKeys = new()
    {
        ["btnNew"] = "Tip_New",
        ["btnLoadFromFile"] = "Tip_Open",
        ["btnSaveToFile"] = "Tip_Save",
        ["btnAbout"] = "Tip_About",
    };

    /// <summary>Text for <paramref name="key"/> in the current UI language; the key itself when unknown.</summary>
    public static string Get(string key)
    {
        bool spanish = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es";
        if (spanish && Spanish.TryGetValue(key, out string? es)) return es;
        return English.TryGetValue(key, out string? en) ? en : key;
    }

    /// <summary>Sets the shared texts of <paramref name="root"/>, its children and their menu/strip items by name.</summary>
    public static void Localize(Control root, ToolTip? toolTips = null)
    {
        if (NameKeys.TryGetValue(root.Name, out string? key)) root.Text = Get(key);
        if (toolTips != null && TipKeys.TryGetValue(root.Name, out string? tip)) toolTips.SetToolTip(root, Get(tip));
        if (root is ToolStrip strip) LocalizeItems(strip.Items);
        foreach (Control child in root.Controls) Localize(child, toolTips);
    }

    private static void LocalizeItems(ToolStripItemCollection items)
    {
        foreach (ToolStripItem item in items)
        {
            if (NameKeys.TryGetValue(item.Name, out string? key)) item.Text = Get(key);
            if (item is ToolStripDropDownItem dropDown) LocalizeItems(dropDown.DropDownItems);
        }
    }
}
