#!/usr/bin/env bash
# Stand-in for the game's update server: serves this folder's announcement file (WestLegend.md,
# "version,announcement,changelog;changelog") on this machine, with the Date header of every answer.
# Usage: bash stubs/update-server/serve.sh [PORT]   (default 8000), then UPDATE_HOST=http://127.0.0.1:PORT/
exec python3 -m http.server "${1:-8000}" --bind 127.0.0.1 --directory "$(dirname "$0")"
