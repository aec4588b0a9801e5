#!/usr/bin/env bash
# 服务测试：编译后用 mono-service 启动真实的 exe，用 curl 请求 VoicePlay，再停止服务
cd "$(dirname "$0")/.." || exit 1
dotnet build src || exit 1
base=http://127.0.0.1:18797/LocalVoiceService
lock=/tmp/VoiceSystemService.lock
out=$(mktemp -d)
passed=0
failed=0
report() {
    if [ -z "$2" ]; then passed=$((passed + 1)); echo "ok: $1"; else failed=$((failed + 1)); echo "FAILED: $1:$2"; fi
}

mono-service -l:$lock src/bin/Debug/net48/VoiceSystemService.exe
for i in $(seq 60); do curl -s -o /dev/null $base/ && break; sleep 0.5; done
service=""
answer=$(curl -s "$base/VoicePlay?url=&text=x")
[ "$answer" = "-1" ] || service="$service empty path answered '$answer', not -1;"

voice=""
wav=$out/hello.wav
answer=$(curl -s -D $out/headers -G --data-urlencode "url=$wav" --data-urlencode "text=hello 你好" $base/VoicePlay)
[ "$answer" = "1" ] || voice="$voice answered '$answer', not 1;"
grep -qi '^Access-Control-Allow-Origin: \*' $out/headers || voice="$voice no CORS header;"
[ "$(head -c 4 $wav 2>/dev/null)" = "RIFF" ] && [ "$(tail -c +9 $wav | head -c 4)" = "WAVE" ] || voice="$voice $wav is no RIFF/WAVE file;"
[ "$(stat -c %s $wav 2>/dev/null || echo 0)" -gt 1000 ] || voice="$voice $wav holds no speech;"
answer=$(curl -s "$base/VoicePlay?url=$out/missing/x.wav&text=x")
[ "$answer" = "-1" ] || voice="$voice missing folder answered '$answer', not -1;"
echo keep > $out/keep.txt
answer=$(curl -s "$base/VoicePlay?url=$out/keep.txt&text=x")
[ "$answer" = "-1" ] && [ "$(cat $out/keep.txt)" = keep ] || voice="$voice non-WAV path answered '$answer' or was overwritten;"
report VoicePlay "$voice"

kill $(cat $lock)
for i in $(seq 20); do [ -e $lock ] || break; sleep 0.5; done
curl -s -o /dev/null $base/ && service="$service port still open after stop;"
report service "$service"
rm -rf $out
echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
