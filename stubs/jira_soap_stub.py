#!/usr/bin/env python3
"""Stand-in for JIRA's SOAP service (RPC style, /rpc/soap/jirasoapservice-v2), for trying and
testing 001_JiraConsoleApplication on this machine. Keeps everything in memory; attachments are
written to a folder.

    python3 stubs/jira_soap_stub.py --port 8080 --user jira --password secret --attachments /tmp/att

Operations: login, createIssue, addBase64EncodedAttachmentsToIssue, getIssuesFromJqlSearch
("project = KEY"). A bad token, password or issue key answers a SOAP fault.
"""
import argparse
import base64
import http.server
import os
import re
import uuid
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
NS = "http://soap.rpc.jira.atlassian.com"
ISSUE_FIELDS = ("key", "project", "type", "priority", "summary", "description", "environment",
                "reporter", "assignee", "duedate")


class Fault(Exception):
    pass


def local(tag):
    return tag.rsplit("}", 1)[-1]


class Jira:
    def __init__(self, user, password, folder):
        self.user, self.password, self.folder = user, password, folder
        self.tokens, self.issues, self.counters = set(), [], {}

    def check(self, params):
        if params.get("in0") not in self.tokens:
            raise Fault("Invalid or expired token")

    def issue(self, key):
        for issue in self.issues:
            if issue["key"] == key:
                return issue
        raise Fault("Issue %s does not exist" % key)

    def login(self, params):
        if (params.get("in0"), params.get("in1")) != (self.user, self.password):
            raise Fault("Invalid username or password")
        token = uuid.uuid4().hex
        self.tokens.add(token)
        return escape(token)

    def createIssue(self, params):
        self.check(params)
        fields = {local(e.tag): e.text or "" for e in params.get("in1", [])}
        project = fields.get("project", "")
        if not project:
            raise Fault("The issue has no project")
        self.counters[project] = self.counters.get(project, 0) + 1
        fields["key"] = "%s-%d" % (project, self.counters[project])
        self.issues.append(fields)
        return issue_xml(fields)

    def addBase64EncodedAttachmentsToIssue(self, params):
        self.check(params)
        key = self.issue(params.get("in1")).get("key")
        names = [e.text or "" for e in params.get("in2", [])]
        datas = [e.text or "" for e in params.get("in3", [])]
        folder = os.path.join(self.folder, key)
        os.makedirs(folder, exist_ok=True)
        for name, data in zip(names, datas):
            with open(os.path.join(folder, os.path.basename(name)), "wb") as f:
                f.write(base64.b64decode(data))
        return "true"

    def getIssuesFromJqlSearch(self, params):
        self.check(params)
        m = re.fullmatch(r"\s*project\s*=\s*(\S+)\s*", params.get("in1") or "")
        if not m:
            raise Fault("Unsupported JQL: %s" % params.get("in1"))
        found = [i for i in self.issues if i["project"] == m.group(1)][:int(params.get("in2") or 0)]
        return "".join("<RemoteIssue>%s</RemoteIssue>" % issue_xml(i) for i in found)


def issue_xml(fields):
    return "".join("<%s>%s</%s>" % (n, escape(fields[n]), n) for n in ISSUE_FIELDS if n in fields)


def envelope(body):
    return ('<?xml version="1.0" encoding="utf-8"?><soapenv:Envelope xmlns:soapenv="%s">'
            "<soapenv:Body>%s</soapenv:Body></soapenv:Envelope>" % (SOAP, body)).encode("utf-8")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        status = 200
        try:
            data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
            call = ET.fromstring(data).find("{%s}Body" % SOAP)[0]
            name = local(call.tag)
            if name.startswith("_") or name not in vars(Jira):
                raise Fault("No such operation: %s" % name)
            params = {local(e.tag): (e.text if len(e) == 0 else list(e)) for e in call}
            value = getattr(self.server.jira, name)(params)
            body = ('<{0}Response xmlns="{1}"><{0}Return>{2}</{0}Return></{0}Response>'
                    .format(name, NS, value))
        except (Fault, ET.ParseError, TypeError, IndexError, ValueError) as e:
            status = 500
            body = ("<soapenv:Fault><faultcode>soapenv:Server</faultcode>"
                    "<faultstring>%s</faultstring></soapenv:Fault>" % escape(str(e)))
        reply = envelope(body)
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--port", type=int, default=8080)
    p.add_argument("--user", required=True)
    p.add_argument("--password", required=True)
    p.add_argument("--attachments", required=True, help="folder where attachments land")
    a = p.parse_args()
    server = http.server.ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    server.jira = Jira(a.user, a.password, a.attachments)
    print("ready on port %d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
