#!/usr/bin/env bash
# Builds the native stand-in for user32/gdi32 (every *.c here) into one library, libjanuswin32.so.
# usage: stubs/win32/build.sh [output directory]   (default: stubs/win32/bin)
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here/bin}
mkdir -p "$out"
cc -shared -fPIC -O2 -o "$out/libjanuswin32.so" "$here"/*.c -ldl
