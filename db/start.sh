#!/usr/bin/env bash
# Starts the database stand-in on this machine (MariaDB, the system's service), creates the
# program's database and its user, sets sql_mode ORACLE and loads db/schema.sql. Runs as root
# (the service and the unix-socket login of root); running it again does no harm.
#   Database dravoria (cStartData's default DatabaseAlias), user dravoria, password dravoria.
#   The program and the tests reach it through ODBC: DBProviderType=ODBC DBProvider="MariaDB Unicode".
set -euo pipefail
cd "$(dirname "$0")"
DB=dravoria

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || {
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mariadbd-safe >/dev/null 2>&1 &)
  }
  for i in $(seq 1 60); do
    mariadb-admin ping --silent >/dev/null 2>&1 && break
    sleep 0.5
  done
fi
mariadb-admin ping --silent >/dev/null

mariadb <<SQL
SET GLOBAL sql_mode = 'ORACLE';
CREATE DATABASE IF NOT EXISTS $DB;
CREATE USER IF NOT EXISTS '$DB'@'localhost' IDENTIFIED BY '$DB';
GRANT ALL PRIVILEGES ON $DB.* TO '$DB'@'localhost';
SQL
for f in schema.sql schema-*.sql; do mariadb "$DB" < "$f"; done
