#!/bin/bash
# Starts MyMusic: installs what is missing, builds, deploys both sites into the run folder and starts
# the SQL Server stand-in, one fastcgi-mono-server4 per site and nginx in front of them.
# A previous run in the same folder is stopped first (scripts/stop.sh).
# Env: MYMUSIC_PORT (8080), APPSERVER_PORT (8081), SQL_PORT (1433), RUN_DIR (./run),
#      SQL_DATABASE (MyMusic), SQL_USER (sa), SQL_PASSWORD (MyMusic_2024), MYMUSIC_NO_BUILD=1 skips the build.
# Each start deploys fresh site files over the run's; the run's database, uploads, generated pages
# and a deployed web.config (the installer and Admin_Config rewrite it) stay.
set -e
cd "$(dirname "$0")/.."
SRC=$(pwd)
MYMUSIC_PORT=${MYMUSIC_PORT:-8080}
APPSERVER_PORT=${APPSERVER_PORT:-8081}
SQL_PORT=${SQL_PORT:-1433}
SQL_DATABASE=${SQL_DATABASE:-MyMusic}
SQL_USER=${SQL_USER:-sa}
SQL_PASSWORD=${SQL_PASSWORD:-MyMusic_2024}
RUN_DIR=${RUN_DIR:-$SRC/run}
mkdir -p "$RUN_DIR"
RUN_DIR=$(cd "$RUN_DIR" && pwd)
export RUN_DIR MONO_IOMAP=all

bash scripts/stop.sh
bash scripts/setup.sh
if [ "$MYMUSIC_NO_BUILD" != 1 ]; then
    for p in 004_MyMusic/MyMusic.csproj 001_AppServer/AppServer.csproj stubs/SqlServer/SqlServer.csproj; do
        flock /tmp/mymusic-build.lock dotnet build "$p" -nologo -v q
    done
fi

# deploy SITE BUILD_OUTPUT SOURCE_DIR...: site files (no code) over the run's copy, then bin/.
deploy() {
    local dest="$RUN_DIR/$1" out="$SRC/$2" ex=""
    shift 2
    mkdir -p "$dest/bin"
    [ -e "$dest/web.config" ] && ex="--exclude=./web.config --exclude=./Web.config"
    for d in "$@"; do
        tar -C "$SRC/$d" -cf - --exclude='*.cs' --exclude='*.csproj' --exclude=obj --exclude=bin $ex . | tar -C "$dest" -xf -
    done
    # a new web.config names the ports of this run, and UPLOADPATH as the site's own UploadFile folder
    # (absolute: Mono maps the code's backslashes in absolute paths only)
    [ -z "$ex" ] && [ -e "$dest/web.config" ] && sed -i "s#//127.0.0.1:8080#//127.0.0.1:$MYMUSIC_PORT#g; s#//127.0.0.1:8081#//127.0.0.1:$APPSERVER_PORT#g; s#\"UPLOADPATH\" value=\"UploadFile\"#\"UPLOADPATH\" value=\"$dest/UploadFile\"#" "$dest/web.config"
    cp "$out"/*.dll "$dest/bin/"
    cp "$out"/*.pdb "$dest/bin/" 2>/dev/null || true
}
deploy MyMusic 004_MyMusic/bin/Debug 004_MyMusic/src
deploy AppServer 001_AppServer/bin/Debug 001_AppServer/src/AppServer 001_AppServer/src/MyMusic/AppServer 001_AppServer/src/UploadFileWebService
mkdir -p "$RUN_DIR/sqlserver" "$RUN_DIR/data" "$RUN_DIR/logs" "$RUN_DIR/pids" "$RUN_DIR/nginx"
cp stubs/SqlServer/bin/Debug/SqlServer.exe* "$RUN_DIR/sqlserver/"
cp stubs/SqlServer/bin/Debug/*.dll "$RUN_DIR/sqlserver/" 2>/dev/null || true

# listening PORT: true when something accepts connections on 127.0.0.1:PORT.
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
for p in "$MYMUSIC_PORT" "$APPSERVER_PORT" "$SQL_PORT"; do
    listening "$p" && { echo "port $p is already in use: set MYMUSIC_PORT, APPSERVER_PORT or SQL_PORT" >&2; exit 1; }
done

# start NAME COMMAND...: runs it in its own session, output to logs/NAME.log, pid to pids/NAME.pid.
start() {
    local name=$1
    shift
    setsid "$@" </dev/null >"$RUN_DIR/logs/$name.log" 2>&1 &
    echo $! >"$RUN_DIR/pids/$name.pid"
}

start sqlserver mono "$RUN_DIR/sqlserver/SqlServer.exe" --port "$SQL_PORT" --db "$RUN_DIR/data/$SQL_DATABASE.db" \
    --database "$SQL_DATABASE" --user "$SQL_USER" --password "$SQL_PASSWORD" --schema "$SRC/004_MyMusic/src/App_Data/MyMusic.sql"
for site in MyMusic AppServer; do
    rm -f "$RUN_DIR/$site.sock"
    # no file watchers: Mono restarts a site when its web.config changes, and a request that comes in
    # during that restart is never answered; the sites rewrite their own web.config (installer, settings)
    start "$site" env MONO_MANAGED_WATCHER=disabled fastcgi-mono-server4 "/applications=/:$RUN_DIR/$site/" "/socket=unix:$RUN_DIR/$site.sock"
done

# nginx: every request of a site goes to its Mono host (the ASP.NET pipeline serves static files too).
user=""
[ "$(id -u)" = 0 ] && user="user root;"
cat >"$RUN_DIR/nginx/nginx.conf" <<EOF
$user
daemon off;
worker_processes 1;
pid $RUN_DIR/nginx/nginx.pid;
error_log $RUN_DIR/logs/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $RUN_DIR/logs/nginx-access.log;
    client_body_temp_path $RUN_DIR/nginx/body;
    fastcgi_temp_path $RUN_DIR/nginx/fastcgi;
    proxy_temp_path $RUN_DIR/nginx/proxy;
    uwsgi_temp_path $RUN_DIR/nginx/uwsgi;
    scgi_temp_path $RUN_DIR/nginx/scgi;
    client_max_body_size 200m;
    fastcgi_read_timeout 300s;
    fastcgi_buffers 16 16k;
    fastcgi_buffer_size 32k;
EOF
for s in "MyMusic $MYMUSIC_PORT" "AppServer $APPSERVER_PORT"; do
    set -- $s
    cat >>"$RUN_DIR/nginx/nginx.conf" <<EOF
    server {
        listen 127.0.0.1:$2;
        root $RUN_DIR/$1;
        location / {
            fastcgi_pass unix:$RUN_DIR/$1.sock;
            fastcgi_param QUERY_STRING \$query_string;
            fastcgi_param REQUEST_METHOD \$request_method;
            fastcgi_param CONTENT_TYPE \$content_type;
            fastcgi_param CONTENT_LENGTH \$content_length;
            fastcgi_param SCRIPT_NAME \$fastcgi_script_name;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_param REQUEST_URI \$request_uri;
            fastcgi_param DOCUMENT_URI \$document_uri;
            fastcgi_param DOCUMENT_ROOT \$document_root;
            fastcgi_param SERVER_PROTOCOL \$server_protocol;
            fastcgi_param GATEWAY_INTERFACE CGI/1.1;
            fastcgi_param SERVER_SOFTWARE nginx;
            fastcgi_param REMOTE_ADDR \$remote_addr;
            fastcgi_param REMOTE_PORT \$remote_port;
            fastcgi_param SERVER_ADDR \$server_addr;
            fastcgi_param SERVER_PORT \$server_port;
            fastcgi_param SERVER_NAME \$server_name;
        }
    }
EOF
done
echo "}" >>"$RUN_DIR/nginx/nginx.conf"
start nginx nginx -c "$RUN_DIR/nginx/nginx.conf" -p "$RUN_DIR/nginx" -e "$RUN_DIR/logs/nginx-error.log"

# Wait for the listeners.
for i in $(seq 1 100); do
    ok=1
    for p in "$MYMUSIC_PORT" "$APPSERVER_PORT"; do listening "$p" || ok=0; done
    for site in MyMusic AppServer; do [ -S "$RUN_DIR/$site.sock" ] || ok=0; done
    [ $ok = 1 ] && { kill -0 "$(cat "$RUN_DIR/pids/sqlserver.pid")" 2>/dev/null || break; listening "$SQL_PORT" && break; }
    sleep 0.2
done
for name in nginx MyMusic AppServer; do
    kill -0 "$(cat "$RUN_DIR/pids/$name.pid")" 2>/dev/null || { echo "$name did not start: see $RUN_DIR/logs/$name.log" >&2; bash scripts/stop.sh; exit 1; }
done
listening "$SQL_PORT" || { echo "the SQL Server stand-in did not start: see $RUN_DIR/logs/sqlserver.log" >&2; bash scripts/stop.sh; exit 1; }
echo "MyMusic:   http://127.0.0.1:$MYMUSIC_PORT/"
echo "AppServer: http://127.0.0.1:$APPSERVER_PORT/"
echo "SQL Server stand-in for the installer: server 127.0.0.1,$SQL_PORT  database $SQL_DATABASE  user $SQL_USER  password $SQL_PASSWORD"
echo "Run folder: $RUN_DIR (stop: bash scripts/stop.sh)"
