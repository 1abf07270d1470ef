#!/usr/bin/env bash
# Starts a throw-away PostgreSQL in a temporary data folder on localhost, loads db/schema.sql and
# prints the connection string (for TEST_DATABASE). With "stop": stops it and removes the folder.
set -euo pipefail
cd "$(dirname "$0")"
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
port=${TEST_DATABASE_PORT:-54329}
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
if [ "${1:-}" = stop ]; then
    data=$(cat /tmp/test-database.folder)
    as_postgres "$bin/pg_ctl" -D "$data" -m fast stop >/dev/null
    rm -rf "$data" /tmp/test-database.folder
    exit 0
fi
data=$(mktemp -d /tmp/test-database.XXXXXX)
[ "$(id -u)" = 0 ] && chown postgres "$data"
as_postgres "$bin/initdb" -D "$data" -A trust -U postgres >/dev/null
as_postgres "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w -o "-p $port -k $data -c listen_addresses=localhost" start >/dev/null
"$bin/psql" -q -h localhost -p "$port" -U postgres -c "create database documents" >/dev/null
"$bin/psql" -q -v ON_ERROR_STOP=1 -h localhost -p "$port" -U postgres -d documents -f schema.sql >/dev/null
echo "$data" > /tmp/test-database.folder
echo "Host=localhost;Port=$port;Username=postgres;Database=documents"
