#!/usr/bin/env bash
# Builds everything and runs all the tests under Mono. For the tests it starts the manikin API stand-in on
# 127.0.0.1 (its self-signed certificate trusted for Mono with cert-sync) and puts the cmd.exe stand-in on PATH.
set -euo pipefail
cd "$(dirname "$0")"
export MANIKIN_API_ADDRESS="127.0.0.1:${MANIKIN_API_PORT:-5443}" MANIKIN_NAME="TestManikin" PATH="$PWD/stubs/cmd:$PATH"
dotnet build stubs/ManikinApi -v q -nologo
dotnet build examples/ManifestReader -v q -nologo
mkdir -p .test
if [ ! -f .test/cert.pem ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=127.0.0.1/OU=Manikin API stand-in $(date +%s)" -addext subjectAltName=IP:127.0.0.1 \
    -keyout .test/key.pem -out .test/cert.pem 2>/dev/null
fi
cert-sync --quiet --user .test/cert.pem
dotnet stubs/ManikinApi/bin/Debug/net10.0/ManikinApi.dll "${MANIKIN_API_ADDRESS#*:}" "$MANIKIN_NAME" .test/cert.pem .test/key.pem >.test/manikin-api.log 2>&1 &
server=$!
trap 'kill $server' EXIT
for _ in $(seq 100); do (exec 3<>"/dev/tcp/${MANIKIN_API_ADDRESS/://}") 2>/dev/null && break; sleep 0.2; done
dotnet test tests "$@"
