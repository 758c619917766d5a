#!/bin/sh
# Builds and runs the Player: the game, headless, driven by typed commands on standard input
# (call, type, show, wait, quit; see stubs/Player/Program.cs). The game's persistent folder
# (Setting.txt, PlayerPrefs, saves, log) is the first argument, by default ~/.ymgame.
# Usage: stubs/Player/run.sh [data folder]
set -e
root="$(cd "$(dirname "$0")/../.." && pwd)"
data="${1:-$HOME/.ymgame}"
dotnet build "$root/stubs/Player/Player.csproj" -nologo -v quiet
exec dotnet run --no-build --project "$root/stubs/Player/Player.csproj" -- --data "$data"
