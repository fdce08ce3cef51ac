// Blank 32×32 placeholders for the missing button icons: the checkout has no image files.
namespace EvtenexConf.Core.Properties;

/// <summary>Button icons shared by the host and the modules.</summary>
public static class Resources
{
    private static readonly Dictionary<string, Bitmap> Cache = new();

    public static Bitmap icons8_new_file_32 => Get(nameof(icons8_new_file_32));
    public static Bitmap icons8_opened_folder_32 => Get(nameof(icons8_opened_folder_32));
    public static Bitmap icons8_save_32 => Get(nameof(icons8_save_32));
    public static Bitmap icons8_info_popup_32 => Get(nameof(icons8_info_popup_32));
    public static Bitmap icons8_settings_32 => Get(nameof(icons8_settings_32));
    public static Bitmap icons8_connected_32 => Get(nameof(icons8_connected_32));
    public static Bitmap icons8_disconnected_32 => Get(nameof(icons8_disconnected_32));
    public static Bitmap icons8_import_32 => Get(nameof(icons8_import_32));
    public static Bitmap icons8_export_32 => Get(nameof(icons8_export_32));

    private static Bitmap Get(string name)
    {
        if (!Cache.TryGetValue(name, out Bitmap? image)) Cache[name] = image = new Bitmap(32, 32);
        return image;
    }
}
