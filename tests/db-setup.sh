#!/usr/bin/env bash
# Starts a private PostgreSQL on 127.0.0.1:5433 (run as root; the server runs as the postgres user),
# creates the role, database and table that the database tests read, and writes the ODBC
# connection string to /tmp/hierarchy-pg/odbc.txt. Running it again keeps a server that is up.
set -eu
dir=/tmp/hierarchy-pg
port=5433
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
as_pg() { su postgres -s /bin/sh -c "$*"; }
if ! "$bin/pg_isready" -q -h 127.0.0.1 -p $port; then
  rm -rf $dir && mkdir -p $dir && chown postgres:postgres $dir
  as_pg "$bin/initdb -D $dir/data -U postgres -A trust --auth-host=scram-sha-256 -E UTF8" >/dev/null
  as_pg "$bin/pg_ctl -D $dir/data -l $dir/log -w -o '-p $port -k $dir -c listen_addresses=127.0.0.1' start" >/dev/null
fi
as_pg "$bin/psql -q -h $dir -p $port -U postgres -v ON_ERROR_STOP=1" <<'SQL'
SET client_min_messages = warning;
DROP DATABASE IF EXISTS hierarchy WITH (FORCE);
DROP ROLE IF EXISTS hierarchy;
CREATE ROLE hierarchy LOGIN PASSWORD 'hierarchy';
CREATE DATABASE hierarchy OWNER hierarchy;
\c hierarchy
SET ROLE hierarchy;
CREATE TABLE org (id int PRIMARY KEY, parent_id int, title varchar(40), code varchar(20), tip varchar(40));
INSERT INTO org VALUES (1, NULL, 'CEO', 'ceo', 'Runs the company'), (2, 1, 'CTO', 'cto', NULL),
  (3, 2, 'DEV', 'dev', NULL), (4, 2, 'OPS', 'ops', NULL), (5, 1, 'CFO', 'cfo', NULL),
  (6, 5, 'ACC', 'acc', NULL), (7, 1, 'HR', 'hr', NULL);
SQL
echo "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=$port;Database=hierarchy;Uid=hierarchy;Pwd=hierarchy;" > $dir/odbc.txt
chmod 644 $dir/odbc.txt
echo "PostgreSQL ready on 127.0.0.1:$port"
