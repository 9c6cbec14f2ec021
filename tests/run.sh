#!/usr/bin/env bash
# Builds the library and its tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Galdevia.ClientServices.Media.Tests.csproj -c Release -nologo -v q
runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/bin/Release/net48/Galdevia.ClientServices.Media.Tests.dll -noappdomain "$@"
