#!/bin/bash
# Stops what scripts/start.sh started in the run folder (RUN_DIR, default ./run), by the process ids it wrote.
cd "$(dirname "$0")/.."
RUN_DIR=${RUN_DIR:-run}
for f in "$RUN_DIR"/pids/*.pid; do
    [ -e "$f" ] || continue
    pid=$(cat "$f")
    # each was started in its own session: end the group (nginx's workers too), then the process
    kill -TERM -- "-$pid" 2>/dev/null || kill -TERM "$pid" 2>/dev/null
    for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    kill -0 "$pid" 2>/dev/null && kill -KILL -- "-$pid" 2>/dev/null
    rm -f "$f"
done
exit 0
