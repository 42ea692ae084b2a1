#!/usr/bin/env bash
# Starts the example: the database stand-in with the example's goods, then the program under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/db.sh
PGPASSWORD=controllib psql -q -h localhost -U controllib -d controllib -v ON_ERROR_STOP=1 -f example/shop.sql
dotnet build example -v q -nologo
cd example/bin/Debug/net48
exec mono Example.exe
