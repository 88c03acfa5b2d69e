#!/usr/bin/env bash
# Starts SCAN with its stand-ins: lays out the terminal's folders under /FlashDisk/BT_FILES with the
# shipped data files and databases made from the shipped schema, starts the office stand-in
# (SQL Server, label printer, display) and runs SCAN.exe under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/SCAN.csproj -nologo -v q
dotnet build stubs/Office/Office.csproj -nologo -v q
bin=src/bin/Debug/net48
app=/FlashDisk/BT_FILES/drv1/ZALMEREL3
mkdir -p "$app/log" "$app/in" "$app/out" /FlashDisk/BT_FILES/drv0 "$bin/scan" "$bin/pc/send"
cp "$bin"/data/*.csv "$app/"
[ -f "$app/HT_ZALMEREL.db" ] || sqlite3 "$app/HT_ZALMEREL.db" < "$bin/data/schema.sql"
[ -f /FlashDisk/BT_FILES/drv0/HT_ZALMEREL.DB ] || sqlite3 /FlashDisk/BT_FILES/drv0/HT_ZALMEREL.DB < "$bin/data/schema.sql"
export MONO_IOMAP=all
mono stubs/Office/bin/Debug/net48/Office.exe "$app/Settings.csv" &
office=$!
trap 'kill $office' EXIT
mono "$bin/SCAN.exe"
