#!/bin/sh
# Set-up for the catalogue web service stand-in (stubs/CatalogueServer.cs): makes its self-signed
# certificate for 127.0.0.1 and adds it to the user's Mono trust store, so that the store plug-in's
# HTTPS binding accepts the stand-in like the real service. The certificate and its key (PKCS#12,
# empty password) stay in $TORMERA_CATALOGUE_CERT_DIR, by default ~/.config/tormera-catalogue.
set -e
dir="${TORMERA_CATALOGUE_CERT_DIR:-$HOME/.config/tormera-catalogue}"
mkdir -p "$dir"
if [ ! -f "$dir/catalogue.pfx" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=127.0.0.1" \
    -addext "subjectAltName=IP:127.0.0.1,DNS:127.0.0.1,DNS:localhost" \
    -keyout "$dir/catalogue.key" -out "$dir/catalogue.crt" 2>/dev/null
  openssl pkcs12 -export -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 \
    -inkey "$dir/catalogue.key" -in "$dir/catalogue.crt" -out "$dir/catalogue.pfx"
fi
cert-sync --quiet --user "$dir/catalogue.crt"
