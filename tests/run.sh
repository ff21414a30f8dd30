#!/usr/bin/env bash
# Starts the test database, builds the library, the example and the tests, runs every test under
# Mono and Xvfb, and ends with a plain "N passed, N failed" line.
set -u
cd "$(dirname "$0")/.."
bash tests/db-setup.sh || exit 1
dotnet build example/HierarchyExample.csproj -c Release -nologo -v q || exit 1
dotnet build tests/Hierarchy.Tests/Hierarchy.Tests.csproj -c Release -nologo -v q || exit 1
runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=tests/Hierarchy.Tests/bin/Release/net48
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" "$out/Hierarchy.Tests.dll" -parallel none -xml "$out/results.xml" "$@"
rc=$?
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    print(f"{a.get('passed')} passed, {a.get('failed')} failed")
except Exception:
    print("0 passed, 1 failed")
PY
exit $rc
