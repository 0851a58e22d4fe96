#!/usr/bin/env bash
# Starts the stand-in game server and the game's host together; commands come from standard input.
# Settings: GAME_SERVER_PORT (8088), GAME_SERVER_SEED (1), GAME_DATA_DIR (data).
set -e
cd "$(dirname "$0")"
dotnet build host -v q -nologo > /dev/null
dotnet build stubs/GameServer -v q -nologo > /dev/null
port=${GAME_SERVER_PORT:-8088}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServerStandIn.dll --port "$port" --seed "${GAME_SERVER_SEED:-1}" --data "${GAME_DATA_DIR:-data}" > server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do grep -q "stand-in on" server.log 2>/dev/null && break; sleep 0.1; done
dotnet host/bin/Debug/net10.0/Host.dll --server "http://127.0.0.1:$port/" --data "${GAME_DATA_DIR:-data}"
