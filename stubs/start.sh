#!/bin/bash
# Builds BedBuddy and starts it under Mono with the stand-ins in stubs/
set -e
cd "$(dirname "$0")/.."
dotnet build src/BedBuddy -v q -nologo
. stubs/standins.sh
mono src/BedBuddy/bin/Debug/net48/BedBuddy.exe
