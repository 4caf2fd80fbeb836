#!/usr/bin/env bash
# Starts the database stand-in on this machine (MariaDB, the system's service), creates the
# program's database and its user, sets sql_mode ORACLE and builds the schema from the database
# scripts of the update job (FDVDBScripts/Scripts, the files that the DBScript resources
# link) and db/schema.sql (what Oracle has built in). Runs as root (the service and the
# unix-socket login of root); running it again does no harm.
#   Database dravoria (cStartData's default DatabaseAlias), user dravoria, password dravoria.
#   The program and the tests reach it through ODBC: DBProviderType=ODBC DBProvider="MariaDB Unicode".
# The database keeps (as its comment) a checksum of the texts it was built from; when a text has
# changed since, the database is made again from scratch (in dravoria_new, whose tables then take
# the old ones' place in one step). A statement that fails prints its error and the rest goes on;
# the exit status stays 0 (but for old tables that open transactions hold for minutes).
# It also makes the database dravoria_upd, empty but for db/schema.sql (kept the same way), for the
# tests of the update job (DatabaseUpdateTests), which build the schema there through the job.
set -euo pipefail
cd "$(dirname "$0")"
DB=dravoria
UPD=dravoria_upd
SCRIPTS=../FDVDBScripts/Scripts
# The scripts in the order the update job (cJTDBUpdate.UpdateISYDravoRiaDBFromRes) runs them: the
# sequences, the tables, the packages, the views, the functions, the default data; the setup data
# (an XML data set) comes last.
SCRIPTS_RUN="jt_seq jt_setuptabs_tab jt_kodetabs_tab jt_lobtabs_tab jt_datatabs_tab jt_datatabs_ind isye_tabeller jt_analysemodul InitiativeModule jt_pkhd jt_pkbd ISYHelpFunctions_spec ISYHelpFunctions_body ISYFakt_spec ISYFakt_body jt_views db_functions leacodes_util_spec leacodes_util_body isydravoriadefaultdata"
SETUP=isydravoriasetup.xml

# Oracle's unquoted names are the same in any case (the code writes OBJID_SEQ, T218PERS_PRIS_HIST
# ...): the server keeps table and sequence names in small letters, from its next start on. A
# server that runs without it and holds no database of the program yet (started by its install)
# is restarted; one that holds it is left running.
CNF=/etc/mysql/mariadb.conf.d/90-dravoria.cnf
[ -f "$CNF" ] || printf '[mysqld]\nlower_case_table_names = 1\n' > "$CNF"

# The file folders that the setup data's jtparameters name (ImageDBPath, DocumentDBPath,
# InvoiceFileLocation, VismaEDIPath, FakturaSti).
mkdir -p /var/lib/dravoria/images /var/lib/dravoria/documents /var/lib/dravoria/invoices /var/lib/dravoria/visma /var/lib/dravoria/bilag

# One run at a time on this machine.
exec 9>/tmp/dravoria-start.lock
flock 9

# (The server is started without the lock's descriptor, nor a caller's lock on descriptor 8, or it
# would hold the lock while it runs.)
start_server() {
  service mariadb start >/dev/null 2>&1 9>&- 8>&- || {
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mariadbd-safe >/dev/null 2>&1 9>&- 8>&- &)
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
CREATE USER IF NOT EXISTS '$DB'@'localhost' IDENTIFIED BY '$DB';
-- The log-on upper-cases the user name, as Oracle takes it in any case.
CREATE USER IF NOT EXISTS '${DB^^}'@'localhost' IDENTIFIED BY '$DB';
-- The owner grants on its objects to the roles (the update job's GRANT ... TO JT_HJELP and the
-- grants of isy_roller_tabeller).
GRANT ALL PRIVILEGES ON $DB.* TO '$DB'@'localhost' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON $UPD.* TO '$DB'@'localhost' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON $DB.* TO '${DB^^}'@'localhost' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON $UPD.* TO '${DB^^}'@'localhost' WITH GRANT OPTION;
CREATE ROLE IF NOT EXISTS JT_HJELP;
-- The owner grants the roles to the users (UpdateDBPriv), as the roles' maker does in Oracle.
GRANT JT_HJELP TO '$DB'@'localhost', '${DB^^}'@'localhost' WITH ADMIN OPTION;
-- The owner's own row in Brukere revokes its roles by its name and grants them again
-- (UpdatePrivileges), which MariaDB takes for the role of that name, as the users that the program
-- makes hold their roles (grant_create_session): the owner holds the roles so as well (below) and
-- keeps its own, with the admin option.
CREATE ROLE IF NOT EXISTS ${DB^^};
-- The owner makes the program's users (the admin's new user), as the install lets it in Oracle.
GRANT CREATE USER ON *.* TO '$DB'@'localhost', '${DB^^}'@'localhost';
SQL
# Oracle makes all the roles granted to a user active at its log-on, MariaDB only the user's
# default role, which only the writers of the mysql database set for another user. The owner's
# "grant create session to X" (a new user's privilege to log on) calls this (DatabaseProvider's
# TranslateCreateUser): X gets a role of its own name as its default role, and the roles granted
# to X by name then go to that role. The owner's "drop user X" (Slett of a user) calls
# sys.drop_user, which drops X's role with it, as Oracle's drop user leaves nothing of X behind.
mariadb <<'SQL'
SET sql_mode = 'ORACLE';
DELIMITER $$
CREATE OR REPLACE PROCEDURE sys.grant_create_session(p_user VARCHAR2) SQL SECURITY DEFINER
AS
  s_user VARCHAR2(200) := '"' || REPLACE(p_user, '"', '""') || '"';
BEGIN
  EXECUTE IMMEDIATE 'CREATE ROLE ' || s_user;
  EXECUTE IMMEDIATE 'GRANT ' || s_user || ' TO ' || s_user || '@''%''';
  EXECUTE IMMEDIATE 'SET DEFAULT ROLE ' || s_user || ' FOR ' || s_user || '@''%''';
END;
$$
CREATE OR REPLACE PROCEDURE sys.drop_user(p_user VARCHAR2) SQL SECURITY DEFINER
AS
  s_user VARCHAR2(200) := '"' || REPLACE(p_user, '"', '""') || '"';
BEGIN
  EXECUTE IMMEDIATE 'DROP USER ' || s_user || '@''%''';
  EXECUTE IMMEDIATE 'DROP ROLE IF EXISTS ' || s_user;
END;
$$
DELIMITER ;
GRANT EXECUTE ON PROCEDURE sys.grant_create_session TO 'dravoria'@'localhost', 'DRAVORIA'@'localhost';
GRANT EXECUTE ON PROCEDURE sys.drop_user TO 'dravoria'@'localhost', 'DRAVORIA'@'localhost';
SQL
# MariaDB grants execute on a package body, a function or a procedure by its kind, Oracle on the
# name: the owner's "grant execute on P to R" (isy_roller_tabeller's) calls this (DatabaseProvider's
# TranslateCreateUser) with its database, which grants on P's kind there (a package body if none).
mariadb <<'SQL'
SET sql_mode = 'ORACLE';
DELIMITER $$
CREATE OR REPLACE PROCEDURE sys.grant_execute(p_db VARCHAR2, p_name VARCHAR2, p_role VARCHAR2) SQL SECURITY DEFINER
AS
  s_type VARCHAR2(20);
BEGIN
  SELECT NVL(MAX(routine_type), 'PACKAGE BODY') INTO s_type FROM information_schema.routines WHERE routine_schema = p_db AND routine_name = p_name;
  EXECUTE IMMEDIATE 'GRANT EXECUTE ON ' || s_type || ' "' || p_db || '"."' || p_name || '" TO ' || p_role;
END;
$$
DELIMITER ;
GRANT EXECUTE ON PROCEDURE sys.grant_execute TO 'dravoria'@'localhost', 'DRAVORIA'@'localhost';
SQL

# Runs a file of statements in a database; prints each failing statement's error with the file's
# name.
run() {
  local err
  err=$(mariadb --force --local-infile=1 "$1" < "$2" 2>&1 >/dev/null) || true
  [ -z "$err" ] || sed "s|^|db/start.sh: $(basename "${3:-$2}"): |" <<<"$err" >&2
}

# A script of PL/SQL units (packages, functions: a line "/" ends each, as the update job reads
# them) goes to the client with "/" as the end of a statement; its package specs are replaced
# ("create package" of the job's text becomes "create or replace package").
plsql() { grep -qx / "$1"; }
run_plsql() {
  run "$1" <(echo 'DELIMITER $$'; sed -e 's|^/$|$$|' -e 's/^create package /create or replace package /I' "$2") "$2"
}

# The rows of each table of database $1 that the setup data set $2 holds (its rows are elements
# named as their table, their columns elements named as the columns).
load_setup() {
  local t tag
  for t in $(mariadb -N -e "SELECT table_name FROM information_schema.tables WHERE table_schema = '$1' AND table_type = 'BASE TABLE'"); do
    tag=$(grep -o -i -m1 "<$t>" "$2" || true)
    [ -z "$tag" ] || run "$1" <(printf "LOAD XML LOCAL INFILE '%s' INTO TABLE %s ROWS IDENTIFIED BY '%s';\n" "$(realpath "$2")" "$t" "$tag")
  done
}

# The tables and sequences of database $1, each as "$1.name TO $2.name", joined by commas.
moves() {
  mariadb -N -e "SET SESSION group_concat_max_len = 1048576; SELECT GROUP_CONCAT(CONCAT('$1.', table_name, ' TO $2.', table_name) SEPARATOR ', ') FROM information_schema.tables WHERE table_schema = '$1' AND table_type IN ('BASE TABLE', 'SEQUENCE')" | sed 's/^NULL$//'
}

SUM=$(cat start.sh schema.sql $(for s in $SCRIPTS_RUN; do echo "$SCRIPTS/$s.sql"; done) "$SCRIPTS/jt_rle.sql" "$SCRIPTS/$SETUP" | sha256sum | cut -c1-64)
if [ "$(mariadb -N -e "SELECT schema_comment FROM information_schema.schemata WHERE schema_name = '$DB'")" != "$SUM" ]; then
  # Made whole in ${DB}_new, then its tables and sequences take the place of the old ones in one
  # step (the tests of others may be running on the database meanwhile), and the views and
  # routines (schema.sql's and the scripts' PL/SQL units, which stay in their database) are made
  # again over them.
  mariadb -e "DROP DATABASE IF EXISTS ${DB}_new; CREATE DATABASE ${DB}_new; DROP DATABASE IF EXISTS ${DB}_old; CREATE DATABASE ${DB}_old; CREATE DATABASE IF NOT EXISTS $DB;"
  run "${DB}_new" schema.sql
  for s in $SCRIPTS_RUN; do [ "$s" = jt_views ] || plsql "$SCRIPTS/$s.sql" || run "${DB}_new" "$SCRIPTS/$s.sql"; done
  load_setup "${DB}_new" "$SCRIPTS/$SETUP"
  # The roles that the update job's roles script (jt_rle) makes, and those that the setup data grants to.
  for r in $(sed -n 's/^create role \([a-z_0-9]*\);$/\1/Ip' "$SCRIPTS/jt_rle.sql") $(mariadb -N -e "SELECT DISTINCT rolle_navn FROM ${DB}_new.isy_roller_tabeller" 2>/dev/null || true); do
    mariadb -e "CREATE ROLE IF NOT EXISTS \`$r\`; GRANT \`$r\` TO '$DB'@'localhost', '${DB^^}'@'localhost' WITH ADMIN OPTION; GRANT \`$r\` TO ${DB^^}"
  done
  old=$(moves "$DB" "${DB}_old"); new=$(moves "${DB}_new" "$DB")
  for v in $(mariadb -N -e "SELECT table_name FROM information_schema.views WHERE table_schema = '$DB'"); do
    mariadb "$DB" -e "DROP VIEW IF EXISTS $v"
  done
  # A test's open transaction on an old table holds the rename back, and while the rename waits,
  # that test's next statement waits behind it: each try gives up after a while, so the test goes
  # on and ends its transaction, and the next try takes place.
  for i in $(seq 1 40); do
    [ -z "$old$new" ] || mariadb -e "SET SESSION lock_wait_timeout = 10; RENAME TABLE ${old}${old:+${new:+, }}${new}" 2>/dev/null && break
    [ "$i" -lt 40 ] || { echo "db/start.sh: the tables could not be renamed (held by open transactions)" >&2; exit 1; }
    sleep 2
  done
  run "$DB" schema.sql
  for s in $SCRIPTS_RUN; do
    if plsql "$SCRIPTS/$s.sql"; then run_plsql "$DB" "$SCRIPTS/$s.sql"; elif [ "$s" = jt_views ]; then run "$DB" "$SCRIPTS/$s.sql"; fi
  done
  # The roles' grants on the tables, isy_roller_tabeller's, given by the owner as the update job's
  # ExecuteGrants gives them (execute on the package body, function or procedure of the name, as
  # DatabaseProvider's TranslateCreateUser turns it).
  err=$(mariadb -N "$DB" -e "SELECT CONCAT('GRANT ', rettighet, CASE WHEN felt_navn = 'NULL' THEN '' ELSE CONCAT(' (', felt_navn, ')') END, ' ON ', CASE rettighet WHEN 'EXECUTE' THEN CONCAT(COALESCE((SELECT MAX(routine_type) FROM information_schema.routines WHERE routine_schema = DATABASE() AND routine_name = tabell_navn), 'PACKAGE BODY'), ' ') ELSE '' END, tabell_navn, ' TO ', rolle_navn, ';') FROM isy_roller_tabeller" | mariadb --force -u "$DB" -p"$DB" "$DB" 2>&1 >/dev/null) || true
  [ -z "$err" ] || sed "s|^|db/start.sh: isy_roller_tabeller: |" <<<"$err" >&2
  # The update job's grants on the sequences (jt_seq's, which UpdateSequences and CreateIDSequences
  # give again as they make them) to JT_HJELP, select as DatabaseProvider's TranslateCreateUser
  # turns it: select, insert (MariaDB's next value of a sequence).
  err=$(for s in $(sed -n 's/^GRANT SELECT ON \(.*\) TO JT_HJELP;$/\1/p' "$SCRIPTS/jt_seq.sql"); do echo "GRANT SELECT, INSERT ON $s TO JT_HJELP;"; done | mariadb --force -u "$DB" -p"$DB" "$DB" 2>&1 >/dev/null) || true
  [ -z "$err" ] || sed "s|^|db/start.sh: sequences: |" <<<"$err" >&2
  # The stored files are named by the ids, which start again with the new database.
  find /var/lib/dravoria -mindepth 2 -delete
  mariadb -e "DROP DATABASE ${DB}_new; DROP DATABASE ${DB}_old; ALTER DATABASE $DB COMMENT '$SUM'"
fi
SUM=$(cat start.sh schema.sql | sha256sum | cut -c1-64)
if [ "$(mariadb -N -e "SELECT schema_comment FROM information_schema.schemata WHERE schema_name = '$UPD'")" != "$SUM" ]; then
  mariadb -e "DROP DATABASE IF EXISTS $UPD; CREATE DATABASE $UPD;"
  run "$UPD" schema.sql
  mariadb -e "ALTER DATABASE $UPD COMMENT '$SUM'"
fi
