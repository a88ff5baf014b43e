#!/usr/bin/env bash
# Installs, as root on Debian (x86-64 or arm64), what building, testing and running Pixo needs
# beside the .NET SDK, then restores the content builder (dotnet-mgcb) from .config/.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y --no-install-recommends \
    libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri xvfb xauth \
    ffmpeg libfreeimage-dev fontconfig fonts-dejavu-core
# The content pipeline converts sound with mgcb-ffmpeg and mgcb-ffprobe found on PATH.
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
cd "$(dirname "$0")"
dotnet tool restore
