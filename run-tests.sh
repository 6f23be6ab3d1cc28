#!/usr/bin/env bash
# Builds the solution and runs every test assembly under Mono (with Xvfb for Windows Forms),
# then prints the sums as one line "N passed, N failed". Exits non-zero when a test fails or none ran.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Janus.slnx -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!; export DISPLAY=:99
  for i in $(seq 1 100); do [ -S /tmp/.X11-unix/X99 ] && break; sleep 0.1; done
fi
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
total=0; failed=0
# The test projects that the solution holds.
for name in $(grep -o 'tests/[^/"]*/[^/"]*\.Tests\.csproj' Janus.slnx | xargs -n1 basename | sed 's/\.csproj$//'); do
  dll=tests/$name/bin/Debug/$name.dll
  out=$(timeout 600 mono "$runner" "$dll" -noshadow 2>&1); echo "$out" | grep -v '^\s*$' | tail -40
  line=$(echo "$out" | grep -E 'Total: [0-9]+' | tail -1)
  # Mono now and then aborts a timer thread as the runner exits, before it prints the totals: run it once more.
  if [ -z "$line" ]; then
    out=$(timeout 600 mono "$runner" "$dll" -noshadow 2>&1); echo "$out" | grep -v '^\s*$' | tail -40
    line=$(echo "$out" | grep -E 'Total: [0-9]+' | tail -1)
  fi
  if [ -z "$line" ]; then echo "$name: the runner printed no totals"; failed=$((failed+1)); continue; fi
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  total=$((total+t)); failed=$((failed+e+f))
done
[ -n "${xvfb:-}" ] && kill $xvfb 2>/dev/null
echo "$((total-failed)) passed, $failed failed"
[ $failed -eq 0 ] && [ $total -gt 0 ]
