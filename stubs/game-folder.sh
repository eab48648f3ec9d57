#!/usr/bin/env bash
# Builds the panel and the stand-in game tool, lays out a game folder (game/ unless named) with the
# stand-in at each of the panel's six default relative paths, and starts the panel there under Mono.
set -e
cd "$(dirname "$0")/.."
dir=${1:-game}
dotnet build src/RA2Panel.csproj -nologo -v q -o "$dir"
dotnet build stubs/GameTool.csproj -nologo -v q -o stubs/bin/out
for tool in ra2/RegSetup.exe "ra2/cnc-ddraw config.exe" yuri/RegSetMD.exe \
    "yuri/cnc-ddraw config.exe" GHra2/RegSetup.exe "GHra2/cnc-ddraw config.exe"
do
    mkdir -p "$dir/$(dirname "$tool")"
    cp stubs/bin/out/GameTool.exe "$dir/$tool"
done
cd "$dir"
exec mono RA2Panel.exe
