#!/usr/bin/env bash
# Starts DortaVio with its stand-ins (see README): the PHP API server stand-in on its seed at 127.0.0.1:8080,
# reached through http_proxy, and a real FTP server (pyftpdlib) serving stubs/ftp at 127.0.0.1:2121,
# then the program in Japan time on the user's display.
set -e
cd "$(dirname "$0")/.."
dotnet build DortaVio.sln -v q -nologo
mono stubs/PhpApiServer/bin/Debug/net48/PhpApiServer.exe 8080 stubs/PhpApiServer/seed.json & api=$!
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -d stubs/ftp 2> /dev/null & ftp=$!
trap 'kill $api $ftp' EXIT
sleep 1
http_proxy=http://127.0.0.1:8080 TZ=Asia/Tokyo mono src/bin/Debug/net48/DortaVio.exe
# a version-up starts the new copy and ends this one: serve it until it ends too
while pgrep -f "DortaVio.exe" > /dev/null; do sleep 1; done
