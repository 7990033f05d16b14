#!/usr/bin/env bash
# Builds Program.sln and runs every test assembly under Mono with xunit's console runner.
# Prints one closing line "N passed, N failed"; exits non-zero when the build or a test fails.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Program.sln -c Debug -nologo -v:q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
mapfile -t assemblies < <(grep -o 'tests[\\/][^"]*\.Tests\.csproj' Program.sln | tr '\\' / | sed -E 's#(.*)/([^/]*)\.csproj#\1/bin/Debug/\2.dll#')
results="$(mktemp -d)"
status=0
after=()
for assembly in "${assemblies[@]}"; do
  # An assembly still running after ten minutes has hung, and one that ends without writing its results
  # has crashed (Mono's X11 driver can deadlock or fail when two threads pump window messages at once,
  # as the hosted controls' threads do): it is run again, up to three times in all.
  xml="$results/$(basename "$assembly").xml"
  for attempt in 1 2 3; do
    rc=0
    rm -f "$xml"
    timeout -k 30 600 xvfb-run -a mono "$runner" "$assembly" -noappdomain -xml "$xml" || rc=$?
    # Results written end the run: the tests passed or failed as the results say, whatever Mono does after them.
    if [ -s "$xml" ]; then break; fi
    echo "$(basename "$assembly"): hung or crashed (attempt $attempt)"
  done
  if [ ! -s "$xml" ]; then
    status=1
  elif [ "$rc" -ne 0 ]; then
    after+=("$(basename "$assembly"): exit code $rc after its results")
  fi
done
[ "${#after[@]}" -eq 0 ] || printf '%s\n' "${after[@]}"
python3 - "$results" <<'PY'
import glob, sys, xml.etree.ElementTree as ET
passed = failed = 0
for f in glob.glob(sys.argv[1] + "/*.xml"):
    for a in ET.parse(f).getroot().iter("assembly"):
        passed += int(a.get("passed", 0)); failed += int(a.get("failed", 0)) + int(a.get("errors", 0) or 0)
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed else 0)
PY
exit $status
