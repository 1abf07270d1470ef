#!/usr/bin/env bash
# Builds everything and runs every test (under Xvfb, since some tests open windows), against a
# throw-away PostgreSQL unless TEST_DATABASE names a database that holds db/schema.sql.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Project.slnx
if [ -z "${TEST_DATABASE:-}" ]; then
    TEST_DATABASE=$(db/start-test-database.sh)
    trap 'db/start-test-database.sh stop' EXIT
fi
export TEST_DATABASE MONO_IOMAP=all
xvfb-run -a dotnet test tests/Tests.csproj --no-build
