namespace AlarmaD12V7
{
    /// <summary>What the board works as: the values of Funcion / Funcion_Activa (DeviceCommands.FUNC_*).</summary>
    public enum RemoteFunction { GeneralGensets = 0, FireFighting = 1, Management = 2 }
}
