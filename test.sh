#!/usr/bin/env bash
# Builds everything and runs every test (under Xvfb, since some tests open windows).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Project.slnx
MONO_IOMAP=all xvfb-run -a dotnet test tests/Tests.csproj --no-build
