#!/usr/bin/env bash
# Starts the stand-in API (stubs/Api, 127.0.0.1:5100) and the app together; open http://127.0.0.1:5000
set -e
cd "$(dirname "$0")"
npm install --no-audit --no-fund --silent
mkdir -p src/wwwroot/lib/bootstrap src/wwwroot/lib/fontawesome
cp node_modules/bootstrap/dist/css/bootstrap.min.css node_modules/bootstrap/dist/js/bootstrap.bundle.min.js src/wwwroot/lib/bootstrap/
cp -r node_modules/@fortawesome/fontawesome-free/css node_modules/@fortawesome/fontawesome-free/webfonts src/wwwroot/lib/fontawesome/
dotnet build src >/dev/null
dotnet run --project stubs/Api &
API=$!
trap 'kill $API 2>/dev/null' EXIT
echo "Aplikasi: buka http://127.0.0.1:5000"
ASPNETCORE_URLS=http://127.0.0.1:5000 dotnet run --no-build --project src
