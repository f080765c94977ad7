#!/bin/bash
# Stand-in for Gmail's IMAP server (imap.gmail.com:993): serves the users and mails of a data
# folder with Debian's dovecot-imapd on 127.0.0.1:993, under a certificate for imap.gmail.com
# signed by a CA of its own that this machine (and Mono) trusts. Run as root; safe to run again.
#
# Usage: stubs/gmail/start.sh [DATA_FOLDER]      (default: stubs/gmail/sample)
#   DATA_FOLDER/users              one "address password" per line
#   DATA_FOLDER/<address>/<folder>/*.eml
#                                  <folder> is the Gmail folder name, "/" nesting it:
#                                  INBOX, "[Gmail]/Sent Mail", a label such as Work.
#                                  NAME.seen.eml is delivered read (maildir flag S), NAME.eml unread.
#   DATA_FOLDER/<address>/calendars/<name>.ics
#                                  the user's Google calendars, one iCalendar file each (its VEVENTs)
#   DATA_FOLDER/<address>/contacts.vcf
#                                  the user's Google contacts (vCards)
# GMAIL_STANDIN_DIR (default /var/lib/gmail-standin) holds the CA, the certificate, the dovecot
# config and log, the users file (passwd-file, read by the Google sign-in stand-ins too), mail/,
# google/<address>/ (the calendars and contacts, read by the Google API stand-ins) and tokens/ (the
# access tokens the Google sign-in stand-in issued).
# Mails already delivered are not delivered twice.
set -euo pipefail

DATA=$(cd "${1:-$(dirname "$0")/sample}" && pwd)
STATE=${GMAIL_STANDIN_DIR:-/var/lib/gmail-standin}
HOST=imap.gmail.com
CONF=$STATE/dovecot.conf
mkdir -p "$STATE/run" "$STATE/mail"

# CA and server certificate (made once)
if [ ! -f "$STATE/$HOST.crt" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Gmail stand-in CA" \
        -keyout "$STATE/ca.key" -out "$STATE/ca.crt" 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=$HOST" \
        -keyout "$STATE/$HOST.key" -out "$STATE/$HOST.csr" 2>/dev/null
    printf 'subjectAltName=DNS:%s\nextendedKeyUsage=serverAuth\n' "$HOST" > "$STATE/$HOST.ext"
    openssl x509 -req -in "$STATE/$HOST.csr" -CA "$STATE/ca.crt" -CAkey "$STATE/ca.key" \
        -CAcreateserial -days 3650 -extfile "$STATE/$HOST.ext" -out "$STATE/$HOST.crt" 2>/dev/null
fi
chmod 600 "$STATE/ca.key" "$STATE/$HOST.key"

# trust the CA: the system store, then Mono's
if ! cmp -s "$STATE/ca.crt" /usr/local/share/ca-certificates/gmail-standin-ca.crt; then
    cp "$STATE/ca.crt" /usr/local/share/ca-certificates/gmail-standin-ca.crt
    update-ca-certificates >/dev/null
fi
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt >/dev/null

# the host names (the program's internet check looks up www.google.com)
grep -q "^127\.0\.0\.1 www\.google\.com $HOST\$" /etc/hosts || echo "127.0.0.1 www.google.com $HOST" >> /etc/hosts

# users file (dovecot passwd-file): address:{PLAIN}password:uid:gid::home
: > "$STATE/users.new"
while read -r l_address l_password _; do
    [ -z "$l_address" ] && continue
    echo "$l_address:{PLAIN}$l_password:65534:65534::$STATE/mail/$l_address::" >> "$STATE/users.new"
done < "$DATA/users"
mv "$STATE/users.new" "$STATE/users"
chmod 644 "$STATE/users"

# mails: each .eml becomes a maildir file, timed by its Date header; dovecot assigns the UIDs
for l_userdir in "$DATA"/*/; do
    l_user=$(basename "$l_userdir")
    grep -q "^$l_user:" "$STATE/users" || continue
    while IFS= read -r -d '' l_eml; do
        l_rel=${l_eml#"$l_userdir"}
        l_folder=$(dirname "$l_rel")
        l_box="$STATE/mail/$l_user/Maildir/$l_folder"
        mkdir -p "$l_box/cur" "$l_box/new" "$l_box/tmp"
        l_date=$(sed -n 's/^Date:[[:space:]]*//p;/^\r\?$/q' "$l_eml" | head -1 | tr -d '\r')
        l_time=$(date -d "$l_date" +%s 2>/dev/null || date +%s)
        l_base="$l_time.M$(sha1sum "$l_eml" | cut -c1-16).standin"
        if ! ls "$l_box/cur/$l_base"* "$l_box/new/$l_base"* >/dev/null 2>&1; then
            case "$l_eml" in
                *.seen.eml) l_file="$l_box/cur/$l_base:2,S" ;;
                *) l_file="$l_box/cur/$l_base:2," ;;
            esac
            cp "$l_eml" "$l_file"
            touch -d "@$l_time" "$l_file"
        fi
    done < <(find "$l_userdir" -name '*.eml' -print0)
done
chown -R nobody:nogroup "$STATE/mail"

# calendars and contacts: loaded anew each time
rm -rf "$STATE/google"
for l_userdir in "$DATA"/*/; do
    l_user=$(basename "$l_userdir")
    grep -q "^$l_user:" "$STATE/users" || continue
    mkdir -p "$STATE/google/$l_user"
    if [ -d "$l_userdir/calendars" ]; then
        cp -r "$l_userdir/calendars" "$STATE/google/$l_user/"
    fi
    if [ -f "$l_userdir/contacts.vcf" ]; then
        cp "$l_userdir/contacts.vcf" "$STATE/google/$l_user/"
    fi
done

cat > "$CONF" <<EOF
# dovecot config of the Gmail stand-in (written by stubs/gmail/start.sh)
protocols = imap
listen = 127.0.0.1
base_dir = $STATE/run
log_path = $STATE/dovecot.log
ssl = required
ssl_cert = <$STATE/$HOST.crt
ssl_key = <$STATE/$HOST.key
ssl_dh = </usr/share/dovecot/dh.pem
disable_plaintext_auth = yes
auth_mechanisms = plain login
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%u $STATE/users
}
userdb {
  driver = passwd-file
  args = username_format=%u $STATE/users
}
mail_location = maildir:~/Maildir:LAYOUT=fs:INBOX=~/Maildir/INBOX
namespace inbox {
  inbox = yes
  separator = /
}
service imap-login {
  inet_listener imap {
    port = 0
  }
  inet_listener imaps {
    address = 127.0.0.1
    port = 993
    ssl = yes
  }
}
EOF

# (re)start: stop the instance this config started before, then start it
if [ -f "$STATE/run/master.pid" ] && kill -0 "$(cat "$STATE/run/master.pid")" 2>/dev/null; then
    dovecot -c "$CONF" stop
    for _ in $(seq 50); do
        kill -0 "$(cat "$STATE/run/master.pid" 2>/dev/null)" 2>/dev/null || break
        sleep 0.1
    done
fi
dovecot -c "$CONF"
for _ in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/993) 2>/dev/null && break
    sleep 0.1
done
echo "Gmail stand-in: imaps://$HOST:993, users in $STATE/users, CA $STATE/ca.crt"
