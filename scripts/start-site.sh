#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:PORT/ (PORT from the first argument or $PORT, default 8080):
# fastcgi-mono-server4 serves the site root, nginx in front of it. Ctrl-C (or SIGTERM) stops both.
# SITE_ROOT may point at another copy of 002_NortaFenSiteSearch/src (the tests use a temp copy).
set -euo pipefail
cd "$(dirname "$0")/.."
PORT=${1:-${PORT:-8080}}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1000))}
source scripts/prereqs.sh
if [ -z "${SITE_ROOT:-}" ]; then
    SITE_ROOT=$PWD/002_NortaFenSiteSearch/src
    dotnet build 002_NortaFenSiteSearch/NortaFen.SiteSearch.csproj -nologo -v q
fi
export MONO_IOMAP=all
run=$(mktemp -d)
chmod 711 "$run"  # nginx workers (nobody when started as root) keep request bodies under it
cat > "$run/nginx.conf" <<CONF
daemon off;
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE_ROOT;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$SITE_ROOT" /socket=tcp:127.0.0.1:$FCGI_PORT >"$run/fastcgi.log" 2>&1 &
fcgi=$!
nginx -c "$run/nginx.conf" -p "$run" &
web=$!
stop() { kill $web $fcgi 2>/dev/null || true; wait $web $fcgi 2>/dev/null || true; rm -rf "$run"; }
trap stop EXIT
trap 'exit 0' INT TERM
echo "site: http://127.0.0.1:$PORT/ (root $SITE_ROOT)"
wait $web $fcgi
