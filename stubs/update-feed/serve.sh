#!/bin/sh
# Stand-in for the update server: serves this folder on 127.0.0.1:8765 with a plain static file
# server. Point the app at it with TORVETEC_UPDATE_FEED=http://127.0.0.1:8765/feed.json
# (or feed-wrong-hash.json for a package whose published hash does not match).
cd "$(dirname "$0")" && exec python3 -m http.server 8765 --bind 127.0.0.1
