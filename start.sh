#!/bin/bash
# Builds the site and starts it: the SQL Server stand-in (stubs/SqlServer), mono-fastcgi-server4 and nginx,
# all on 127.0.0.1. Stops all three when it is stopped.
#   PORT      the site's port (default 8080)
#   SQL_PORT  the stand-in's port (default 14330)
#   FCGI_PORT the FastCGI port (default 9000)
#   DATA      data folder: database, logs, nginx files (default ./data; a new folder gets a new database)
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
PORT=${PORT:-8080}; SQL_PORT=${SQL_PORT:-14330}; FCGI_PORT=${FCGI_PORT:-9000}
DATA="$(mkdir -p "${DATA:-$ROOT/data}" && cd "${DATA:-$ROOT/data}" && pwd)"
WEB="$ROOT/web"
export SQL_PORT MONO_IOMAP=all

if [ -z "$NO_BUILD" ]; then
  dotnet build "$ROOT/AspxOS.csproj" -c Release -nologo -v q
  dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q
fi

pids=()
stop() { kill "${pids[@]}" 2>/dev/null; wait 2>/dev/null; }
trap 'stop; exit 0' INT TERM
trap stop EXIT

wait_port() { for i in $(seq 1 300); do (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.2; done; echo "port $1 did not open" >&2; exit 1; }

dotnet "$ROOT/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" "$SQL_PORT" "$DATA/AspxOS.db" --init "$WEB/App_Data/AspxOS.sql" >"$DATA/sql.log" 2>&1 &
pids+=($!)
wait_port "$SQL_PORT"

fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGI_PORT /logfile="$DATA/fcgi.log" >"$DATA/fcgi.out" 2>&1 &
pids+=($!)
wait_port "$FCGI_PORT"

mkdir -p "$DATA/nginx"
cat >"$DATA/nginx/nginx.conf" <<CONF
daemon off;
pid $DATA/nginx/nginx.pid;
error_log $DATA/nginx/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $DATA/nginx/body; fastcgi_temp_path $DATA/nginx/fcgi;
  proxy_temp_path $DATA/nginx/proxy; uwsgi_temp_path $DATA/nginx/uwsgi; scgi_temp_path $DATA/nginx/scgi;
  client_max_body_size 20m; client_body_buffer_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    root $WEB;
    index index.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_index index.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_param SERVER_NAME \$host;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
nginx -c "$DATA/nginx/nginx.conf" -p "$DATA/nginx" &
pids+=($!)
wait_port "$PORT"
echo "http://127.0.0.1:$PORT/"
wait
