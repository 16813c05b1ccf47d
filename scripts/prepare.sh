#!/usr/bin/env bash
# Ставит то, что нужно (пакеты Debian), запускает PostgreSQL, создаёт роль и БД ce и aiis заново, собирает решение.
set -euo pipefail
cd "$(dirname "$0")/.."

packages="mono-runtime mono-devel libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil libmono-system-drawing4.0-cil libgdiplus xvfb xauth postgresql"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi

cluster=$(pg_lsclusters -h | awk 'NR==1 {print $1" "$2}')
pg_ctlcluster $cluster start 2>/dev/null || true
until pg_isready -q -h localhost; do sleep 1; done

psql_su() { su postgres -c "psql -q -v ON_ERROR_STOP=1 $*"; }
psql_su "-c \"do \\\$\\\$ begin if not exists (select from pg_roles where rolname = 'wizard') then create role wizard login password 'wizard'; end if; end \\\$\\\$\""
for db in ce aiis; do
    psql_su "-c 'drop database if exists $db with (force)'"
    psql_su "-c 'create database $db owner wizard'"
    psql_su "-d $db -c 'alter schema public owner to wizard'"
done

export PGPASSWORD=wizard
psql -q -v ON_ERROR_STOP=1 -h localhost -U wizard -d aiis -f stubs/aiis/schema.sql -f stubs/aiis/data.sql

dotnet build ceConfigurationWizard.slnx -c Release -v q -nologo
mono stubs/Host/bin/Release/net48/ceHost.exe --create-schema
psql -q -v ON_ERROR_STOP=1 -h localhost -U wizard -d ce -f stubs/ce/seed.sql
