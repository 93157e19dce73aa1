#!/usr/bin/env bash
# Starts the game-server stand-in in the background, then the game in the console host.
# Usage: ./run.sh [--scene main|test|redgift] [--platform android|iphone]   (commands on stdin, see README.md)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Poker48.sln -v q -nologo >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
dotnet example/Poker48Host/bin/Debug/net10.0/Poker48Host.dll "$@"
