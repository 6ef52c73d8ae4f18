#!/bin/bash
# Serves the built site at http://127.0.0.1:$PORT/ (8080 by default) until stopped.
cd "$(dirname "$0")"
PORT=${PORT:-8080}
[ -f App_Data/Northwind.db ] || sqlite3 App_Data/Northwind.db <App_Data/Northwind.sql
sed "s|ROOT|$PWD|; s|PORT|$PORT|; s|FCGI|$((PORT + 1))|" nginx.conf >obj/nginx.conf
fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:$((PORT + 1)) &
trap "kill $!" EXIT
nginx -p obj/ -c nginx.conf
