#!/usr/bin/env bash
# Builds Program.sln and the tests, runs the tests under Mono (in Xvfb, for the forms) and prints "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Program.sln -nologo -v q
dotnet build tests/Program.Tests/Program.Tests.csproj -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
result=tests/Program.Tests/bin/results.xml
rm -f "$result"
# The runner runs from the tests' folder, so Application.StartupPath is a program folder (Beep\, Templates\ …);
# libptymodemlines.so lets Mono open the DPG stand-in's pseudo-terminal as a serial port.
cp "$runner" "$runner.config" tests/Program.Tests/bin/
MONO_IOMAP=all LD_PRELOAD="$PWD/out/libptymodemlines.so" xvfb-run -a mono tests/Program.Tests/bin/xunit.console.exe tests/Program.Tests/bin/Program.Tests.dll -noshadow -xml "$result" || true
python3 - "$result" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
total, failed, errors = int(a.get("total")), int(a.get("failed")), int(a.get("errors"))
passed = int(a.get("passed"))
print("%d passed, %d failed" % (passed, failed + errors))
sys.exit(1 if failed or errors or total == 0 else 0)
PY
