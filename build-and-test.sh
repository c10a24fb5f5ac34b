#!/usr/bin/env bash
# Builds every part and runs the xunit tests under Mono (under Xvfb when no display is set).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build HmgWin.slnx -c Release -nologo -v q
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
run=(mono "$runner" tests/bin/Release/net48/MelriNo.Tests.dll -xml tests/bin/result.xml -parallel none)
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a "${run[@]}"); fi
status=0; "${run[@]}" || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/result.xml").getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $status
