#!/usr/bin/env bash
# Builds the page and serves it through nginx and fastcgi-mono-server4.
#   bash run.sh        serves http://127.0.0.1:8080/UID08032A.aspx until Ctrl-C
#   bash run.sh test   serves it on port 8081 in the background, runs the tests, stops the host
set -eu
cd "$(dirname "$0")"
port=8080
[ "${1:-}" = test ] && port=8081
dotnet build src -nologo -v q
mkdir -p src/App_Data
[ -f src/App_Data/ENTERPRISE.db ] || sqlite3 src/App_Data/ENTERPRISE.db < src/TMRHDTM.sql
tmp=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$tmp"' EXIT
trap 'exit 130' INT TERM
cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $tmp;
	fastcgi_temp_path $tmp;
	server {
		listen 127.0.0.1:$port;
		root $PWD/src;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$((port + 1000));
		}
	}
}
CONF
fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=tcp:127.0.0.1:$((port + 1000)) &
nginx -c "$tmp/nginx.conf" -p "$tmp" -e "$tmp/error.log" &
url=http://127.0.0.1:$port/UID08032A.aspx
for i in $(seq 60); do curl -sf -o /dev/null "$url" && break; sleep 1; done
if [ "${1:-}" = test ]; then
	UID08032A_URL=$url dotnet test tests -nologo
else
	echo "Serving $url (Ctrl-C stops)"
	wait
fi
