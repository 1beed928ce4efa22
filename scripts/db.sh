#!/bin/bash
# Starts the local PostgreSQL cluster (as Debian's postgresql package sets it up), creates the
# role and database "infra" and loads the schema of Infra.Helper's stored procedures.
set -euo pipefail
cd "$(dirname "$0")/.."
ver=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$ver" main start 2>/dev/null || true
until pg_isready -q -h 127.0.0.1; do sleep 1; done
su postgres -c "psql -q -tc \"SELECT 1 FROM pg_roles WHERE rolname = 'infra'\" | grep -q 1 || psql -q -c \"CREATE ROLE infra LOGIN PASSWORD 'infra'\""
su postgres -c "psql -q -tc \"SELECT 1 FROM pg_database WHERE datname = 'infra'\" | grep -q 1 || createdb -O infra infra"
PGPASSWORD=infra psql -q -h 127.0.0.1 -U infra -d infra -v ON_ERROR_STOP=1 -f 001_InfraHelper/sql/schema.sql
