#!/usr/bin/env bash
# Builds QuietRead and runs every test: installs Mono when it is missing, starts the
# stand-in server of stubs/QuietReadServer on 127.0.0.1:8081, runs the tests, stops it.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mono >/dev/null 2>&1; then
    apt-get update
    apt-get install -y mono-devel
fi

python3 stubs/QuietReadServer/server.py 8081 > /tmp/quietread-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for _ in $(seq 50); do
    if python3 -c 'import socket; socket.create_connection(("127.0.0.1", 8081), 1)' 2>/dev/null; then
        break
    fi
    sleep 0.2
done

dotnet test tests/QuietRead.Tests
