#!/bin/bash
# Sets up, builds the whole solution and runs every test (the tests start their own servers).
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
export MONO_IOMAP=all
dotnet build MyMusic.slnx -nologo -v q
log=$(mktemp)
set +e
dotnet test MyMusic.slnx --no-build -nologo -v q --logger "console;verbosity=normal" | tee "$log"
status=${PIPESTATUS[0]}
set -e
awk '$1 == "Passed:" && NF == 2 { p += $2 } $1 == "Failed:" && NF == 2 { f += $2 }
     END { printf "tests: %d passed, %d failed\n", p, f }' "$log"
rm -f "$log"
exit $status
