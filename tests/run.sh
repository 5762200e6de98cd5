#!/usr/bin/env bash
# テストのビルドと実行: xvfb-run -a bash tests/run.sh
# 最後に "N passed, N failed" を1行で出力し、失敗があれば 0 以外で終了する。
set -uo pipefail
cd "$(dirname "$0")"
dotnet build ADFolder.Tests.csproj -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all mono "$runner" bin/ADFolder.Tests.dll -noshadow -parallel none "$@" | tee bin/xunit.log
rc=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" bin/xunit.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((${total:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ "$rc" -eq 0 ] && [ -n "$summary" ] && [ "${total:-0}" -gt 0 ]
