#!/bin/sh
# Registers the Design-Expert stand-in (DX13.exe, built from this folder) where
# ScreenWizard.getDesignExpertInstalledPath looks for Design-Expert: an Uninstall subkey of
# HKEY_LOCAL_MACHINE whose DisplayName contains "Design-Expert" and whose InstallLocation (ending
# in "/", as the caller appends the file name directly) holds exactly one DX*.exe.
# Mono keeps HKLM in /etc/mono/registry/LocalMachine, one folder per key (lower-case names),
# values in values.xml. Both the Wow6432Node view (read on 64-bit systems) and the plain view
# are written. Run as root.   Usage: register.sh <install-folder>
set -e
[ $# -eq 1 ] || { echo "usage: $0 <install-folder>" >&2; exit 1; }
here=$(cd "$(dirname "$0")" && pwd)
exe="$here/bin/Debug/net48/DX13.exe"
[ -f "$exe" ] || dotnet build "$here/DesignExpert.csproj" >/dev/null
mkdir -p "$1"
dir=$(cd "$1" && pwd)
for f in "$dir"/*.exe; do
  if [ -e "$f" ] && [ "$(basename "$f")" != DX13.exe ]; then
    echo "$dir already holds $f; the folder must hold one .exe only" >&2; exit 1
  fi
done
cp "$exe" "$dir/DX13.exe"

esc() { printf '%s' "$1" | sed -e 's/&/\&amp;/g' -e 's/</\&lt;/g' -e 's/>/\&gt;/g' -e 's/"/\&quot;/g'; }
root=/etc/mono/registry/LocalMachine/software
for view in wow6432node/microsoft/windows/currentversion/uninstall microsoft/windows/currentversion/uninstall; do
  key="$root/$view/design-expert 13"
  mkdir -p "$key"
  cat > "$key/values.xml" <<XML
<values>
<value name="DisplayName" type="string">Design-Expert 13</value>
<value name="DisplayVersion" type="string">13.0.0</value>
<value name="Publisher" type="string">Stand-in</value>
<value name="InstallLocation" type="string">$(esc "$dir/")</value>
</values>
XML
done
echo "Registered $dir/DX13.exe under HKLM\\SOFTWARE[\\Wow6432Node]\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\Design-Expert 13"
