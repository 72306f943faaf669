#!/bin/bash
# Builds every native stand-in in stubs/: each sub-folder with C files becomes lib<folder>.so beside them,
# linked with the libraries that its file "libs" names, if it has one.
set -euo pipefail
cd "$(dirname "$0")"
for dir in */; do
  dir=${dir%/}
  ls "$dir"/*.c >/dev/null 2>&1 || continue
  gcc -shared -fPIC -O2 -o "$dir/lib$dir.so" "$dir"/*.c $(cat "$dir/libs" 2>/dev/null)
done
