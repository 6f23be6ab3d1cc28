#!/usr/bin/env bash
# Starts Janus.RunWebControls here: writes the sample folder (SamplePath) and the browser command into Mono's
# registry, puts the web server stand-in where the program looks for it (under CommonProgramFiles), and runs it.
# Needs the build (dotnet build Janus.slnx), Mono, nginx and fastcgi-mono-server4.
set -eu
root=$(cd "$(dirname "$0")/../.." && pwd)
place=${TMPDIR:-/tmp}/janus-webcontrols
mkdir -p "$place/common/Microsoft Shared/DevServer/9.0"
# A native bundle, so that the running server shows under its own process name, as the program checks.
server="$place/common/Microsoft Shared/DevServer/9.0/WebDev.WebServer.exe"
[ "$server" -nt "$root/stubs/WebDevServer/bin/Debug/WebDev.WebServer.exe" ] || {
bundle=(--simple --machine-config /etc/mono/4.5/machine.config --config /etc/mono/config -o "$place/server.tmp" "$root/stubs/WebDevServer/bin/Debug/WebDev.WebServer.exe")
# mkbundle runs on Mono too: as csharp below, once more when its timer thread is aborted as it exits.
mkbundle "${bundle[@]}" >/dev/null || mkbundle "${bundle[@]}" >/dev/null
mv -f "$place/server.tmp" "$server"; }
cp "$root/stubs/Browser/bin/Debug/browser.exe" "$place/browser.exe"
keys="Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Janus Systems\\ASP.NET Server Controls\\Suite v3\", \"SamplePath\", \"$root/examples/JanusWebSuite\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_CLASSES_ROOT\\HTTP\\shell\\open\\command\", \"\", \"\\\"$place/browser.exe\\\" \\\"%1\\\"\");"
# Mono now and then aborts a timer thread as csharp exits (after it wrote the values), which fails it: it is run once more.
csharp -e "$keys" || csharp -e "$keys"
export CommonProgramFiles="$place/common" MONO_IOMAP=all
exec mono "$root/projects/Janus.RunWebControls/bin/Debug/Janus.RunWebControls.exe"
