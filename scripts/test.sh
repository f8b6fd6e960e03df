#!/bin/bash
# Sets up, builds the whole solution and runs every test (the tests start their own servers).
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
export MONO_IOMAP=all
dotnet build MyMusic.slnx -nologo -v q
dotnet test MyMusic.slnx --no-build -nologo -v q --logger "console;verbosity=normal"
