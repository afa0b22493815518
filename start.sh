#!/usr/bin/env bash
# Builds the library into site/bin, starts the SQL Server stand-in (stubs/sqlserver.py) on
# 127.0.0.1:1433 with its data in data/, and serves site/ in ASP.NET under Mono
# (fastcgi-mono-server4 behind nginx) at http://127.0.0.1:8080/. Ctrl-C stops all of it.
set -e
cd "$(dirname "$0")"
root=$(pwd)
dotnet build src
mkdir -p data
trap 'kill $(jobs -p) 2>/dev/null' EXIT
python3 stubs/sqlserver.py 1433 data &
fastcgi-mono-server4 /applications=/:"$root/site/" /socket=tcp:127.0.0.1:9000 &
nginx -p "$root/" -c nginx.conf -e stderr -g 'daemon off;'
