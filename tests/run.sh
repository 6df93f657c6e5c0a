#!/bin/bash
# Builds everything and runs all tests, one test class per test process: the Windows Forms state
# that Mono keeps between dialogs (file dialogs, disabled owners) is not carried from one class
# into the next. Needs DISPLAY and MariaDB (bash stubs/start-services.sh). Prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Screening.slnx -nologo -v q || exit 1
passed=0; failed=0; status=0
for class in $(grep -ho "public class [A-Za-z]*Tests\b" tests/*.cs | awk '{print $3}' | sort); do
  out=$(timeout 600 dotnet test tests/Tests.csproj --no-build --filter "FullyQualifiedName~ScreeningTests.$class" 2>&1)
  rc=$?
  # Each failing test's name, message and stack (up to the next test or the summary), then the summary.
  echo "$out" | awk '/^ *Failed [A-Za-z]/ { p = 1 } /^ *(Passed|Failed)!/ { p = 0; print } p' | head -200
  p=$(echo "$out" | grep -Eo 'Passed: *[0-9]+' | tail -1 | grep -Eo '[0-9]+'); f=$(echo "$out" | grep -Eo 'Failed: *[0-9]+' | tail -1 | grep -Eo '[0-9]+')
  passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
  if [ $rc -ne 0 ]; then status=1; [ -z "$f" ] && { echo "$class: no result (rc=$rc)"; failed=$((failed + 1)); }; fi
done
echo "$passed passed, $failed failed"
exit $status
