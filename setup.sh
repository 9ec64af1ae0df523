#!/usr/bin/env bash
# Installs what a clean Debian 12 machine (x64 or Arm64) needs to build, test and run the game.
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
apt-get update -qq
apt-get install -y -qq libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri xvfb ffmpeg libassimp5 \
    fonts-dejavu-core xdotool imagemagick >/dev/null
# MGCB probes sounds with mgcb-ffprobe and mgcb-ffmpeg on PATH.
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
# MGCB's own libassimp needs a newer glibc than Debian 12's: it takes Debian's from beside its pipeline.
dotnet restore src/CyberTanks.csproj >/dev/null
tools="$HOME/.nuget/packages/monogame.content.builder.task/3.8.3/build/dotnet-tools"
[ -e "$tools/mgcb" ] || (mkdir -p "$tools" && cd "$tools" && dotnet tool install dotnet-mgcb --version 3.8.3 --tool-path . >/dev/null)
ln -sf "/usr/lib/$(uname -m)-linux-gnu/libassimp.so.5" \
    "$tools/.store/dotnet-mgcb/3.8.3/dotnet-mgcb/3.8.3/tools/net8.0/any/libassimp.so"
