#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (see setup.sh).
export WEB_SERVICES_STATE=${WEB_SERVICES_STATE:-$(mktemp -d)}
# The app's isolated storage lives below this; the tests wipe it.
export XDG_CONFIG_HOME=$(mktemp -d)
. "$(dirname "$0")/setup.sh"

runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)
timeout 1800 mono "$runner" tests/bin/Debug/RalmeRel.Tests.dll
