#!/usr/bin/env bash
# The test command: starts a PostgreSQL cluster of its own on a free port and the SQL Server
# stand-in (stubs/SqlServer) on another, against a database of that cluster; runs `dotnet test`
# with their connection strings in BACKEND_PG, BACKEND_MSSQL and BACKEND_MSSQL_PG (the stand-in's
# PostgreSQL database); and stops both after, whatever the result.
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
    [ -n "${STANDIN_PID:-}" ] && kill "$STANDIN_PID" 2>/dev/null
    as_pg pg_ctl -D "$PGDIR/data" -m fast stop >/dev/null 2>&1
    rm -rf "$PGDIR"
}
trap cleanup EXIT

as_pg initdb -D "$PGDIR/data" -U postgres -A trust >/dev/null || exit 1
as_pg pg_ctl -D "$PGDIR/data" -l "$PGDIR/log" -w \
    -o "-p $PGPORT -k $PGDIR -c listen_addresses=127.0.0.1" start >/dev/null || { cat "$PGDIR/log"; exit 1; }
export BACKEND_PG="Host=127.0.0.1;Port=$PGPORT;Username=postgres;Database=postgres"
export BACKEND_MSSQL_PG="Host=127.0.0.1;Port=$PGPORT;Username=postgres;Database=backend_mssql"
psql -q -h 127.0.0.1 -p "$PGPORT" -U postgres -c "create database backend_mssql" || exit 1

MSPORT=$(free_port)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$MSPORT" "$BACKEND_MSSQL_PG" >"$PGDIR/standin.log" 2>&1 &
STANDIN_PID=$!
for _ in $(seq 100); do (echo >"/dev/tcp/127.0.0.1/$MSPORT") 2>/dev/null && break; sleep 0.2; done
(echo >"/dev/tcp/127.0.0.1/$MSPORT") 2>/dev/null || { cat "$PGDIR/standin.log"; exit 1; }
export BACKEND_MSSQL="Data Source=127.0.0.1,$MSPORT;User ID=sa;Password=stand-in;Encrypt=false"

dotnet test BackEnd.sln --no-build -nologo
