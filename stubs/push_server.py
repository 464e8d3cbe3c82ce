#!/usr/bin/env python3
"""Stand-in for the push service (the FCM legacy HTTP API), for this machine.

    python3 stubs/push_server.py [port] [file]      (defaults: 5080, /tmp/fentera_push.jsonl)

Listens on 127.0.0.1. POST /fcm/send takes {"to": token} or {"registration_ids": [...]} with a
"notification"; without an "Authorization: key=..." header it answers 401. Each non-empty id
counts as a success, any other as a failure, answered as FCM does ({"success": n, "failure": m,
"results": [...]}). Every request it answers 200 is appended to the file as one JSON line;
GET /fcm/sent returns those lines as a JSON array.
"""
import json
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORTA = int(sys.argv[1]) if len(sys.argv) > 1 else 5080
ARQUIVO = sys.argv[2] if len(sys.argv) > 2 else "/tmp/fentera_push.jsonl"


class Push(BaseHTTPRequestHandler):
    def responder(self, codigo, corpo):
        dados = json.dumps(corpo).encode()
        self.send_response(codigo)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(dados)))
        self.end_headers()
        self.wfile.write(dados)

    def do_POST(self):
        if self.path != "/fcm/send":
            return self.responder(404, {"error": "NotFound"})
        if not self.headers.get("Authorization", "").startswith("key="):
            return self.responder(401, {"error": "Unauthorized"})
        try:
            pedido = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
            ids = pedido["registration_ids"] if "registration_ids" in pedido else [pedido.get("to")]
        except (ValueError, TypeError, AttributeError):
            return self.responder(400, {"error": "InvalidJson"})
        resultados = [{"message_id": "0:" + uuid.uuid4().hex} if isinstance(i, str) and i else {"error": "MissingRegistration"}
                      for i in ids]
        sucesso = sum("message_id" in r for r in resultados)
        with open(ARQUIVO, "a", encoding="utf-8") as f:
            f.write(json.dumps(pedido) + "\n")
        self.responder(200, {"multicast_id": uuid.uuid4().int >> 65, "success": sucesso, "failure": len(resultados) - sucesso,
                             "canonical_ids": 0, "results": resultados})

    def do_GET(self):
        if self.path != "/fcm/sent":
            return self.responder(404, {"error": "NotFound"})
        try:
            with open(ARQUIVO, encoding="utf-8") as f:
                enviados = [json.loads(linha) for linha in f if linha.strip()]
        except FileNotFoundError:
            enviados = []
        self.responder(200, enviados)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORTA), Push).serve_forever()
