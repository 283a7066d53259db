#!/bin/sh
# Stand-in (stubs/): builds the native stand-ins into <repo>/out/stubs/ (libzystub.so, libzyptyfix.so, zystub).
set -e
s=$(cd "$(dirname "$0")" && pwd)
o="${1:-$s/../out/stubs}"
mkdir -p "$o"
gcc -O2 -fPIC -shared -o "$o/libzystub.so" "$s/native/zysim.c" "$s/native/winapi.c" "$s/native/winmisc.c" -lpthread -ldl -lm
gcc -O2 -fPIC -shared -o "$o/libzyptyfix.so" "$s/native/ptyfix.c" -ldl
gcc -O2 -o "$o/zystub" "$s/native/zystub.c" "$s/native/zysim.c" -lutil -lm
