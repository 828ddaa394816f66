#!/usr/bin/env python3
"""Stand-in for QuietRead's own server, which is not to be had here.

It answers the requests that src/Api.cs makes, from data.json beside it:
  GET  /QuietRead/config/config_lang_<anything>  the config (GetConfigMessage.RspMsg)
  GET  /QuietRead/checkUpdate?version=N           update notice, newer than N or not
  POST /QuietRead/reward                          reward info
  GET  /QuietRead/certInfo?data=...               licence check: it always refuses
Usage: python3 server.py [port]   (listens on 127.0.0.1, port 8081 by default)
"""
import base64
import binascii
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

PREFIX = "/QuietRead/"
KEY = 58  # Api.Chiper: the licence request and answer are XOR-ed with it, then Base64

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json"), encoding="utf-8") as f:
    DATA = json.load(f)


def xor(data):
    return bytes(b ^ KEY for b in data)


def encrypt(text):
    return base64.b64encode(xor(text.encode("utf-8"))).decode("ascii")


def decrypt(text):
    return xor(base64.b64decode(text, validate=True)).decode("utf-8")


def ok(data):
    return {"errCode": 0, "errMsg": "", "data": data}


def error(msg):
    return {"errCode": 1, "errMsg": msg, "data": None}


def check_update(version):
    try:
        version = int(version)
    except ValueError:
        version = 0
    if version < 1:
        return error("版本号无效")
    newest = DATA["newestVersion"]
    if version < newest:
        return ok({"Tip": "发现新版本 %d，请下载更新。" % newest, "Url": DATA["config"]["UpdateAppUrl"], "UpdateType": 1})
    return ok({"Tip": "已是最新版本。", "Url": DATA["config"]["UpdateAppUrl"], "UpdateType": 0})


def cert_info(data):
    try:
        request = json.loads(decrypt(data))
    except (binascii.Error, UnicodeDecodeError, ValueError):
        return error("授权请求无法解析")
    answer = dict(DATA["cert"], ReqTag=request.get("ReqTag"), DealType=1, AckActionType=1)
    return ok({"Data": encrypt(json.dumps(answer, ensure_ascii=False))})


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if url.path.startswith(PREFIX + "config/config_lang_"):
            self.send_json(DATA["config"])
        elif url.path == PREFIX + "checkUpdate":
            self.send_json(check_update(query.get("version", [""])[0]))
        elif url.path == PREFIX + "certInfo":
            self.send_json(cert_info(query.get("data", [""])[0]))
        else:
            self.send_error(404)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if urlsplit(self.path).path == PREFIX + "reward":
            try:
                json.loads(body or b"{}")
            except ValueError:
                self.send_json(error("请求内容不是 JSON"))
                return
            self.send_json(ok(DATA["reward"]))
        else:
            self.send_error(404)

    def send_json(self, value):
        body = json.dumps(value, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8081
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()


if __name__ == "__main__":
    main()
