#!/bin/bash
# One command for a clean checkout: installs what is missing (Debian's mono-complete and
# postgresql), starts PostgreSQL with the schema, then either runs the tests (default) or
# builds and serves the example site.   bash run.sh [test|start]
set -euo pipefail
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
if [ -n "$need" ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
bash scripts/db.sh
export MONO_IOMAP=all
case "${1:-test}" in
    test) dotnet test BackEnd.slnx ;;
    start) dotnet build example/Host/Host.csproj && cd example && mono Host/bin/Debug/net48/Host.exe ;;
    *) echo "usage: bash run.sh [test|start]"; exit 2 ;;
esac
