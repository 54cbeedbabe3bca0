#!/usr/bin/env bash
# Installs what is missing (Mono from Debian's packages), builds the program and runs its tests.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel >/dev/null
fi
dotnet build src/GARDENOR/GARDENOR.csproj -nologo -v:q
log=$(mktemp)
set +e
dotnet test tests/GARDENOR.Tests/GARDENOR.Tests.csproj -nologo 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | grep -oE '[0-9]+' | tail -1)
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | grep -oE '[0-9]+' | tail -1)
rm -f "$log"
echo "${passed:-0} passed, ${failed:-0} failed"
if [ "$rc" -ne 0 ] || [ "${passed:-0}" -eq 0 ]; then
    exit 1
fi
