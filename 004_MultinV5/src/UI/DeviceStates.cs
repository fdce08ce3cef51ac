namespace MultinV5.UI
{
    /// <summary>Status byte of an analog or digital channel (Analog/Digital "_Status").</summary>
    public enum DevicePinState : byte { STATUS_NORMAL = 0, ALARM_NACKED = 1, ALARM_ACKED = 2, SHUTDOWN_NACKED = 3, SHUTDOWN_ACKED = 4 }

    /// <summary>Engine state byte ("RPM_Ch{n}_Status").</summary>
    public enum DeviceEngineState : byte { OFF = 0, STARTING = 1, RUNNING = 2, STOPPING_NORMAL = 3, STOPPING_ALARM = 4, STOPPED_ALARM = 5 }

    /// <summary>Overspeed state byte ("RPM_Ch{n}_Status_OS").</summary>
    public enum DeviceEngineOS_State : byte { OS_NORMAL = 0, OS_POSSIBLE = 1, OS_ALARM_NACK = 2, OS_ALARM_ACK = 3 }
}
