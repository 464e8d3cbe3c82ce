#!/usr/bin/env bash
# Prepares the database of src/App.config: installs PostgreSQL from Debian when missing, starts
# its cluster, creates the role and the database, drops and recreates schema fentera and loads
# db/*.sql in name order. Safe to run again (the schema starts anew each time).
set -euo pipefail
cd "$(dirname "$0")/.."

conexao=$(grep -o 'name="FENTERA" connectionString="[^"]*"' src/App.config | sed 's/.*connectionString="//; s/"$//')
campo() { echo "$conexao" | tr ';' '\n' | grep -i "^$1=" | cut -d= -f2; }
DB=$(campo Database); ROLE=$(campo Username); SENHA=$(campo Password); PORTA=$(campo Port)

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q && apt-get install -y -q postgresql
fi
if [ -z "$(pg_lsclusters -h)" ]; then
  pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main
fi
read -r VERSAO CLUSTER _ <<<"$(pg_lsclusters -h | head -1)"
pg_ctlcluster "$VERSAO" "$CLUSTER" start >/dev/null 2>&1 || true
for _ in $(seq 30); do pg_isready -q -h 127.0.0.1 -p "$PORTA" && break; sleep 1; done

como_postgres() { runuser -u postgres -- psql -p "$PORTA" -v ON_ERROR_STOP=1 -qtAX "$@"; }
if [ -z "$(como_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = '$ROLE'")" ]; then
  como_postgres -c "CREATE ROLE $ROLE LOGIN PASSWORD '$SENHA'"
fi
if [ -z "$(como_postgres -c "SELECT 1 FROM pg_database WHERE datname = '$DB'")" ]; then
  como_postgres -c "CREATE DATABASE $DB OWNER $ROLE"
fi

export PGPASSWORD="$SENHA" PGOPTIONS="-c search_path=fentera -c client_min_messages=warning"
psql -h 127.0.0.1 -p "$PORTA" -U "$ROLE" -d "$DB" -v ON_ERROR_STOP=1 -q \
  -c "DROP SCHEMA IF EXISTS fentera CASCADE" -c "CREATE SCHEMA fentera"
for arquivo in db/*.sql; do
  psql -h 127.0.0.1 -p "$PORTA" -U "$ROLE" -d "$DB" -v ON_ERROR_STOP=1 -q -f "$arquivo"
done
echo "database $DB ready"
