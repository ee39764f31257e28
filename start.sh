#!/usr/bin/env bash
# Starts the app in the phone host (see setup.sh); type touches one a line, end of input closes it.
export WEB_SERVICES_STATE=${WEB_SERVICES_STATE:-$PWD/.webservices}
. "$(dirname "$0")/setup.sh"

mono stubs/PhoneHost/bin/Debug/PhoneHost.exe
