#!/usr/bin/env python3
"""Stand-in for Trac with its XML-RPC plugin (/login/xmlrpc, HTTP Basic), for trying and testing
003_TracIntegration on this machine. Tickets live in memory; attachments are written to a folder.

    python3 stubs/trac_xmlrpc_stub.py --port 8000 --user trac --password secret \
        --versions 1.0,2.0 --attachments /tmp/att

Methods: ticket.create, ticket.get, ticket.query (field=value, field!=value, field~=value joined
by &), ticket.putAttachment, ticket.version.getAll and system.multicall. An unknown ticket is a fault.
"""
import argparse
import base64
import datetime
import os
from xmlrpc.client import Fault
from xmlrpc.server import SimpleXMLRPCRequestHandler, SimpleXMLRPCServer


class Trac:
    def __init__(self, versions, folder):
        self.versions, self.folder, self.tickets = versions, folder, {}

    def ticket(self, ticket_id):
        if ticket_id not in self.tickets:
            raise Fault(404, "Ticket %s does not exist." % ticket_id)
        return self.tickets[ticket_id]

    def create(self, summary, description, attributes=None, notify=False):
        ticket_id = len(self.tickets) + 1
        now = datetime.datetime.now().replace(microsecond=0)
        attrs = dict(attributes or {}, summary=summary, description=description, status="new")
        self.tickets[ticket_id] = [ticket_id, now, now, attrs]
        return ticket_id

    def get(self, ticket_id):
        return self.ticket(ticket_id)

    def query(self, qstr="status!=closed"):
        tests = []
        for part in filter(None, qstr.split("&")):
            for op in ("!=", "~=", "="):
                if op in part:
                    field, value = part.split(op, 1)
                    tests.append((field, op, value))
                    break
            else:
                raise Fault(1, "Invalid query: %s" % part)
        matches = {"=": lambda a, v: a == v, "!=": lambda a, v: a != v, "~=": lambda a, v: v in a}
        return [tid for tid, (_, _, _, attrs) in sorted(self.tickets.items())
                if all(matches[op](str(attrs.get(f, "")), v) for f, op, v in tests)]

    def put_attachment(self, ticket_id, filename, description, data, replace=True):
        self.ticket(ticket_id)
        folder = os.path.join(self.folder, str(ticket_id))
        os.makedirs(folder, exist_ok=True)
        path = os.path.join(folder, os.path.basename(filename))
        if os.path.exists(path) and not replace:
            base, ext = os.path.splitext(path)
            path = "%s.%d%s" % (base, len(os.listdir(folder)), ext)
        with open(path, "wb") as f:
            f.write(data)
        return os.path.basename(path)

    def versions_all(self):
        return self.versions


class Handler(SimpleXMLRPCRequestHandler):
    rpc_paths = ("/login/xmlrpc",)

    def parse_request(self):
        if not super().parse_request():
            return False
        expected = "Basic " + base64.b64encode(self.server.credentials.encode()).decode()
        if self.headers.get("Authorization") == expected:
            return True
        self.send_response(401)
        self.send_header("WWW-Authenticate", 'Basic realm="trac"')
        self.send_header("Content-Length", "0")
        self.end_headers()
        return False


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--port", type=int, default=8000)
    p.add_argument("--user", required=True)
    p.add_argument("--password", required=True)
    p.add_argument("--versions", default="1.0", help="comma-separated versions offered")
    p.add_argument("--attachments", required=True, help="folder where attachments land")
    a = p.parse_args()
    server = SimpleXMLRPCServer(("127.0.0.1", a.port), Handler, logRequests=False, use_builtin_types=True)
    server.credentials = "%s:%s" % (a.user, a.password)
    trac = Trac([v for v in a.versions.split(",") if v], a.attachments)
    for name, func in (("ticket.create", trac.create), ("ticket.get", trac.get),
                       ("ticket.query", trac.query), ("ticket.putAttachment", trac.put_attachment),
                       ("ticket.version.getAll", trac.versions_all)):
        server.register_function(func, name)
    server.register_multicall_functions()
    print("ready on port %d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
