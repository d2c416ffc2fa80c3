#!/usr/bin/env bash
# Starts the game: builds, starts the real-name service stand-in on this machine, points the
# game's request hosts at it, and runs the example host (commands on standard input).
set -eu
cd "$(dirname "$0")"
dotnet build example/Example.csproj -v q -nologo >&2
dotnet build stubs/realname/RealName.csproj -v q -nologo >&2
port=${REALNAME_PORT:-5080}
dotnet stubs/realname/bin/Debug/net10.0/RealName.dll "$port" >/dev/null 2>&1 &
service=$!
trap 'kill $service 2>/dev/null' EXIT
export GAME_REQUEST_HOST=${GAME_REQUEST_HOST:-http://127.0.0.1:$port}
dotnet example/bin/Debug/net10.0/Example.dll
