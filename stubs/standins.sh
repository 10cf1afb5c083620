# Sourced by stubs/start.sh and tests/run.sh: sets up the stand-ins in stubs/ for BedBuddy under Mono
# in this HOME, starts the web services server (and Xvfb when there is no DISPLAY) and stops them
# when the sourcing script ends.
STUBS="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
gcc -shared -fPIC -o "$STUBS/libgamma.so" "$STUBS/gamma.c"
# Every Windows has the Run key; a fresh Mono registry does not
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
cat > "$HOME/.mono/config" <<CONFIG
<configuration>
  <dllmap dll="user32.dll">
    <dllentry dll="$STUBS/libgamma.so" name="GetDC" target="GetDC"/>
    <dllentry dll="$STUBS/libgamma.so" name="ReleaseDC" target="ReleaseDC"/>
  </dllmap>
  <dllmap dll="gdi32.dll">
    <dllentry dll="$STUBS/libgamma.so" name="GetDeviceGammaRamp" target="GetDeviceGammaRamp"/>
    <dllentry dll="$STUBS/libgamma.so" name="SetDeviceGammaRamp" target="SetDeviceGammaRamp"/>
  </dllmap>
</configuration>
CONFIG
# The update feed comes over HTTPS, with a certificate made once for this HOME and trusted by its Mono
if [ ! -f "$HOME/.updates.pem" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=updates.example -addext subjectAltName=DNS:updates.example \
        -keyout "$HOME/.updates.key" -out "$HOME/.updates.pem" 2>/dev/null
    cert-sync --quiet --user "$HOME/.updates.pem"
fi
export PATH="$STUBS:$PATH" GAMMA_RAMP="$HOME/.gamma-ramp" SHUTDOWN_LOG="$HOME/.shutdown-log"
port=${BEDBUDDY_PORT:-8642}
python3 "$STUBS/webservices.py" "$port" "${BEDBUDDY_UPDATES:-$STUBS/updates}" "$HOME/.updates.pem" "$HOME/.updates.key" &
pids=$!
export http_proxy=http://127.0.0.1:$port
if [ -z "$DISPLAY" ]; then
    Xvfb :99 -nolisten tcp &
    pids="$pids $!"
    export DISPLAY=:99
fi
trap 'kill $pids' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.2; done
