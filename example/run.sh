#!/bin/bash
# Serves Default.aspx with Mono's fastcgi-mono-server4 behind nginx at http://127.0.0.1:8080/ until stopped.
cd "$(dirname "$0")" && dir=$(pwd) || exit 1
dotnet build ../src -o bin || exit 1
fastcgi-mono-server4 /applications=/:"$dir"/ /socket=tcp:127.0.0.1:9000 &
trap "kill $!" EXIT
echo "Open http://127.0.0.1:8080/"
nginx -p "$dir/" -c nginx.conf
