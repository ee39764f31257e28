#!/usr/bin/env bash
# Sourced by test.sh and start.sh: installs Mono and SQLite where missing, builds the solution and
# starts the web-services stand-in (port WEB_SERVICES_PORT, state in WEB_SERVICES_STATE), which the
# app reaches as its proxy; it stops when the script ends.
set -euo pipefail
cd "$(dirname "${BASH_SOURCE[0]}")"

if ! command -v mono >/dev/null || ! command -v sqlite3 >/dev/null || [ ! -f /usr/lib/mono/4.5/Mono.Data.Sqlite.dll ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete sqlite3 >/dev/null
fi

dotnet build RalmeRel.slnx -nologo -v quiet

port=${WEB_SERVICES_PORT:-8765}
mkdir -p "$WEB_SERVICES_STATE"
mono stubs/WebServices/bin/Debug/WebServices.exe "$port" "$WEB_SERVICES_STATE" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export http_proxy=http://127.0.0.1:$port
sleep 1
