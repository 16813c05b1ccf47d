#!/usr/bin/env bash
# Готовит машину и БД (aiis - пример банка без проблем) и запускает пример хоста.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/prepare.sh
if [ -n "${DISPLAY:-}" ]; then
    mono stubs/Host/bin/Release/net48/ceHost.exe
else
    xvfb-run -a mono stubs/Host/bin/Release/net48/ceHost.exe
fi
