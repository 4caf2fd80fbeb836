#!/usr/bin/env bash
# Starts the database stand-in on this machine (MariaDB, the system's service), creates the
# program's database and its user, sets sql_mode ORACLE and loads db/schema.sql. Runs as root
# (the service and the unix-socket login of root); running it again does no harm.
#   Database dravoria (cStartData's default DatabaseAlias), user dravoria, password dravoria.
#   The program and the tests reach it through ODBC: DBProviderType=ODBC DBProvider="MariaDB Unicode".
set -euo pipefail
cd "$(dirname "$0")"
DB=dravoria

# Oracle's unquoted names are the same in any case (the code writes OBJID_SEQ, T218PERS_PRIS_HIST
# ...): the server keeps table and sequence names in small letters, from its next start on. A
# server that runs without it and holds no database of the program yet (started by its install)
# is restarted; one that holds it is left running.
CNF=/etc/mysql/mariadb.conf.d/90-dravoria.cnf
[ -f "$CNF" ] || printf '[mysqld]\nlower_case_table_names = 1\n' > "$CNF"

start_server() {
  service mariadb start >/dev/null 2>&1 || {
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mariadbd-safe >/dev/null 2>&1 &)
  }
  for i in $(seq 1 60); do
    mariadb-admin ping --silent >/dev/null 2>&1 && break
    sleep 0.5
  done
}
mariadb-admin ping --silent >/dev/null 2>&1 || start_server
if [ "$(mariadb -N -e 'SELECT @@lower_case_table_names')" != 1 ] && [ -z "$(mariadb -N -e "SHOW DATABASES LIKE '$DB'")" ]; then
  mariadb-admin shutdown
  start_server
fi
mariadb-admin ping --silent >/dev/null

mariadb <<SQL
SET GLOBAL sql_mode = 'ORACLE';
CREATE DATABASE IF NOT EXISTS $DB;
CREATE USER IF NOT EXISTS '$DB'@'localhost' IDENTIFIED BY '$DB';
GRANT ALL PRIVILEGES ON $DB.* TO '$DB'@'localhost';
-- The log-on upper-cases the user name, as Oracle takes it in any case.
CREATE USER IF NOT EXISTS '${DB^^}'@'localhost' IDENTIFIED BY '$DB';
GRANT ALL PRIVILEGES ON $DB.* TO '${DB^^}'@'localhost';
SQL
mariadb "$DB" < schema.sql
