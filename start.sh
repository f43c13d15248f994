#!/bin/bash
# Builds AppLibGenerator into out/, points its AppStoreUpdatesAddress at the FTP stand-in on
# 127.0.0.1:2121 and runs it under Mono with the stand-in up, passing its arguments on.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q -o out >/dev/null
sed -i 's#ftp://[^/]*/#ftp://127.0.0.1:2121/#' out/AppLibGenerator.exe.config
bash stubs/ftp-site.sh mono out/AppLibGenerator.exe "$@"
