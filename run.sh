#!/usr/bin/env bash
# Installs what is missing, builds, and serves the site at http://127.0.0.1:8080/ with its MariaDB database.
#   bash run.sh start   start for use (the database is made if it is not there)
#   bash run.sh test    start on a fresh database, run the tests, stop
#   bash run.sh stop    stop the site and the database
set -eu
cd "$(dirname "$0")"
here=$PWD

install() {
    local packages="mono-devel mono-fastcgi-server4 nginx mariadb-server curl"
    if ! dpkg -s $packages >/dev/null 2>&1; then
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
    fi
}

stop() {
    [ -f /tmp/mttshop-nginx.pid ] && nginx -p "$here/" -c conf/nginx.conf -s stop 2>/dev/null || true
    [ -f /tmp/mttshop-fastcgi.pid ] && kill "$(cat /tmp/mttshop-fastcgi.pid)" 2>/dev/null || true
    rm -f /tmp/mttshop-fastcgi.pid
}

start() {
    install
    dotnet build lib
    service mariadb start
    if [ "$1" = fresh ] || ! mariadb -e 'USE mttshop' 2>/dev/null; then
        mariadb -e "DROP DATABASE IF EXISTS mttshop; CREATE DATABASE mttshop CHARACTER SET utf8mb4;
            CREATE USER IF NOT EXISTS mttshop IDENTIFIED BY 'mttshop'; GRANT ALL ON mttshop.* TO mttshop;"
        mariadb --default-character-set=utf8mb4 mttshop < db/schema.sql
    fi
    stop
    fastcgi-mono-server4 /applications=/:"$here/src/" /socket=tcp:127.0.0.1:9000 > /tmp/mttshop-fastcgi.log 2>&1 &
    echo $! > /tmp/mttshop-fastcgi.pid
    nginx -p "$here/" -c conf/nginx.conf
    for i in $(seq 120); do
        curl -sf -o /dev/null http://127.0.0.1:8080/admin/FrameMain.aspx && return
        sleep 1
    done
    echo "the site did not start: see /tmp/mttshop-fastcgi.log" >&2
    return 1
}

case "${1:-}" in
    start)
        start keep
        echo "http://127.0.0.1:8080/admin/FrameMain.aspx"
        ;;
    test)
        trap 'stop; service mariadb stop' EXIT
        start fresh
        dotnet test tests
        ;;
    stop)
        stop
        service mariadb stop
        ;;
    *)
        echo "usage: bash run.sh start|test|stop" >&2
        exit 2
        ;;
esac
