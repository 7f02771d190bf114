#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds every project and runs every test.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update && apt-get install -y mono-complete xvfb xauth
fi
dotnet build PDFPrintCSFM.slnx
export MONO_IOMAP=all
for tests in tests/*/bin/Debug/net48/*.Tests.dll; do
  xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe "$tests"
done
