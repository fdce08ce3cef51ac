namespace LegacyACDC;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal class Strings {
    private static System.Resources.ResourceManager resourceMan;
    private static System.Globalization.CultureInfo resourceCulture;

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Strings() {
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                System.Resources.ResourceManager temp = new System.Resources.ResourceManager("LegacyACDC.Strings", typeof(Strings).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    internal static string FormTitle {
        get {
            return ResourceManager.GetString("FormTitle", resourceCulture);
        }
    }

    internal static string GroupBoards {
        get {
            return ResourceManager.GetString("GroupBoards", resourceCulture);
        }
    }

    internal static string GroupChannels {
        get {
            return ResourceManager.GetString("GroupChannels", resourceCulture);
        }
    }

    internal static string GroupChannelDetail {
        get {
            return ResourceManager.GetString("GroupChannelDetail", resourceCulture);
        }
    }

    internal static string GroupBoardDetail {
        get {
            return ResourceManager.GetString("GroupBoardDetail", resourceCulture);
        }
    }

    internal static string ColBoard {
        get {
            return ResourceManager.GetString("ColBoard", resourceCulture);
        }
    }

    internal static string ColBoardType {
        get {
            return ResourceManager.GetString("ColBoardType", resourceCulture);
        }
    }

    internal static string ColBoardAddress {
        get {
            return ResourceManager.GetString("ColBoardAddress", resourceCulture);
        }
    }

    internal static string ColBoardStatus {
        get {
            return ResourceManager.GetString("ColBoardStatus", resourceCulture);
        }
    }

    internal static string ColChannel {
        get {
            return ResourceManager.GetString("ColChannel", resourceCulture);
        }
    }

    internal static string ColChannelName {
        get {
            return ResourceManager.GetString("ColChannelName", resourceCulture);
        }
    }

    internal static string ColChannelPin {
        get {
            return ResourceManager.GetString("ColChannelPin", resourceCulture);
        }
    }

    internal static string ColChannelAlarmOn {
        get {
            return ResourceManager.GetString("ColChannelAlarmOn", resourceCulture);
        }
    }

    internal static string ColChannelFilter {
        get {
            return ResourceManager.GetString("ColChannelFilter", resourceCulture);
        }
    }

    internal static string ColChannelOnlyMotor {
        get {
            return ResourceManager.GetString("ColChannelOnlyMotor", resourceCulture);
        }
    }

    internal static string ColChannelShutdown {
        get {
            return ResourceManager.GetString("ColChannelShutdown", resourceCulture);
        }
    }

    internal static string ColChannelReduce {
        get {
            return ResourceManager.GetString("ColChannelReduce", resourceCulture);
        }
    }

    internal static string ColChannelState {
        get {
            return ResourceManager.GetString("ColChannelState", resourceCulture);
        }
    }

    internal static string CapName {
        get {
            return ResourceManager.GetString("CapName", resourceCulture);
        }
    }

    internal static string CapInput {
        get {
            return ResourceManager.GetString("CapInput", resourceCulture);
        }
    }

    internal static string CapAlarmOn {
        get {
            return ResourceManager.GetString("CapAlarmOn", resourceCulture);
        }
    }

    internal static string CapFilter {
        get {
            return ResourceManager.GetString("CapFilter", resourceCulture);
        }
    }

    internal static string CapOnlyMotor {
        get {
            return ResourceManager.GetString("CapOnlyMotor", resourceCulture);
        }
    }

    internal static string CapShutdown {
        get {
            return ResourceManager.GetString("CapShutdown", resourceCulture);
        }
    }

    internal static string CapReduce {
        get {
            return ResourceManager.GetString("CapReduce", resourceCulture);
        }
    }

    internal static string CapState {
        get {
            return ResourceManager.GetString("CapState", resourceCulture);
        }
    }

    internal static string CapTimer {
        get {
            return ResourceManager.GetString("CapTimer", resourceCulture);
        }
    }

    internal static string CapBoardKind {
        get {
            return ResourceManager.GetString("CapBoardKind", resourceCulture);
        }
    }

    internal static string CapBoardAddress {
        get {
            return ResourceManager.GetString("CapBoardAddress", resourceCulture);
        }
    }

    internal static string CapBoardSolenoid {
        get {
            return ResourceManager.GetString("CapBoardSolenoid", resourceCulture);
        }
    }

    internal static string CapBoardShutTimer {
        get {
            return ResourceManager.GetString("CapBoardShutTimer", resourceCulture);
        }
    }

    internal static string CapBoardOutputs {
        get {
            return ResourceManager.GetString("CapBoardOutputs", resourceCulture);
        }
    }

    internal static string CapBoardRead {
        get {
            return ResourceManager.GetString("CapBoardRead", resourceCulture);
        }
    }

    internal static string BtnInterrogate {
        get {
            return ResourceManager.GetString("BtnInterrogate", resourceCulture);
        }
    }

    internal static string BtnRefreshState {
        get {
            return ResourceManager.GetString("BtnRefreshState", resourceCulture);
        }
    }

    internal static string ChkAutoRefresh {
        get {
            return ResourceManager.GetString("ChkAutoRefresh", resourceCulture);
        }
    }

    internal static string ConnectHint {
        get {
            return ResourceManager.GetString("ConnectHint", resourceCulture);
        }
    }

    internal static string BoardName {
        get {
            return ResourceManager.GetString("BoardName", resourceCulture);
        }
    }

    internal static string ChannelTitle {
        get {
            return ResourceManager.GetString("ChannelTitle", resourceCulture);
        }
    }

    internal static string KindAnnunciator {
        get {
            return ResourceManager.GetString("KindAnnunciator", resourceCulture);
        }
    }

    internal static string KindMotorSafety {
        get {
            return ResourceManager.GetString("KindMotorSafety", resourceCulture);
        }
    }

    internal static string StatusNotRead {
        get {
            return ResourceManager.GetString("StatusNotRead", resourceCulture);
        }
    }

    internal static string StatusOk {
        get {
            return ResourceManager.GetString("StatusOk", resourceCulture);
        }
    }

    internal static string StatusNoResponse {
        get {
            return ResourceManager.GetString("StatusNoResponse", resourceCulture);
        }
    }

    internal static string StatusPartial {
        get {
            return ResourceManager.GetString("StatusPartial", resourceCulture);
        }
    }

    internal static string LevelHigh {
        get {
            return ResourceManager.GetString("LevelHigh", resourceCulture);
        }
    }

    internal static string LevelLow {
        get {
            return ResourceManager.GetString("LevelLow", resourceCulture);
        }
    }

    internal static string Yes {
        get {
            return ResourceManager.GetString("Yes", resourceCulture);
        }
    }

    internal static string No {
        get {
            return ResourceManager.GetString("No", resourceCulture);
        }
    }

    internal static string NotApplicable {
        get {
            return ResourceManager.GetString("NotApplicable", resourceCulture);
        }
    }

    internal static string On {
        get {
            return ResourceManager.GetString("On", resourceCulture);
        }
    }

    internal static string Off {
        get {
            return ResourceManager.GetString("Off", resourceCulture);
        }
    }

    internal static string State0 {
        get {
            return ResourceManager.GetString("State0", resourceCulture);
        }
    }

    internal static string State1 {
        get {
            return ResourceManager.GetString("State1", resourceCulture);
        }
    }

    internal static string State2 {
        get {
            return ResourceManager.GetString("State2", resourceCulture);
        }
    }

    internal static string State3 {
        get {
            return ResourceManager.GetString("State3", resourceCulture);
        }
    }

    internal static string State4 {
        get {
            return ResourceManager.GetString("State4", resourceCulture);
        }
    }

    internal static string State5 {
        get {
            return ResourceManager.GetString("State5", resourceCulture);
        }
    }

    internal static string Disconnected {
        get {
            return ResourceManager.GetString("Disconnected", resourceCulture);
        }
    }

    internal static string NotConnected {
        get {
            return ResourceManager.GetString("NotConnected", resourceCulture);
        }
    }

    internal static string MqttUnsupported {
        get {
            return ResourceManager.GetString("MqttUnsupported", resourceCulture);
        }
    }

    internal static string ReadingBoard {
        get {
            return ResourceManager.GetString("ReadingBoard", resourceCulture);
        }
    }

    internal static string ReadDone {
        get {
            return ResourceManager.GetString("ReadDone", resourceCulture);
        }
    }

    internal static string ReadCanceled {
        get {
            return ResourceManager.GetString("ReadCanceled", resourceCulture);
        }
    }

    internal static string AddressFormat {
        get {
            return ResourceManager.GetString("AddressFormat", resourceCulture);
        }
    }

    internal static string SecondsFormat {
        get {
            return ResourceManager.GetString("SecondsFormat", resourceCulture);
        }
    }

    internal static string FilterFormat {
        get {
            return ResourceManager.GetString("FilterFormat", resourceCulture);
        }
    }

    internal static string OutputsAnnunciator {
        get {
            return ResourceManager.GetString("OutputsAnnunciator", resourceCulture);
        }
    }

    internal static string OutputsMotorSafety {
        get {
            return ResourceManager.GetString("OutputsMotorSafety", resourceCulture);
        }
    }

    internal static string LastReadFormat {
        get {
            return ResourceManager.GetString("LastReadFormat", resourceCulture);
        }
    }

    internal static string NeverRead {
        get {
            return ResourceManager.GetString("NeverRead", resourceCulture);
        }
    }

    internal static string NoteNames {
        get {
            return ResourceManager.GetString("NoteNames", resourceCulture);
        }
    }

    internal static string NoteNoData {
        get {
            return ResourceManager.GetString("NoteNoData", resourceCulture);
        }
    }

    internal static string NoteMotorFlagIgnored {
        get {
            return ResourceManager.GetString("NoteMotorFlagIgnored", resourceCulture);
        }
    }

    internal static string NoteSolenoid {
        get {
            return ResourceManager.GetString("NoteSolenoid", resourceCulture);
        }
    }

    internal static string NoteOutputChannel {
        get {
            return ResourceManager.GetString("NoteOutputChannel", resourceCulture);
        }
    }

    internal static string WarningsPrefix {
        get {
            return ResourceManager.GetString("WarningsPrefix", resourceCulture);
        }
    }

    internal static string InvalidAddress {
        get {
            return ResourceManager.GetString("InvalidAddress", resourceCulture);
        }
    }

    internal static string OpenSystemTitle {
        get {
            return ResourceManager.GetString("OpenSystemTitle", resourceCulture);
        }
    }

    internal static string SaveSystemTitle {
        get {
            return ResourceManager.GetString("SaveSystemTitle", resourceCulture);
        }
    }

    internal static string SystemFilter {
        get {
            return ResourceManager.GetString("SystemFilter", resourceCulture);
        }
    }

    internal static string OpenSystemConfirm {
        get {
            return ResourceManager.GetString("OpenSystemConfirm", resourceCulture);
        }
    }

    internal static string FileError {
        get {
            return ResourceManager.GetString("FileError", resourceCulture);
        }
    }

    internal static string AboutDetail {
        get {
            return ResourceManager.GetString("AboutDetail", resourceCulture);
        }
    }

    internal static string AboutName {
        get {
            return ResourceManager.GetString("AboutName", resourceCulture);
        }
    }
}
