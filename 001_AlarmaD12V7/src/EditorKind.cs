using AlarmaD12V7.Firmware;
using AlarmaD12V7.MainViewModelNS;

namespace AlarmaD12V7
{
    /// <summary>
    /// How a parameter row is edited. The device always works with numbers,
    /// so a choice is a numeric code.
    /// </summary>
    internal enum EditorKind { Number, Choice, Check }
}
