#!/bin/sh
# Builds everything and runs the tests under Mono and Xvfb, with Mono's registry in a fresh
# temporary folder so that no test touches the machine's own.
set -e
cd "$(dirname "$0")"
dotnet build -c Release tests/MenuUninstaller.Tests
registry=$(mktemp -d)
trap 'rm -rf "$registry"' EXIT
cd tests/MenuUninstaller.Tests/bin/Release/net48
MONO_REGISTRY_PATH="$registry/machine" HOME="$registry/home" \
  xvfb-run -a mono xunit.console.exe MenuUninstaller.Tests.dll -noshadow -noappdomain "$@"
