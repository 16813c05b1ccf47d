#!/usr/bin/env bash
# Готовит машину и БД, собирает и запускает тесты; последняя строка - "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/prepare.sh

runner=$(find ~/.nuget/packages/xunit.runner.console -name xunit.console.exe -path '*net48*' | head -n 1)
set +e
xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -parallel none | tee /tmp/xunit.out
status=${PIPESTATUS[0]}
set -e
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/xunit.out | tail -n 1 |
    { read -r total errors failed skipped; echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"; }
exit "$status"
