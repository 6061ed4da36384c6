#!/bin/bash
# ./run.sh        builds and serves the site on http://127.0.0.1:8085/ until Ctrl-C, then stops all it started
# ./run.sh test   builds and runs the tests
# Both start a PostgreSQL cluster of their own on 127.0.0.1:55432 (in $WELBEZA_PGDATA, else /tmp/welbeza-pg),
# made with the data project's schema.sql on first use.
set -e
cd "$(dirname "$0")"
PG=/usr/lib/postgresql/15/bin
DATA=${WELBEZA_PGDATA:-/tmp/welbeza-pg}
SITE=$PWD/WELBEZA.WebAPI
RUN=$(mktemp -d)

stop() {
    trap - EXIT INT TERM
    kill $(jobs -p) 2> /dev/null || true
    wait
    runuser -u postgres -- $PG/pg_ctl -D "$DATA" -m fast stop > /dev/null
    rm -rf "$RUN"
}

if [ ! -f "$DATA/PG_VERSION" ]; then
    install -d -o postgres -m 700 "$DATA"
    runuser -u postgres -- $PG/initdb -A trust -U postgres -D "$DATA" > /dev/null
    NEW=1
fi
runuser -u postgres -- $PG/pg_ctl -D "$DATA" -o "-h 127.0.0.1 -p 55432 -k /tmp" -l "$DATA/log" -w start > /dev/null
trap stop EXIT INT TERM
if [ -n "$NEW" ]; then
    createdb -h 127.0.0.1 -p 55432 -U postgres welbeza
    psql -q -h 127.0.0.1 -p 55432 -U postgres -d welbeza -f WELBEZA.Data.EntityFramework/schema.sql
fi

if [ "$1" = test ]; then
    dotnet test
    exit
fi
dotnet build "$SITE"
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9085 &
nginx -c "$PWD/stubs/nginx.conf" -p "$RUN" &
echo "Serving http://127.0.0.1:8085/ (Ctrl-C stops)"
wait
