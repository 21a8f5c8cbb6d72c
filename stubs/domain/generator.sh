#!/usr/bin/env bash
# Stand-in for the web-server configuration script that DomainCreator runs as
# "sudo /var/uploads/domain/generator.sh DOMAIN PORT": it writes a plain nginx server block that
# proxies DOMAIN to 127.0.0.1:PORT into the folder "sites" beside this script, then prints what it
# wrote. It reloads no server.
set -eu
domain="${1:?domain missing}"
port="${2:?port missing}"
folder="$(dirname "$0")/sites"
mkdir -p "$folder"
file="$folder/$domain.conf"
cat > "$file" <<CONF
server {
    listen 80;
    server_name $domain www.$domain;
    location / {
        proxy_pass http://127.0.0.1:$port;
        proxy_set_header Host \$host;
    }
}
CONF
echo "Created $file"
cat "$file"
