#!/bin/bash
# Builds BedBuddy and its tests, then runs the tests under Mono with the stand-ins in a fresh HOME,
# so that Mono's registry starts empty and the user's own is left alone.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/BedBuddy.Tests -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export HOME="$(mktemp -d)"
. stubs/standins.sh
mono "$runner" tests/BedBuddy.Tests/bin/Debug/net48/BedBuddy.Tests.exe "$@"
