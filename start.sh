#!/usr/bin/env bash
# Builds and starts the player with its stand-ins from stubs/: the web server standing in for the
# program's site and YouTube (on 127.0.0.1, reached through http_proxy), the translator's glossary,
# and the Mono config that maps kernel32's timer calls to the native stand-in.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-8091}
dotnet build Player.slnx -nologo -v q
mono stubs/WebServer/bin/Debug/net48/WebServer.exe --port "$port" --youtube stubs/data/youtube --site stubs/data/site &
server=$!
trap 'kill $server' EXIT
http_proxy=http://127.0.0.1:$port TRANSLATOR_GLOSSARY=$PWD/stubs/Translator/glossary.txt \
MONO_IOMAP=all MONO_CONFIG=$PWD/stubs/kernel32/out/mono.config mono src/bin/Debug/net48/Player.exe
