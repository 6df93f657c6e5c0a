#!/bin/bash
# Starts what the example and the tests need on this machine: an X server on :99 (Xvfb) and
# MariaDB with the stand-in host's schema loaded. Run as root; safe to run again.
set -e
here=$(cd "$(dirname "$0")" && pwd)
# -noreset: each test class is the X server's only client; without it the server resets each time
# a class's process leaves, which can meet the next class's process opening its first window.
if ! pgrep -x Xvfb >/dev/null; then
  Xvfb :99 -noreset -screen 0 1280x1024x24 >/dev/null 2>&1 &
fi
if ! mysqladmin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || (mysqld_safe >/dev/null 2>&1 &)
  for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql < "$here/Host/schema.sql"
