#!/usr/bin/env bash
# Builds the OBDAVIK.OpenApiUty tests (net48) and the OpenApiServer stand-in, and runs the tests under
# Mono with Xvfb; they start the stand-in themselves. Ends with "N passed, N failed".
cd "$(dirname "$0")/../.."
dotnet build stubs/OpenApiServer -nologo -v q >/dev/null && dotnet build tests/OpenApi -nologo -v q >/dev/null \
  || { echo "0 passed, 1 failed"; exit 1; }
xvfb-run -a mono tests/OpenApi/bin/Debug/net48/OpenApiTests.exe stubs/OpenApiServer/bin/Debug/net10.0/OpenApiServer.dll
