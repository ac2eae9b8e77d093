#!/usr/bin/env bash
# Installs what is missing, builds, and runs the tests against the stand-in web service (see README.md).
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v cupsd >/dev/null || [ ! -e /usr/lib/cups/backend/cups-pdf ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete cups printer-driver-cups-pdf
fi
lpstat -r | grep -q "is running" || cupsd
timeout 30 bash -c 'until lpstat -r | grep -q "is running"; do sleep 0.5; done'
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
dotnet build stubs/Server
dotnet build tests
dotnet stubs/Server/bin/Debug/net10.0/Server.dll stubs/tournament.json --urls http://127.0.0.1:5080 --Logging:LogLevel:Default=Warning &
trap "kill $!" EXIT
timeout 60 bash -c 'until curl -sf http://127.0.0.1:5080/GetTestParam >/dev/null; do sleep 0.5; done'
dotnet test tests --no-build
