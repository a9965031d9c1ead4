#!/usr/bin/env bash
# Starts ChocoatDccSupport, built by the README's build command, against the stand-ins:
# the CHOCOA client stand-in beside the program with stubs/ChocoaApplication/settings.txt,
# the libiphlpapi.so stand-in beside the program, and the UPnP router stand-in on
# 127.0.0.1 (WAN address 203.0.113.1, shown only) with UPnP's M-SEARCH pointed at it.
set -euo pipefail
cd "$(dirname "$0")/.."
app=ChocoatDccSupport/bin/Debug/net48
cp stubs/ChocoaApplication/bin/Debug/net48/ChocoaApplication.dll "$app/"
gcc -shared -fPIC -o "$app/libiphlpapi.so" stubs/iphlpapi/iphlpapi.c
mono stubs/UPnPRouter/bin/Debug/net48/UPnPRouter.exe 1900 203.0.113.1 &
trap 'kill $!' EXIT
sleep 1
export CHOCOA_SETTINGS="$PWD/stubs/ChocoaApplication/settings.txt" CHOCOAT_UPNP_SEARCH=127.0.0.1:1900
mono "$app/ChocoatDccSupport.exe"
