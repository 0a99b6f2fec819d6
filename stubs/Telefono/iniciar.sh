#!/usr/bin/env bash
# The start: builds, runs the weather feed stand-in on 127.0.0.1:8089 and waits until it listens,
# then runs the console phone in the app's output folder with http_proxy pointing at the feed.
set -e
cd "$(dirname "$0")/../.."
for proyecto in stubs/Telefono stubs/ServicioClima; do
    salida=$(dotnet build $proyecto -v q) || { echo "$salida"; exit 1; }
done
dotnet stubs/ServicioClima/bin/Debug/net10.0/ServicioClima.dll > /dev/null &
feed=$!
trap 'kill $feed' EXIT
until (exec 3<> /dev/tcp/127.0.0.1/8089) 2> /dev/null; do
    kill -0 $feed
    sleep 0.2
done
cd stubs/Telefono/bin/Debug/net10.0
http_proxy=http://127.0.0.1:8089 dotnet Telefono.dll
