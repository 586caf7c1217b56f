#!/bin/bash
# Builds EKStestelev and serves it at http://127.0.0.1:8080/ until stopped (Ctrl+C), with the SQL
# Server stand-in on 127.0.0.1:1433 and Mono's FastCGI server behind nginx.
# "./start.sh test" runs the tests against the started site instead, then stops.
set -e
cd "$(dirname "$0")"
root=$PWD
[ "$1" = test ] && project=tests || project=src
dotnet build $project -v q -nologo
dotnet build stubs/SqlServer -v q -nologo -o stubs/SqlServer/bin
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$run"' EXIT
trap exit INT TERM
sed "s|@RUN@|$run|g; s|@SRC@|$root/src|g" nginx.conf > "$run/nginx.conf"
dotnet stubs/SqlServer/bin/SqlServer.dll src/App_Data/EKS.sql 1433 &
for i in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.5; done
fastcgi-mono-server4 --socket=tcp:127.0.0.1:9000 --applications=/:"$root/src" &
nginx -p "$run" -c "$run/nginx.conf" &
for i in $(seq 60); do curl -s -m 60 -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
echo "EKStestelev: http://127.0.0.1:8080/"
if [ "$1" = test ]; then dotnet test tests --no-build -nologo; else wait; fi
