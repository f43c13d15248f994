#!/bin/bash
# Stand-in for the maker's download site: Debian's pyftpdlib serves the stand-in update package
# (stubs/AppStoreUpdates) as utility_software/appstore_file/AppStoreUpdates.EXE on 127.0.0.1:2121
# while the command given runs, then stops.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
dotnet build "$stubs/AppStoreUpdates" -nologo -v q >/dev/null
site=$(mktemp -d)
mkdir -p "$site/utility_software/appstore_file"
cp -p "$stubs/AppStoreUpdates/bin/Debug/net48/AppStoreUpdates.exe" "$site/utility_software/appstore_file/AppStoreUpdates.EXE"
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -u '<FTP_USER>' -P '<FTP_PASSWORD>' -d "$site" 2>/dev/null &
server=$!
trap 'kill $server; rm -rf "$site"' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/2121) 2>/dev/null
do
    sleep 0.2
done
"$@"
