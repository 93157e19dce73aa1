#!/usr/bin/env bash
# Starts the game-server stand-in in the background, then the game in the console host.
# Usage: ./run.sh [--scene main|test|redgift] [--platform android|iphone]   (commands on stdin, see README.md)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Poker48.sln -v q -nologo >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# Up to 5 s for the server to accept connections on its port.
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/18480) 2>/dev/null && break; sleep 0.1; done
dotnet example/Poker48Host/bin/Debug/net10.0/Poker48Host.dll "$@"
