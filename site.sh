#!/usr/bin/env bash
# Starts or stops the demo site: the SQL Server replacement (stubs/sqlserver), fastcgi-mono-server4
# serving 002's site folder, and nginx in front of it on 127.0.0.1:$PORT (8080 unless set).
#   bash site.sh start     builds, starts all three and waits until the album list answers
#   bash site.sh stop      stops them
set -eu
top=$(cd "$(dirname "$0")" && pwd)
site="$top/src/Bellarix.Silverlight.PhotoBrowser.DemoSite"
run="${PHOTOBROWSER_RUN:-/tmp/photobrowser-run}"
PORT="${PORT:-8080}"
FASTCGI_PORT="${FASTCGI_PORT:-9123}"
# The replacement listens on the port that Web.config's connection string names.
SQL_PORT=$(sed -n 's/.*Data Source=127\.0\.0\.1,\([0-9]*\).*/\1/p' "$site/Web.config")

stop() {
    for name in nginx fastcgi sqlserver; do
        if [ -f "$run/$name.pid" ]; then
            kill "$(cat "$run/$name.pid")" 2>/dev/null || true
            rm -f "$run/$name.pid"
        fi
    done
}

case "${1:-start}" in
stop) stop; exit 0 ;;
start) ;;
*) echo "usage: bash site.sh start|stop"; exit 2 ;;
esac

stop
mkdir -p "$run"
for project in "$top/src/Bellarix.Silverlight.PhotoBrowser" "$site" "$top/stubs/sqlserver" "$top/stubs/SilverlightHost"; do
    dotnet build "$project" -nologo -v q >"$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
done

dotnet "$top/stubs/sqlserver/bin/Debug/net10.0/SqlServerStandIn.dll" "$SQL_PORT" >"$run/sqlserver.log" 2>&1 &
echo $! >"$run/sqlserver.pid"

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"

cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    client_max_body_size 64m;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi_temp;
    server {
        listen 127.0.0.1:$PORT;
        root $site;
        location / {
            index Default.aspx;
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
nginx -c "$run/nginx.conf" -p "$run"

for i in $(seq 1 60); do
    if curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/Default.aspx" | grep -q 200; then
        echo "site: http://127.0.0.1:$PORT/ (stop: bash site.sh stop)"
        exit 0
    fi
    sleep 1
done
echo "site did not answer; logs in $run"
exit 1
