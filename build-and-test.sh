#!/usr/bin/env bash
# Builds the whole suite and runs all its tests under Mono and Xvfb; exits non-zero on any failure.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Suite.slnx
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Suite.Tests/bin/Debug/net48/Suite.Tests.dll -noshadow
