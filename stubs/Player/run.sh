#!/bin/sh
# Builds and runs the Player: the game, headless, driven by typed commands on standard input
# (call, type, show, wait, quit; see stubs/Player/Program.cs). The game's persistent folder
# (Setting.txt, PlayerPrefs, saves, log) is the first argument, by default ~/.ymgame.
# The stand-in servers (stubs/Server: login, lobby and patch web server) run beside it on free
# loopback ports: their addresses go into that folder's Setting.txt (LoginServerHost,
# LoginServerPort, WebServerHost), their log into Server.log there, and they stop with the Player.
# Usage: stubs/Player/run.sh [data folder]
set -e
root="$(cd "$(dirname "$0")/../.." && pwd)"
data="$(mkdir -p "${1:-$HOME/.ymgame}" && cd "${1:-$HOME/.ymgame}" && pwd)"
cd "$root"
dotnet build stubs/Player/Player.csproj -nologo -v quiet -clp:ErrorsOnly >&2
dotnet build stubs/Server/Server.csproj -nologo -v quiet -clp:ErrorsOnly >&2

ports="$(mktemp)"
dotnet "$(dotnet msbuild stubs/Server/Server.csproj -nologo -getProperty:TargetPath)" > "$ports" 2> "$data/Server.log" &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$ports"' EXIT
trap 'exit 130' INT TERM
until [ "$(grep -c . "$ports")" -ge 3 ]; do
	kill -0 $server 2>/dev/null || { echo "the servers did not start, see $data/Server.log" >&2; exit 1; }
	sleep 0.2
done
login="$(sed -n 's/^login //p' "$ports")"
http="$(sed -n 's/^http //p' "$ports")"

setting="$data/Setting.txt"
{
	grep -v -e '^LoginServerHost=' -e '^LoginServerPort=' -e '^WebServerHost=' "$setting" 2>/dev/null || true
	echo "LoginServerHost=127.0.0.1"
	echo "LoginServerPort=$login"
	echo "WebServerHost=127.0.0.1:$http"
} > "$setting.new"
mv "$setting.new" "$setting"

dotnet run --no-build --project stubs/Player/Player.csproj -- --data "$data"
