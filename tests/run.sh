#!/usr/bin/env bash
# Builds the whole solution, runs the xunit project and every tests/*/run.sh script,
# and ends with one line "N passed, N failed".
cd "$(dirname "$0")/.."
passed=0; failed=0; status=0
dotnet build Backend.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
out=$(mktemp)
dotnet test tests/Backend.Tests --no-build -nologo 2>&1 | tee "$out"
[ "${PIPESTATUS[0]}" -eq 0 ] || status=1
p=$(grep -oE 'Passed: +[0-9]+' "$out" | grep -oE '[0-9]+' | tail -1); f=$(grep -oE 'Failed: +[0-9]+' "$out" | grep -oE '[0-9]+' | tail -1)
passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
for script in tests/*/run.sh; do
  [ -f "$script" ] || continue
  bash "$script" 2>&1 | tee "$out"
  [ "${PIPESTATUS[0]}" -eq 0 ] || status=1
  line=$(grep -E '^[0-9]+ passed, [0-9]+ failed' "$out" | tail -1)
  passed=$((passed + $(echo "$line" | grep -oE '^[0-9]+' || echo 0)))
  failed=$((failed + $(echo "$line" | sed -E 's/^[0-9]+ passed, ([0-9]+) failed.*/\1/' | grep -E '^[0-9]+$' || echo 1)))
done
rm -f "$out"
[ "$failed" -eq 0 ] || status=1
echo "$passed passed, $failed failed"
exit $status
