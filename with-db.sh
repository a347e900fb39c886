#!/usr/bin/env bash
# Runs the command it is given beside a throwaway MariaDB server holding src/schema.sql,
# with MySettings__connectionstring pointed at it; exits with the command's code.
set -u
root=$(cd "$(dirname "$0")" && pwd)
port=3307
export PATH=$PATH:/usr/sbin
if ! command -v mariadbd >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server || exit 1
fi
data=$(mktemp -d)
mariadb-install-db --no-defaults --datadir="$data/db" --user=root --auth-root-authentication-method=normal >"$data/install.log" 2>&1 || { cat "$data/install.log"; exit 1; }
mariadbd --no-defaults --datadir="$data/db" --socket="$data/sock" --pid-file="$data/pid" --user=root \
  --bind-address=127.0.0.1 --port="$port" >"$data/server.log" 2>&1 &
server=$!
stop() { kill "$server" 2>/dev/null; wait "$server" 2>/dev/null; rm -rf "$data"; }
trap stop EXIT
for _ in $(seq 60); do
  mariadb-admin --no-defaults -S "$data/sock" -u root ping >/dev/null 2>&1 && break
  sleep 0.5
done
mariadb --no-defaults -S "$data/sock" -u root -e "CREATE DATABASE ecommerce" &&
  mariadb --no-defaults -S "$data/sock" -u root ecommerce <"$root/src/schema.sql" || { cat "$data/server.log"; exit 1; }
export MySettings__connectionstring="server=127.0.0.1;port=$port;database=ecommerce;user=root;password="
"$@"
