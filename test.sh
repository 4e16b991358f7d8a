#!/usr/bin/env bash
# Builds the whole solution, then runs both test projects:
#   tests/CyneRex.Tests (net10.0) with dotnet test,
#   tests/CyneRex.Desktop.Tests (net48) with xunit's console runner under Mono and Xvfb.
# Ends with one line "tests: N passed, N failed"; exits non-zero when anything fails.
set -uo pipefail
cd "$(dirname "$0")"
CONFIG=${CONFIG:-Release}

dotnet build CyneRex.sln -c "$CONFIG" -nologo -v q || exit 1

status=0
net_out=$(mktemp)
dotnet test tests/CyneRex.Tests -c "$CONFIG" --no-build -nologo 2>&1 | tee "$net_out" || status=1

packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
desk_out=$(mktemp)
# One Mono process per test folder (namespace): Mono 6.8 has crashed with some parts' tests in one process.
for dir in tests/CyneRex.Desktop.Tests/*/; do
  part=$(basename "$dir")
  case "$part" in bin|obj) continue ;; esac
  xvfb-run -a mono "$runner" tests/CyneRex.Desktop.Tests/bin/$CONFIG/net48/CyneRex.Desktop.Tests.dll -noshadow \
    -namespace "CyneRex.Desktop.Tests.$part" 2>&1 | tee -a "$desk_out" || status=1
done

count() { grep -oE "$1:? +[0-9]+" "$2" | grep -oE '[0-9]+' | awk '{s+=$1} END {print s+0}'; }
net_total=$(count Total "$net_out"); net_failed=$(count Failed "$net_out")
desk_total=$(count Total "$desk_out"); desk_failed=$(( $(count Failed "$desk_out") + $(count Errors "$desk_out") ))
total=$(( ${net_total:-0} + ${desk_total:-0} )); failed=$(( ${net_failed:-0} + ${desk_failed:-0} ))
if [ "$total" -eq 0 ]; then status=1; fi
echo "tests: $(( total - failed )) passed, $failed failed"
exit $status
