#!/usr/bin/env bash
# Starts the stand-in server on 127.0.0.1 and the program under Xvfb, pointed at it.
set -e
cd "$(dirname "$0")"
port="${STANDIN_PORT:-18080}"
mkdir -p ~/.mono/registry/CurrentUser/software/microsoft/fbamanager \
         "$HOME/.mono/registry/CurrentUser/software/microsoft/internet explorer"
dotnet build AmaCheck.sln -v q -nologo
mono stubs/StandIn/bin/Debug/net48/StandIn.exe "$port" stubs/StandIn/store.json &
standin=$!
trap 'kill $standin' EXIT
export STANDIN_BASE_URL="http://127.0.0.1:$port"
xvfb-run -a -s "-screen 0 1280x800x24" mono src/bin/Debug/net48/*/AmaCheck.exe
