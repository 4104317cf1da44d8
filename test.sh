#!/usr/bin/env bash
# The test command: starts a PostgreSQL cluster of its own on a free port, runs `dotnet test`
# with its connection string in BACKEND_PG, and stops the cluster after, whatever the result.
set -u
cd "$(dirname "$0")"

free_port() { python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }
# initdb and pg_ctl refuse to run as root: run them as the postgres user then.
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

dotnet build BackEnd.sln -nologo -v q || exit 1

PGDIR=$(mktemp -d /tmp/backend-pg.XXXXXX)
[ "$(id -u)" = 0 ] && chown postgres "$PGDIR"
PGPORT=$(free_port)
cleanup() {
    as_pg pg_ctl -D "$PGDIR/data" -m fast stop >/dev/null 2>&1
    rm -rf "$PGDIR"
}
trap cleanup EXIT

as_pg initdb -D "$PGDIR/data" -U postgres -A trust >/dev/null || exit 1
as_pg pg_ctl -D "$PGDIR/data" -l "$PGDIR/log" -w \
    -o "-p $PGPORT -k $PGDIR -c listen_addresses=127.0.0.1" start >/dev/null || { cat "$PGDIR/log"; exit 1; }
export BACKEND_PG="Host=127.0.0.1;Port=$PGPORT;Username=postgres;Database=postgres"

dotnet test BackEnd.sln --no-build -nologo
