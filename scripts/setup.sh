#!/bin/bash
# Installs the Debian packages MyMusic needs (Mono, its FastCGI host, nginx, GDI+, GB2312, SQLite).
# Idempotent: when every package is there it only checks and returns.
set -e
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light libgdiplus libmono-i18n4.0-all libsqlite3-0"
missing=""
for p in $PACKAGES; do
    dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q "install ok installed" || missing="$missing $p"
done
if [ -n "$missing" ]; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq
    apt-get install -y -qq $missing
fi
