#!/usr/bin/env bash
# Serves the example site on http://127.0.0.1:$PORT/ (default 8080) until stopped with Ctrl+C:
# builds the library into web/bin and runs Debian's fastcgi-mono-server4 behind nginx. The control
# builds WinForms tree nodes, so the Mono server gets a display of its own (Xvfb).
set -eu
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9009}
dotnet build ../src/Hierarchy.csproj -c Release -nologo -v q
mkdir -p bin
cp ../src/bin/Release/net48/ZenviZo.Hierarchy.dll bin/
run=$(mktemp -d)
pids=
trap 'kill $pids 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
Xvfb -displayfd 3 -screen 0 1024x768x24 3>"$run/display" 2>/dev/null &
pids="$pids $!"
while [ ! -s "$run/display" ]; do sleep 0.2; done
DISPLAY=":$(cat "$run/display")" fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$FCGI_PORT &
fcgi=$!
pids="$pids $fcgi"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run;
  fastcgi_temp_path $run;
  server {
    listen 127.0.0.1:$PORT;
    root $PWD;
    index default.aspx;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" &
pids="$pids $!"
until curl -fso /dev/null "http://127.0.0.1:$PORT/default.aspx"; do kill -0 $fcgi || exit 1; sleep 1; done
echo "Serving http://127.0.0.1:$PORT/default.aspx (Ctrl+C stops)"
wait
