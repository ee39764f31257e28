#!/usr/bin/env bash
# Builds the solution and runs every test under Mono; installs Mono and SQLite first where missing.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null || ! command -v sqlite3 >/dev/null || [ ! -f /usr/lib/mono/4.5/Mono.Data.Sqlite.dll ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete sqlite3 >/dev/null
fi

dotnet build RalmeRel.slnx -nologo -v quiet
# The web-services stand-in, reached as the proxy of every request.
port=${WEB_SERVICES_PORT:-8765}
export WEB_SERVICES_STATE=${WEB_SERVICES_STATE:-$(mktemp -d)}
mono stubs/WebServices/bin/Debug/WebServices.exe "$port" "$WEB_SERVICES_STATE" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export http_proxy=http://127.0.0.1:$port
sleep 1

runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)
mono "$runner" tests/bin/Debug/RalmeRel.Tests.dll
