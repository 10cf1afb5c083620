"""Stand-in for the web services BedBuddy calls, served as an HTTP proxy on 127.0.0.1.

Usage: python3 webservices.py PORT UPDATES_FOLDER CERT KEY. BedBuddy reaches it through the http_proxy variable.
- www.google.com: any page (the connection check)
- checkip.dyndns.org: the caller's address
- www.telize.com/geoip/IP: latitude and longitude of IP from positions.tsv beside this file
- www.earthtools.org/sun/LAT/LON/DAY/MONTH/TZ/DST: sunrise and sunset from the sunrise equation
- https://updates.example/PATH (tunnelled, with the certificate CERT): the file PATH under UPDATES_FOLDER
"""
import datetime, json, math, os, ssl, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))


def sun_times(lat, lon, day, month, tz, dst):
    """Sunrise and sunset (minutes after local midnight) for the day, from the NOAA sunrise equation."""
    n = datetime.date(datetime.date.today().year, month, day).timetuple().tm_yday
    g = 2 * math.pi / 365 * (n - 1)
    eqtime = 229.18 * (0.000075 + 0.001868 * math.cos(g) - 0.032077 * math.sin(g)
                       - 0.014615 * math.cos(2 * g) - 0.040849 * math.sin(2 * g))
    decl = (0.006918 - 0.399912 * math.cos(g) + 0.070257 * math.sin(g) - 0.006758 * math.cos(2 * g)
            + 0.000907 * math.sin(2 * g) - 0.002697 * math.cos(3 * g) + 0.00148 * math.sin(3 * g))
    lat = math.radians(lat)
    cos_ha = math.cos(math.radians(90.833)) / (math.cos(lat) * math.cos(decl)) - math.tan(lat) * math.tan(decl)
    ha = math.degrees(math.acos(max(-1.0, min(1.0, cos_ha))))
    noon = 720 - 4 * lon - eqtime + 60 * (tz + dst)
    return noon - 4 * ha, noon + 4 * ha


def clock(minutes):
    seconds = round(minutes * 60) % 86400
    return "%02d:%02d:%02d" % (seconds // 3600, seconds // 60 % 60, seconds % 60)


class Handler(BaseHTTPRequestHandler):
    tunnel = None

    def do_CONNECT(self):
        """Opens a TLS tunnel to updates.example, whose requests do_GET then answers."""
        if self.path != "updates.example:443":
            return self.send_error(404)
        self.send_response(200)
        self.end_headers()
        self.connection = TLS.wrap_socket(self.connection, server_side=True)
        self.rfile, self.wfile = self.connection.makefile("rb"), self.connection.makefile("wb", buffering=0)
        self.tunnel, self.close_connection = "https://updates.example", False

    def do_GET(self):
        try:
            body, kind = self.answer(urlsplit((self.tunnel or "") + self.path))
        except (ValueError, IndexError):
            body, kind = None, None
        data = (body if body is not None else "not found").encode()
        self.send_response(200 if body is not None else 404)
        self.send_header("Content-Type", kind or "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def answer(self, url):
        """The page and its content type for the URL asked, or None where there is none."""
        parts = url.path.strip("/").split("/")
        body, kind = None, "text/html"
        if url.hostname == "www.google.com":
            body = "<html><body>online</body></html>"
        elif url.hostname == "checkip.dyndns.org":
            body = ("<html><head><title>Current IP Check</title></head><body>Current IP Address: %s</body></html>"
                    % self.client_address[0])
        elif url.hostname == "www.telize.com" and parts[0] == "geoip":
            with open(os.path.join(HERE, "positions.tsv")) as table:
                rows = {row[0]: row[1:] for row in (line.split() for line in table) if len(row) == 3}
            if parts[-1] in rows:
                lat, lon = rows[parts[-1]]
                body, kind = '{"ip": "%s", "latitude": %s, "longitude": %s}' % (parts[-1], lat, lon), "application/json"
        elif url.hostname == "www.earthtools.org" and parts[0] == "sun" and len(parts) == 7:
            lat, lon = float(parts[1]), float(parts[2])
            rise, set_ = sun_times(lat, lon, int(parts[3]), int(parts[4]), float(parts[5]), float(parts[6]))
            body, kind = ("<sun><location><latitude>%s</latitude><longitude>%s</longitude></location>"
                          "<morning><sunrise>%s</sunrise></morning><evening><sunset>%s</sunset></evening></sun>"
                          % (lat, lon, clock(rise), clock(set_))), "text/xml"
        elif url.hostname == "updates.example" and url.scheme == "https":
            path = os.path.realpath(os.path.join(UPDATES, url.path.lstrip("/")))
            if path.startswith(UPDATES + os.sep) and os.path.isfile(path):
                with open(path, encoding="utf-8") as f:
                    body, kind = f.read(), "text/xml"
        return body, kind


if __name__ == "__main__":
    UPDATES = os.path.realpath(sys.argv[2])
    TLS = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    TLS.load_cert_chain(sys.argv[3], sys.argv[4])
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
