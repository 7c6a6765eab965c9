#!/bin/bash
# Starts the event server on this machine: MariaDB (own data folder, schema loaded on first
# start), fastcgi-mono-server4 serving the site, and nginx in front, all on 127.0.0.1.
# Settings: PORT (the site, default 8080; FastCGI takes PORT+1, MariaDB PORT+2) and
# DATA_DIR (default .data). Stops them all on Ctrl-C or TERM.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${PORT:-8080}
DATA_DIR=$(mkdir -p "${DATA_DIR:-.data}" && cd "${DATA_DIR:-.data}" && pwd)
FCGI_PORT=$((PORT + 1))
DB_PORT=$((PORT + 2))
DB_SOCKET=$DATA_DIR/mariadb.sock
RUN=$DATA_DIR/run
SITE=$DATA_DIR/site

dotnet build site/EventServer.csproj --nologo -v q >"$DATA_DIR/build.log" || { cat "$DATA_DIR/build.log"; exit 1; }
rm -rf "$SITE" "$RUN" && mkdir -p "$RUN" && cp -r out/site "$SITE"
sed -i "s/Port=[0-9]*;/Port=$DB_PORT;/" "$SITE/web.config"

trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT INT TERM

FIRST=
if [ ! -d "$DATA_DIR/db" ]; then
  mariadb-install-db --user="$(id -un)" --datadir="$DATA_DIR/db" >"$RUN/db-install.log" 2>&1
  FIRST=1
fi
mariadbd --user="$(id -un)" --datadir="$DATA_DIR/db" --socket="$DB_SOCKET" --port="$DB_PORT" \
  --bind-address=127.0.0.1 --lower-case-table-names=1 >"$RUN/mariadb.log" 2>&1 &
until mariadb-admin --socket="$DB_SOCKET" -u root ping >/dev/null 2>&1; do sleep 0.5; done
if [ -n "$FIRST" ]; then
  mariadb --socket="$DB_SOCKET" -u root <<SQL
CREATE DATABASE eventserver;
CREATE USER 'eventserver'@'localhost' IDENTIFIED BY 'eventserver';
GRANT ALL ON eventserver.* TO 'eventserver'@'localhost';
USE eventserver;
SOURCE $ROOT/site/schema.sql;
SQL
fi

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT \
  >"$RUN/fastcgi.log" 2>&1 &

cat >"$RUN/nginx.conf" <<CONF
daemon off;
$( [ "$(id -u)" = 0 ] && echo "user root;" )
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/client_body;
  fastcgi_temp_path $RUN/fastcgi_temp;
  proxy_temp_path $RUN/proxy_temp;
  uwsgi_temp_path $RUN/uwsgi_temp;
  scgi_temp_path $RUN/scgi_temp;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_index Default.aspx;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
nginx -c "$RUN/nginx.conf" -p "$RUN" &
echo "Event server: open http://127.0.0.1:$PORT/Default.aspx"
wait
