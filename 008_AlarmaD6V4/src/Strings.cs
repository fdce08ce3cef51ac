using System.Globalization;
using System.Resources;

namespace AlarmaD6V4
{
    /// <summary>The module's texts (Strings.resx, Spanish in Strings.es.resx); AlarmaLive looks its keys up by name.</summary>
    internal class Strings
    {
        private static ResourceManager? _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("AlarmaD6V4.Strings", typeof(Strings).Assembly);

        /// <summary>Null: the thread's UI culture at each lookup.</summary>
        internal static CultureInfo? Culture { get; set; }

        private static string Get(string key) => ResourceManager.GetString(key, Culture) ?? key;

        internal static string FormTitle => Get(nameof(FormTitle));
        internal static string ConnectHint => Get(nameof(ConnectHint));
        internal static string WrongBoardMessage => Get(nameof(WrongBoardMessage));
        internal static string CommunicationErrorTitle => Get(nameof(CommunicationErrorTitle));
        internal static string ReadBlockFailed => Get(nameof(ReadBlockFailed));
    }
}
