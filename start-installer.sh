#!/usr/bin/env bash
# Lays out setup/ like the installer's media (the installer beside EC/, CE/ and Resources/) from the
# build output and the stand-in media in stubs/media, then starts the installer on $DISPLAY, or
# under Xvfb when there is none.
# Arguments go to the installer (/launcheronly installs the launcher alone).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Suite.slnx
rm -rf setup
mkdir -p setup
cp -r 002_ZENVEVIOInstaller/src/bin/Debug/net48/. setup/
cp -r stubs/media/EC stubs/media/CE stubs/media/Resources setup/
for edition in EC CE; do
    mkdir -p "setup/$edition/LAUNCHER"
    cp -r 003_MellaTia/src/bin/Debug/net48/. "setup/$edition/LAUNCHER/"
done
cd setup
if [ -n "${DISPLAY:-}" ]; then
    exec mono ZENVEVIO_Installer.exe "$@"
fi
exec xvfb-run -a mono ZENVEVIO_Installer.exe "$@"
