#!/usr/bin/env bash
# Builds, lays out the site in run/site (the processor DLL in run/site/bin, where MessagingDLLs
# points), makes the database files in run/data from db/*.sql if they are missing, and starts
# nginx on 127.0.0.1:PORT, with fastcgi-mono-server4 behind it on 127.0.0.1:PORT+1. Devices POST to http://127.0.0.1:PORT/Message.ashx.
# Stop with: ./start.sh stop
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
run=$root/run
if [ "${1:-}" = stop ]; then
  nginx -p "$run" -c "$run/nginx.conf" -s stop 2>/dev/null || true
  kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
  exit 0
fi
port=${1:-8080}

dotnet build "$root/Backend.slnx" -c Release -v quiet -nologo
mkdir -p "$run/site/bin" "$run/data" "$run/logs"
cp "$root"/WeldaVia/site/* "$run/site/"
cp "$root"/WSMessaging/bin/Release/net48/*.dll "$root"/stubs/System.Data.SqlServerCe/bin/Release/net48/*.dll "$run/site/bin/"
for db in WS_DRS Management; do
  [ -f "$run/data/$db.sdf" ] || sqlite3 "$run/data/$db.sdf" ".read $root/db/$db.sql"
done

cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/logs/nginx-error.log;
events {}
http {
  access_log $run/logs/nginx-access.log;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
    root $run/site;
  }
}
CONF

cd "$run/site"
MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:. --socket=tcp:127.0.0.1:$((port + 1)) > "$run/logs/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/$((port + 1))) 2>/dev/null && break; sleep 0.2; done
nginx -p "$run" -c "$run/nginx.conf"
echo "Listening on http://127.0.0.1:$port/Message.ashx"
