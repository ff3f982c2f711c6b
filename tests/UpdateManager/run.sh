#!/usr/bin/env bash
# Jobs of TORREBEX.UpdateManager (010): the real exe under Mono on one Xvfb display, on folders built
# here; the windows are driven with xdotool. Ends with "N passed, N failed".
cd "$(dirname "$0")/../.."
if [ -z "$UM_IN_XVFB" ]; then
  UM_IN_XVFB=1 exec xvfb-run -a -s "-screen 0 1024x768x24" bash "$0" "$@"
fi
BIN=$PWD/010_TORREBEXUpdateManager/bin/Debug/net48
STUB=$PWD/stubs/MainApp/bin/Debug/net48
if [ ! -f "$BIN/TORREBEX.UpdateManager.exe" ] || [ ! -f "$STUB/MainApp.exe" ]; then
  dotnet build 010_TORREBEXUpdateManager/TORREBEX.UpdateManager.csproj -nologo -v q >/dev/null
  dotnet build stubs/MainApp/MainApp.csproj -nologo -v q >/dev/null
fi
export MONO_IOMAP=all
W=$(mktemp -d /tmp/updmgr.XXXXXX)
trap 'rm -rf "$W"' EXIT
pass=0; fail=0

t() { # name, test function; a test fails when it says why
  BAD=0; "$2"
  if [ "$BAD" = 0 ]; then pass=$((pass + 1)); echo "PASS $1"; else fail=$((fail + 1)); echo "FAIL $1"; fi
}
say() { echo "  $*"; BAD=1; return 1; }
# An installation with the updater, the main program and two files; a download folder "new files".
setup() {
  D=$W/$1; mkdir -p "$D/inst/sub" "$D/new files/sub"
  cp -r "$BIN/." "$D/inst/"; cp "$STUB/MainApp.exe" "$D/inst/"; rm -rf "$D/inst/Log"
  echo old-a > "$D/inst/a.txt"; echo old-b > "$D/inst/sub/b.txt"; echo gone > "$D/inst/old.txt"
  printf 'old.txt\n' > "$D/inst/UCF_LaterDeleteFilelist.dat"
  echo new-a > "$D/new files/a.txt"; echo new-b > "$D/new files/sub/b.txt"; echo new-c > "$D/new files/c.txt"
}
setting() { sed -i "s|key=\"$1\" value=\"[^\"]*\"|key=\"$1\" value=\"$2\"|" "$D/inst/TORREBEX.UpdateManager.exe.config"; }
# Runs the updater in the installation folder, as the client does; a '?' stands for a space.
update() { (cd "$D/inst" && timeout 60 mono TORREBEX.UpdateManager.exe "$@" >"$D/out.txt" 2>&1); RC=$?; }
started() { for _ in $(seq 50); do [ -f "$D/inst/MainApp.started" ] && return 0; sleep 0.1; done; return 1; }
# The entries of a zip, text ones as name=content.
zipped() { python3 -c 'import sys,zipfile; z=zipfile.ZipFile(sys.argv[1]); print(" ".join(sorted(n + ("=" + z.read(n).decode().strip() if n.endswith(".txt") else "") for n in z.namelist())))' "$1"; }
updated() {
  [ "$RC" = 0 ] || say "exit code $RC"
  [ "$(cat "$D/inst/a.txt" "$D/inst/sub/b.txt" "$D/inst/c.txt")" = "$(printf 'new-a\nnew-b\nnew-c')" ] || say "files not copied"
  [ ! -e "$D/inst/old.txt" ] && [ ! -e "$D/inst/UCF_LaterDeleteFilelist.dat" ] || say "queued file not deleted"
  [ ! -e "$D/new files" ] || say "download folder left"
  started || say "main program not restarted"
}
# The window with this exact title (xdotool's own search misses Chinese titles).
wait_win() {
  for _ in $(seq 40); do
    for id in $(xdotool search --name . 2>/dev/null); do
      [ "$(xdotool getwindowname "$id" 2>/dev/null)" = "$1" ] && { sleep 0.5; echo "$id"; return 0; }
    done
    sleep 0.2
  done
  return 1
}
press() { local id; id=$(wait_win "$1") || return 1; xdotool key --window "$id" Return 2>/dev/null; return 0; }

full_backup() {
  setup full; setting backupCount 2
  mkdir "$D/inst/updatebackup"
  echo x > "$D/inst/updatebackup/1.0.0.1_2020-01-01_000000.zip"; touch -d 2020-01-01 "$D/inst/updatebackup/1.0.0.1_2020-01-01_000000.zip"
  echo y > "$D/inst/updatebackup/1.0.0.2_2021-01-01_000000.zip"; touch -d 2021-01-01 "$D/inst/updatebackup/1.0.0.2_2021-01-01_000000.zip"
  update zh-CN "$D/new?files" "$D/inst" "$D/inst/MainApp.exe"
  updated || return 1
  local zip; zip=$(ls "$D/inst/updatebackup" | grep -E '^2\.1\.0\.7_[0-9]{4}-[0-9]{2}-[0-9]{2}_[0-9]{6}\.zip$')
  [ -n "$zip" ] || { say "no backup named version_date_time.zip"; return 1; }
  [ "$(ls "$D/inst/updatebackup" | sort | tr '\n' ' ')" = "1.0.0.2_2021-01-01_000000.zip $zip " ] || say "oldest backup not removed past backupCount"
  local z; z=$(zipped "$D/inst/updatebackup/$zip")
  [[ "$z" == *"a.txt=old-a"* && "$z" == *"sub/b.txt=old-b"* && "$z" == *"old.txt=gone"* && "$z" != *".log"* ]] || say "backup holds: $z"
}
increment_backup() {
  setup inc; setting backupMode 1
  cat > "$D/new files/ucf_update_filelist.xml" <<'XML'
<filelist>
  <file filename="a.txt" subpath="." status="update" />
  <file filename="b.txt" subpath="sub" status="update" />
  <file filename="c.txt" subpath="." status="add" />
</filelist>
XML
  update zh-CN "$D/new?files" "$D/inst" "$D/inst/MainApp.exe"
  updated || return 1
  [ ! -e "$D/inst/ucf_update_filelist.xml" ] || say "file list copied into the installation"
  local zip; zip=$(ls "$D/inst/updatebackup/"2.1.0.7_*.zip 2>/dev/null)
  [ -n "$zip" ] && [ "$(zipped "$zip")" = "a.txt=old-a sub/b.txt=old-b" ] || say "increment backup holds: $( [ -n "$zip" ] && zipped "$zip")"
}
no_backup() {
  setup none; setting backupMode 2
  update zh-CN "$D/new?files" "$D/inst" "$D/inst/MainApp.exe" "upd?logs"
  updated || return 1
  [ -z "$(ls "$D/inst/updatebackup" 2>/dev/null)" ] || say "a backup was made"
  ls "$D/inst/upd logs/"*.log >/dev/null 2>&1 || say "no log in the given log folder"
}
backup_fails() { # the backup's worker cannot load SharpZipLib: the update goes on without a backup
  setup nozip; rm "$D/inst/ICSharpCode.SharpZipLib.dll"
  update zh-CN "$D/new?files" "$D/inst" "$D/inst/MainApp.exe"
  updated || return 1
  [ -z "$(ls "$D/inst/updatebackup" 2>/dev/null)" ] || say "a backup was made"
}
wrong_argument_count() {
  setup args
  update zh-CN "$D/new?files"
  [ "$RC" = 33 ] || say "exit code $RC, not PreFinishUpdate (33)"
  [ "$(cat "$D/inst/a.txt")" = old-a ] && [ -e "$D/new files/a.txt" ] && [ ! -e "$D/inst/MainApp.started" ] || say "something changed"
}
missing_main_program() {
  setup nomain
  (cd "$D/inst" && timeout 30 mono TORREBEX.UpdateManager.exe zh-CN "$D/new?files" "$D/inst" "$D/inst/Gone.exe" >"$D/out.txt" 2>&1; echo $? > "$D/rc") &
  local p=$!
  press 错误 || say "no message shown"
  wait $p; RC=$(cat "$D/rc")
  [ "$RC" = 38 ] || say "exit code $RC, not MainAppNotExists (38)"
  [ "$(cat "$D/inst/a.txt")" = old-a ] && [ -e "$D/new files/a.txt" ] && [ ! -e "$D/inst/updatebackup" ] || say "something changed"
}

# Backup manager: no arguments. Two backups and a file whose name is no backup's.
manager_start() {
  setup mgr; setting applicationPath "$D/inst"
  mkdir "$D/inst/updatebackup"
  python3 - "$D/inst/updatebackup" <<'PY'
import sys, zipfile
for name, a in (("1.0.0.1_2026-01-01_010101.zip", "v1"), ("1.0.0.2_2026-02-02_020202.zip", "v2")):
    with zipfile.ZipFile(sys.argv[1] + "/" + name, "w") as z:
        z.writestr("a.txt", a + "-a\n"); z.writestr("sub/b.txt", a + "-b\n")
PY
  echo junk > "$D/inst/updatebackup/readme.zip"
  manager_run
}
manager_run() {
  (cd "$D/inst" && timeout 120 mono TORREBEX.UpdateManager.exe >"$D/out.txt" 2>&1; echo $? > "$D/rc") &
  MGR=$!
  F=$(wait_win 备份管理)
}
click() { xdotool mousemove --window "$F" "$1" "$2" 2>/dev/null; sleep 0.3; xdotool click 1; sleep 0.5; }
rollback() {
  [ -n "$F" ] || { say "manager window not shown"; return 1; }
  click 250 200; xdotool key Home space; sleep 0.3   # check the first backup listed
  click 26 10                       # Rollback
  press Warning && press Info || { say "no rollback dialogs"; return 1; }
  local v; v=$(cat "$D/inst/a.txt"); ROLLED=${v%-a}
  [[ "$ROLLED" == v[12] ]] && [ "$(cat "$D/inst/sub/b.txt")" = "$ROLLED-b" ] || say "files not restored: $v"
}
delete_backup() {
  [ -n "$ROLLED" ] || { say "nothing checked"; return 1; }
  click 78 10                       # Delete, the same backup still checked
  press Warning && press Info || { say "no delete dialogs"; return 1; }
  local left; left=$(ls "$D/inst/updatebackup" | tr '\n' ' ')
  [ "$left" = "$( [ "$ROLLED" = v1 ] && echo 1.0.0.2_2026-02-02_020202.zip || echo 1.0.0.1_2026-01-01_010101.zip) readme.zip " ] || say "left: $left"
}
settings() {
  [ -n "$F" ] || { say "manager window not shown"; return 1; }
  click 130 10                      # Settings
  wait_win 程序路径 >/dev/null || { say "no settings dialog"; return 1; }
  click 301 162                     # backup path box
  xdotool key End shift+Home; xdotool type "$D/bk"; xdotool key Tab Up Up Tab Return
  local c="$D/inst/TORREBEX.UpdateManager.exe.config"
  for _ in $(seq 25); do grep -q 'key="backupCount" value="7"' "$c" && break; sleep 0.2; done
  grep -q 'key="backupCount" value="7"' "$c" && grep -q "key=\"backupPath\" value=\"$D/bk\"" "$c" \
    && grep -q "key=\"applicationPath\" value=\"$D/inst\"" "$c" || say "config: $(grep 'key=' "$c" | tr -s ' ')"
  # Restarted, the manager lists the backups of the saved path: the one there is checked and deleted.
  mkdir "$D/bk"; mv "$D/inst/updatebackup/"1.*.zip "$D/bk/"; manager_exit; manager_run
  click 250 200; xdotool key Home space; sleep 0.3; click 78 10
  press Warning && press Info && [ -z "$(ls "$D/bk")" ] || say "after a restart no backup listed from $D/bk"
}
manager_exit() {
  click 471 342                     # Exit
  for _ in $(seq 50); do kill -0 "$MGR" 2>/dev/null || break; sleep 0.2; done
  kill "$MGR" 2>/dev/null; wait "$MGR" 2>/dev/null
}

t "apply an update with full backup (backupCount kept, '?' for spaces)" full_backup
t "apply an update with increment backup (ucf_update_filelist.xml)" increment_backup
t "apply an update without backup (log folder argument)" no_backup
t "a failed backup does not stop the update" backup_fails
t "wrong argument count exits PreFinishUpdate" wrong_argument_count
t "missing main program: message, exits MainAppNotExists" missing_main_program
manager_start
t "backup manager rolls back to the checked backup" rollback
t "backup manager deletes the checked backup" delete_backup
t "backup manager settings dialog saves to the config" settings
manager_exit
echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
