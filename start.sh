#!/usr/bin/env bash
# Builds the suite, starts the device stand-in (DeviceSim, Modbus TCP on 127.0.0.1) for the device
# chosen by the arguments, then the program; the stand-in stops when the program closes.
# Example: ./start.sh --bid 0x0501 --sid 0x0100
set -euo pipefail
cd "$(dirname "$0")"
dotnet build EvtenexConf.sln -v q -nologo
mono stubs/DeviceSim/bin/Debug/net48/DeviceSim.exe "$@" &
sim=$!
trap 'kill $sim 2>/dev/null' EXIT
sleep 1
mono 003_JalneFen/bin/Debug/net48/JalneFen.exe
