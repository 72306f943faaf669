#!/usr/bin/env python3
"""Stand-in for the cloud document service (the CYMEREL_RS REST server) that 004 BRIVANIA and 001 RENTAVEX
call; the real server cannot be had. It listens on 127.0.0.1 only and keeps everything in memory:
the accounts and their storage services are given in a JSON file (--data), documents uploaded into a
container are stored and listed there, upload URLs take the bytes PUT to them, and each upload or
processing request becomes a task that is completed at once (or fails when its input is missing).
OCR text is not computed: a processed document holds the bytes of its input, with the requested
media type.

Endpoints (all /CYMEREL_RS ones need HTTP Basic auth of an account; errors are JSON {"faultstring"}):
  GET  /CYMEREL_RS/user/validation                      the account, 401 for a wrong password
  GET  /CYMEREL_RS/services                             the account's storage services
  GET  /CYMEREL_RS/user/availableProcesses              the OCR process with its output media types
  GET  /CYMEREL_RS/container?service=&id=&part=attr     a folder's NAME (404 NoSuchResource if unknown)
  GET  /CYMEREL_RS/container?service=&id=&part=content  the folders and documents in a folder (only the folders
                                                        with resource_type=container)
  POST /CYMEREL_RS/container?service=&id=               multipart upload into a folder (with an OCR part:
                                                        stored under its output format) -> {"taskId"}
  POST /CYMEREL_RS/urls                                 {"contentType"} -> {"documentUrl"} to PUT a file to
  PUT  /inputs/<key>                                    the file of an upload URL (no auth: the URL is the key)
  POST /CYMEREL_RS/processors                           multipart {"dataReference", "documentProcess"} -> {"taskId"}
  GET  /CYMEREL_RS/tasks?id=                            {"tasks": [{"id", "type", "status", "numOfSubTask"}]}
  GET  /CYMEREL_RS/tasks?id=&part=documentUrl           {"documentUrls": [{"documentUrl"}]} of the result
  GET  /CYMEREL_RS/tasks?id=&part=document              the result's bytes
  GET  /files/<id>                                      a document's bytes (no auth)
  GET  /icons/service.png                               the services' icon (SERVICE_ICON_MEDIUM; no auth)
  GET  /CYMEREL_RS/search?container=service='s',id='c'&filter=defaults='key'
                                                        {"results": [documents under those folders whose NAME holds key]}
  GET  /CYMEREL_RS/document?service=&id=&part=content   {"taskId"} of a task holding the document (no conversion:
                                                        a media_type asked for is not made)
  GET  /CYMEREL_RS/document?service=&id=&part=thumbnail an image document's bytes (not scaled); 404 for others
  GET  /CYMEREL_RS/profile/setting                      the account's profile text as stored (empty when none)
  POST /CYMEREL_RS/profile/setting                      the body becomes the account's profile text
  GET  /, /signup, /forgotpassword, /about, /support/*  plain pages of the service's site (CYMEREL_Link and its
                                                        sign-up and forgot-password links, the support links of
                                                        RENTAVEX.ini; no auth, no form)
A service with "email": true is the "e-mail me" service: a file uploaded into it is mailed to the account,
written as <n>.eml (To: the account, Subject: the SUBJECT attribute, the file attached) into --outbox.

Start: python3 cloud_service.py --port 8750 --data accounts.json
"""
import argparse
import base64
import datetime
import itertools
import html
import json
import os
import re
import struct
import sys
import zlib
from email.message import EmailMessage
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

ATTR = "doc:attr:"
ROOT = "CYMEREL_ROOT_CONTAINER"
OCR_OUTPUTS = [
    ("application/pdf;searchable", "PDF (searchable)"),
    ("application/rtf", "RTF"),
    ("application/vnd.openxmlformats-officedocument.wordprocessingml.document", "DOCX"),
    ("application/msword", "DOC"),
    ("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "XLSX"),
    ("application/vnd.ms-excel", "XLS"),
    ("application/vnd.openxmlformats-officedocument.presentationml.presentation", "PPTX"),
    ("text/plain", "Text"),
    ("text/vcard", "vCard"),
]


class Store:
    def __init__(self, data):
        self.lock = threading.Lock()
        self.ids = itertools.count(1)
        self.accounts = {a["user"]: a for a in data["accounts"]}
        for account in data["accounts"]:
            for service in account.get("services", []):
                # a folder is {"name", "parent"} or just its name (then it lies in the root folder)
                folders = service.setdefault("containers", {})
                for cid, folder in list(folders.items()):
                    folders[cid] = folder if isinstance(folder, dict) else {"name": folder, "parent": ROOT}
                folders.setdefault(ROOT, {"name": service["name"], "parent": None})
        self.documents = {}  # id -> {name, mediaType, data, service, container}
        self.inputs = {}     # upload URL key -> bytes or None
        self.tasks = {}      # id -> task
        self.profiles = {}   # user -> profile text
        self.outbox = "."
        self.mails = 0

    def new_id(self, prefix):
        return "%s%d" % (prefix, next(self.ids))

    def add_task(self, kind, document):
        task = {"id": self.new_id("task"), "type": kind, "numOfSubTask": 0,
                "status": "COMPLETED" if document else "FAILED", "document": document}
        self.tasks[task["id"]] = task
        return task["id"]


def attributes(**values):
    return [{"name": ATTR + k, "value": v} for k, v in values.items()]


def parse_multipart(body, content_type):
    """The client's multipart/mixed body: its JSON parts and its one file (form fields are skipped)."""
    boundary = content_type.split("boundary=")[1].encode()
    result = {"json": [], "file": None}
    for part in body.split(b"--" + boundary)[1:]:
        if part.startswith(b"--"):
            break
        head, _, content = part.lstrip(b"\r\n").partition(b"\r\n\r\n")
        content = content[:-2] if content.endswith(b"\r\n") else content
        head = head.decode("utf-8", "replace")
        if "form-data" in head or not content.strip():
            continue
        if "application/json" in head:
            result["json"].append(json.loads(content.decode("utf-8")))
        else:
            result["file"] = content
    return result


class Handler(BaseHTTPRequestHandler):
    store = None

    def log_message(self, *args):
        pass

    def send(self, status, body=b"", media="application/json"):
        if not isinstance(body, bytes):
            body = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", media)
        self.send_header("Content-Length", str(len(body)))
        if status == 401:
            self.send_header("WWW-Authenticate", 'Basic realm="document service"')
        self.end_headers()
        self.wfile.write(body)

    def fault(self, status, text):
        self.send(status, {"faultstring": text})

    def base(self):
        return "http://%s:%d" % self.server.server_address[:2]

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length", 0)))

    def account(self):
        header = self.headers.get("Authorization", "")
        if not header.startswith("Basic "):
            self.fault(401, "csub:UnauthorizedUser")
            return None
        user, _, password = base64.b64decode(header[6:]).decode("utf-8").partition(":")
        account = self.store.accounts.get(user)
        if account is None or account["password"] != password:
            self.fault(401, "csub:UnauthorizedUser")
            return None
        return account

    def route(self, method):
        url = urlparse(self.path)
        self.queries = parse_qs(url.query)
        query = {k: v[0] for k, v in self.queries.items()}
        parts = url.path.strip("/").split("/")
        with self.store.lock:
            if parts[0] == "inputs" and method == "PUT":
                return self.put_input(parts[1])
            if parts[0] == "files" and method == "GET":
                return self.get_file(parts[1])
            if parts[0] == "icons" and method == "GET":
                return self.send(200, ICON, "image/png")
            if parts[0] in PAGES and method == "GET":
                return self.send(200, PAGES[parts[0]], "text/html; charset=utf-8")
            if parts[0] != "CYMEREL_RS":
                return self.fault(404, "NoSuchResource")
            account = self.account()
            if account is None:
                return
            handler = getattr(self, "%s_%s" % (method.lower(), "_".join(parts[1:])), None)
            if handler is None:
                return self.fault(404, "NoSuchResource")
            handler(account, query)

    def do_GET(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")

    def do_PUT(self):
        self.route("PUT")

    # --- account ---------------------------------------------------------------------------------
    def get_user_validation(self, account, query):
        self.send(200, {"user": account["user"]})

    def get_services(self, account, query):
        self.send(200, {"services": [
            {"id": s["id"], "name": s["name"], "description": s.get("description", s["name"]),
             "attributes": attributes(SERVICE_ICON_MEDIUM=self.base() + "/icons/service.png")} for s in account.get("services", [])]})

    def get_user_availableProcesses(self, account, query):
        media = [{"mediaType": m, "displayName": n} for m, n in OCR_OUTPUTS]
        self.send(200, {"availableProcesses": [{"process": "OCR", "input": [
            {"mediaType": "application/pdf", "displayName": "PDF"}], "output": media}], "message": ""})

    # --- containers and documents ----------------------------------------------------------------
    def find_container(self, account, query):
        service = next((s for s in account.get("services", []) if s["id"] == query.get("service")), None)
        if service is None or query.get("id") not in service["containers"]:
            self.fault(404, "NoSuchResource")
            return None
        return service

    def get_container(self, account, query):
        service = self.find_container(account, query)
        if service is None:
            return
        cid = query["id"]
        if query.get("part") == "content":
            children = [{"service": service["id"], "type": "CONTAINER", "id": fid, "tags": [], "attributes": attributes(NAME=f["name"])}
                        for fid, f in sorted(service["containers"].items()) if f["parent"] == cid]
            if query.get("resource_type") != "container":
                children += [{"service": service["id"], "type": "DOCUMENT", "id": did, "tags": [],
                              "attributes": attributes(NAME=d["name"], MEDIA_TYPE=d["mediaType"], SIZE=str(len(d["data"])), UPDATED=d["updated"])}
                             for did, d in sorted(self.store.documents.items())
                             if d["service"] == service["id"] and d["container"] == cid]
            return self.send(200, {"children": children})
        self.send(200, {"service": service["id"], "type": "CONTAINER", "id": cid, "tags": [],
                        "attributes": attributes(NAME=service["containers"][cid]["name"])})

    def post_container(self, account, query):
        service = self.find_container(account, query)
        if service is None:
            return
        form = parse_multipart(self.body(), self.headers["Content-Type"])
        meta = {a["name"]: a["value"] for j in form["json"] for a in j.get("attributes", [])}
        process = next((j for j in form["json"] if "processor" in j), None)
        media = meta.get("MEDIA_TYPE", "application/octet-stream")
        if process is not None:
            media = parameter(process, "output_format") or media
        if form["file"] is None:
            return self.fault(400, "BadValue")
        if service.get("email"):
            return self.send_mail(account, meta, media, form["file"])
        did = self.store.new_id("doc")
        self.store.documents[did] = {"name": meta.get("FILENAME", did), "mediaType": media, "data": form["file"],
                                     "service": service["id"], "container": query["id"], "updated": now()}
        self.send(200, {"taskId": self.store.add_task("OCR" if process else "STORE", did)})

    # --- upload URLs, processing and tasks -------------------------------------------------------
    def post_urls(self, account, query):
        request = json.loads(self.body().decode("utf-8"))
        key = self.store.new_id("in")
        self.store.inputs[key] = None
        self.send(200, {"documentUrl": "%s/inputs/%s?contentType=%s" % (self.base(), key, request.get("contentType", ""))})

    def put_input(self, key):
        if key not in self.store.inputs:
            return self.fault(403, "AccessDenied")
        self.store.inputs[key] = self.body()
        self.send(200)

    def post_processors(self, account, query):
        form = parse_multipart(self.body(), self.headers["Content-Type"])
        request = next((j for j in form["json"] if "documentProcess" in j), None)
        if request is None:
            return self.fault(400, "BadValue")
        key = urlparse(request.get("dataReference", "")).path.rsplit("/", 1)[-1]
        data = self.store.inputs.get(key)
        did = None
        if data is not None:
            did = self.store.new_id("doc")
            media = parameter(request["documentProcess"], "output_format") or "application/pdf"
            self.store.documents[did] = {"name": key, "mediaType": media, "data": data, "service": None, "container": None,
                                         "updated": now()}
        self.send(200, {"taskId": self.store.add_task("OCR", did)})

    def get_tasks(self, account, query):
        task = self.store.tasks.get(query.get("id"))
        if query.get("part") in ("documentUrl", "document"):
            if task is None or task["document"] is None:
                return self.fault(404, "NoSuchResource")
            if query["part"] == "document":
                document = self.store.documents[task["document"]]
                return self.send(200, document["data"], document["mediaType"])
            return self.send(200, {"documentUrls": [{"documentUrl": "%s/files/%s" % (self.base(), task["document"])}]})
        self.send(200, {"tasks": [{k: task[k] for k in ("id", "type", "status", "numOfSubTask")}] if task else []})

    def get_file(self, did):
        document = self.store.documents.get(did)
        if document is None:
            return self.fault(404, "NoSuchResource")
        self.send(200, document["data"], document["mediaType"])


    def send_mail(self, account, meta, media, data):
        mail = EmailMessage()
        mail["To"] = account["user"]
        mail["Subject"] = meta.get("SUBJECT", "")
        maintype, _, subtype = media.partition(";")[0].partition("/")
        mail.add_attachment(data, maintype=maintype or "application", subtype=subtype or "octet-stream",
                            filename=meta.get("FILENAME", "scan"))
        self.store.mails += 1
        with open(os.path.join(self.store.outbox, "%d.eml" % self.store.mails), "wb") as f:
            f.write(bytes(mail))
        self.send(200, {"taskId": self.store.add_task("MAIL", None)})

    # --- search, documents and the user profile --------------------------------------------------
    def get_search(self, account, query):
        key = html.unescape(re.search(r"defaults='(.*)'", query.get("filter", "") or "defaults=''").group(1)).lower()
        results = []
        for value in self.queries.get("container", []):
            place = dict(re.findall(r"(\w+)='([^']*)'", value))
            service = next((s for s in account.get("services", []) if s["id"] == place.get("service")), None)
            if service is None:
                continue
            folders = {place.get("id")}
            while True:  # the folder and every folder under it
                more = {fid for fid, f in service["containers"].items() if f["parent"] in folders} - folders
                if not more:
                    break
                folders |= more
            results += [{"service": service["id"], "type": "DOCUMENT", "id": did, "tags": [],
                         "attributes": attributes(NAME=d["name"], MEDIA_TYPE=d["mediaType"], SIZE=str(len(d["data"])), UPDATED=d["updated"])}
                        for did, d in sorted(self.store.documents.items())
                        if d["service"] == service["id"] and d["container"] in folders and key in d["name"].lower()]
        self.send(200, {"results": results, "faults": []})

    def get_document(self, account, query):
        did = query.get("id")
        document = self.store.documents.get(did)
        if document is None or document["service"] != query.get("service"):
            return self.fault(404, "NoSuchResource")
        if query.get("part") == "thumbnail":
            if not document["mediaType"].startswith("image/"):
                return self.fault(404, "NoSuchResource")
            return self.send(200, document["data"], document["mediaType"])
        self.send(200, {"taskId": self.store.add_task("RETRIEVE", did)})

    def get_profile_setting(self, account, query):
        self.send(200, self.store.profiles.get(account["user"], b""), "application/xml")

    def post_profile_setting(self, account, query):
        self.store.profiles[account["user"]] = self.body()
        self.send(200)


def png(width, height, rgb):
    """A PNG image of one colour."""
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF)
    rows = b"".join(b"\x00" + bytes(rgb) * width for _ in range(height))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


ICON = png(32, 32, (0, 90, 170))
PAGES = {name: ("<!DOCTYPE html><html><head><title>%s</title></head><body><h1>%s</h1><p>%s</p></body></html>"
                % (title, title, text)).encode()
         for name, title, text in [("", "Document service", "The cloud document service stand-in."),
                                   ("signup", "Sign up", "Accounts of the stand-in are given in its JSON file (--data)."),
                                   ("forgotpassword", "Forgot password", "Passwords of the stand-in are given in its JSON file (--data)."),
                                   ("about", "About", "The cloud document service stand-in."),
                                   ("support", "Support", "The cloud document service stand-in.")]}


def now():
    return datetime.datetime.now(datetime.timezone.utc).strftime("%Y-%m-%dT%H:%M:%SZ")


def parameter(process, key):
    for p in process.get("parameters", []):
        if p.get("key") == key and p.get("value"):
            return p["value"][0]
    return None


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8750)
    parser.add_argument("--outbox", default=".", help="folder of the mails of the e-mail me service")
    parser.add_argument("--data", required=True, help="JSON file: {\"accounts\": [{\"user\", \"password\", \"services\": [{\"id\", \"name\", \"containers\": {id: name or {\"name\", \"parent\"}}}]}]}")
    args = parser.parse_args()
    with open(args.data, encoding="utf-8") as f:
        Handler.store = Store(json.load(f))
    Handler.store.outbox = args.outbox
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("listening on http://127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    sys.exit(main())
