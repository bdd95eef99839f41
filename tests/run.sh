#!/usr/bin/env bash
# Builds the site, serves a copy of it with the sample thumbs.db on 127.0.0.1:8080 and checks it over HTTP.
cd "$(dirname "$0")/.." || exit 1
dotnet build src || exit 1
site=$(mktemp -d)
mkdir "$site/src"
cp -r src/thumbs.aspx src/Global.asax src/bin tests/data/* "$site/src"
cp nginx.conf "$site"
fastcgi-mono-server4 --applications=/:"$site/src" --socket=tcp:127.0.0.1:9000 & fastcgi=$!
nginx -p "$site" -c nginx.conf & nginx=$!
trap 'kill $fastcgi $nginx' EXIT
url=http://127.0.0.1:8080/thumbs.aspx
passed=0 failed=0
check() {
    if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
page=$(curl -s --retry 30 --retry-connrefused --retry-delay 1 $url)
check "gallery shows a.jpg and b c.jpg, not gone.jpg" \
    'grep -q "thumbs.aspx?thumb=a.jpg" <<< "$page" && grep -q "thumbs.aspx?thumb=b+c.jpg" <<< "$page" && ! grep -q gone.jpg <<< "$page"'
curl -s -D "$site/headers" -o "$site/thumb" "$url?thumb=b+c.jpg"
check "thumb=b+c.jpg returns its JPEG" 'cmp "$site/thumb" "tests/data/b c.jpg" && grep -qi "^content-type: image/jpg" "$site/headers"'
rm "$site/src/thumbs.db"
check "no thumbs.db" 'curl -s $url | grep -q "Thumbs.db Not Found!"'
echo "$passed passed, $failed failed"
[ $failed = 0 ]
