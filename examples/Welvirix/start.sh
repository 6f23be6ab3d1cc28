#!/usr/bin/env bash
# Starts Eai.Products.Welvirix here: writes into Mono's registry the App Paths key that the first-start dialog reads
# (the program's path, whose .config it rewrites), and runs the program with MONO_IOMAP=all (its paths use '\').
# Needs the build (dotnet build projects/Eai.Products.Welvirix/Eai.Products.Welvirix.csproj), Mono and an X display.
# Plain desktop: examples/Welvirix/start.sh    Terminal server: SESSIONNAME=RDP-Tcp#0 examples/Welvirix/start.sh
set -eu
root=$(cd "$(dirname "$0")/../.." && pwd)
exe="$root/projects/Eai.Products.Welvirix/bin/Debug/Eai.Products.Welvirix.exe"
key="Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Eai.Products.Welvirix.exe\", \"\", \"$exe\");"
# Mono now and then aborts a timer thread as csharp exits (after it wrote the values), which fails it: it is run once more.
csharp -e "$key" || csharp -e "$key"
export MONO_IOMAP=all
exec mono "$exe" "$@"
