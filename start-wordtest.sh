#!/usr/bin/env bash
# Builds WordTest if needed and starts it in the run folder run/wordtest, where its h:\ paths
# land under h:/tssettings (MONO_IOMAP=all); on the user's display, else under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build WordTest/WordTest.csproj -v q -nologo
mkdir -p "run/wordtest/h:/tssettings/edoka"
cd run/wordtest
export MONO_IOMAP=all
exe=../../WordTest/bin/Debug/net48/WordTest.exe
if [ -n "${DISPLAY:-}" ]; then
    exec mono "$exe"
else
    exec xvfb-run -a mono "$exe"
fi
