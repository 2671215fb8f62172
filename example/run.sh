#!/usr/bin/env bash
# Starts the stand-in feed server and the example host; the server stops when the host ends.
# Usage: bash example/run.sh [deep link]   (FEED_PORT sets the server's port, 8765 by default)
set -e
cd "$(dirname "$0")/.."
dotnet build -nologo -v q example/Example.csproj >/dev/null && dotnet build -nologo -v q stubs/FeedServer/FeedServer.csproj >/dev/null
port=${FEED_PORT:-8765}
export AE_CONFIG_URL=${AE_CONFIG_URL:-http://127.0.0.1:$port/config.json}
export XBOX_SERVICE_ENDPOINT=${XBOX_SERVICE_ENDPOINT:-http://127.0.0.1:$port/activeservices}
dotnet stubs/FeedServer/bin/Debug/net10.0/FeedServer.dll &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll "$@"
