#!/usr/bin/env bash
# Builds everything and runs all tests. Installs what a fresh Debian machine lacks and starts
# MariaDB for the tests (a throwaway database per test run, user nortafen_test).
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/prereqs.sh
export MONO_IOMAP=all
dotnet build NortaFen.sln -nologo -v q
dotnet test tests/NortaFen.Tests/NortaFen.Tests.csproj --no-build -nologo -v q --logger "console;verbosity=normal"
