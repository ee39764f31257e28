#!/usr/bin/env bash
# Builds the solution and runs every test under Mono; installs Mono and SQLite first where missing.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null || ! command -v sqlite3 >/dev/null || [ ! -f /usr/lib/mono/4.5/Mono.Data.Sqlite.dll ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete sqlite3 >/dev/null
fi

dotnet build RalmeRel.slnx -nologo -v quiet
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)
mono "$runner" tests/bin/Debug/RalmeRel.Tests.dll
