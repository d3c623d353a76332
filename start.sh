#!/usr/bin/env bash
# Starts ArtStudio: builds it, lays out run/ (the program with the stand-ins of stubs/ in place of
# the hosts this machine lacks) and runs it under mono. Usage: bash start.sh [project.arw]
set -e
here=$(cd "$(dirname "$0")" && pwd)
for p in ArtStudio/ArtStudio.csproj stubs/SceneManager/SceneManager.csproj stubs/WebBrowser/MonoWebKit.csproj; do
  dotnet build "$here/$p" -nologo -v q >/dev/null
done
run="$here/run"
rm -rf "$run" && mkdir -p "$run"
cp -r "$here/ArtStudio/bin/Debug/net48/." "$run/"
cp "$here/stubs/SceneManager/bin/Debug/net48/Interop.SceneManagerLib.dll" "$run/"
cp -r "$here/stubs/SceneManager/Effects" "$here/stubs/SceneManager/awtpl.dat" "$run/"
cp "$here/stubs/WebBrowser/bin/Debug/net48/mono-webkit.dll" "$run/"
# The program works in its own folder: a project is handed on by its full path.
if [ $# -gt 0 ]; then
  set -- "$(realpath -m -- "$1")" "${@:2}"
fi
export TEMP="${TEMP:-/tmp}" MONO_BROWSER_ENGINE=webkit
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$run/ArtStudio.exe" "$@"
else
  exec xvfb-run -a mono "$run/ArtStudio.exe" "$@"
fi
