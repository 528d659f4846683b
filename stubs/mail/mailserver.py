#!/usr/bin/python3
"""
Stand-in for the SMTP and IMAP servers that cybetix.mail.func.mainInit connects to (BACKEND_MAIL).

Both ports speak TLS from the first byte, with a test certificate for 127.0.0.1 and localhost that
it makes with openssl at start in FOLDER (cert.pem, key.pem) unless they are there already; a run
trusts it through SSL_CERT_FILE=FOLDER/cert.pem.
SMTP (Debian's python3-aiosmtpd): takes AUTH LOGIN/PLAIN for the logins given, refuses mail before
a login, and keeps each mail it receives as FOLDER/<n>.eml.
IMAP: greeting, CAPABILITY, LOGIN for the same logins, LIST (INBOX only), NOOP, LOGOUT.

    mailserver.py --folder FOLDER --smtp PORT --imap PORT --login user:password [--login ...]
"""
import argparse
import asyncio
import os
import re
import ssl
import subprocess

from aiosmtpd.smtp import SMTP, AuthResult


def certificate(folder):
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    if not os.path.exists(cert):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2",
                        "-keyout", key, "-out", cert + ".new", "-subj", "/CN=localhost",
                        "-addext", "subjectAltName=IP:127.0.0.1,DNS:localhost"],
                       check=True, capture_output=True)
        os.replace(cert + ".new", cert)
    context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    context.load_cert_chain(cert, key)
    return context


class keeper:
    """aiosmtpd handler: writes each received mail to the folder as the next <n>.eml."""

    def __init__(self, folder):
        self.folder = folder
        self.count = 0

    async def handle_DATA(self, server, session, envelope):
        self.count += 1
        path = os.path.join(self.folder, f"{self.count}.eml")
        with open(path + ".new", "wb") as f:
            f.write(envelope.original_content or envelope.content)
        os.replace(path + ".new", path)
        return "250 OK kept"


def authenticator(logins):
    def check(server, session, envelope, mechanism, auth_data):
        login = auth_data.login.decode()
        ok = login in logins and logins[login] == auth_data.password.decode()
        return AuthResult(success=ok, handled=False)
    return check


async def imap_words(reader, writer):
    """Reads one command line into words: atoms, "quoted" strings and {n} literals."""
    words, line = [], await reader.readline()
    while line:
        text = line.decode("utf-8", "replace").rstrip("\r\n")
        literal = re.search(r"\{(\d+)(\+?)\}$", text)
        if literal:
            text = text[:literal.start()]
        for quoted, atom in re.findall(r'"((?:[^"\\]|\\.)*)"|(\S+)', text):
            words.append(re.sub(r"\\(.)", r"\1", quoted) if atom == "" else atom)
        if not literal:
            return words
        if not literal.group(2):
            writer.write(b"+ Ready\r\n")
            await writer.drain()
        words.append((await reader.readexactly(int(literal.group(1)))).decode())
        line = await reader.readline()
    return None


def imap_server(logins):
    async def session(reader, writer):
        user = None
        writer.write(b"* OK IMAP4rev1 stand-in ready\r\n")
        try:
            while (words := await imap_words(reader, writer)) is not None:
                if len(words) < 2:
                    writer.write(b"* BAD no command\r\n")
                    continue
                tag, command, args = words[0], words[1].upper(), words[2:]
                reply = f"{tag} OK {command} completed"
                if command == "CAPABILITY":
                    writer.write(b"* CAPABILITY IMAP4rev1\r\n")
                elif command == "LOGIN":
                    if len(args) == 2 and args[0] in logins and logins[args[0]] == args[1]:
                        user = args[0]
                    else:
                        reply = f"{tag} NO [AUTHENTICATIONFAILED] LOGIN failed"
                elif command == "LIST" and user and len(args) == 2:
                    if args[1] == "":
                        writer.write(b'* LIST (\\Noselect) "/" ""\r\n')
                    elif args[1].upper() in ("INBOX", "*", "%"):
                        writer.write(b'* LIST (\\HasNoChildren) "/" INBOX\r\n')
                elif command == "LOGOUT":
                    writer.write(b"* BYE logging out\r\n")
                    writer.write(f"{reply}\r\n".encode())
                    break
                elif command != "NOOP":
                    reply = f"{tag} BAD {command} not known here"
                writer.write(f"{reply}\r\n".encode())
                await writer.drain()
        except (ConnectionError, asyncio.IncompleteReadError):
            pass
        finally:
            writer.close()
    return session


async def main():
    parser = argparse.ArgumentParser(description="SMTP and IMAP stand-in for mainInit")
    parser.add_argument("--folder", required=True)
    parser.add_argument("--smtp", type=int, required=True)
    parser.add_argument("--imap", type=int, required=True)
    parser.add_argument("--login", action="append", default=[], help="user:password")
    args = parser.parse_args()
    os.makedirs(args.folder, exist_ok=True)
    logins = dict(login.split(":", 1) for login in args.login)
    context = certificate(args.folder)
    loop = asyncio.get_running_loop()
    handler = keeper(args.folder)
    smtp = await loop.create_server(
        lambda: SMTP(handler, hostname="localhost", authenticator=authenticator(logins),
                     auth_required=True, auth_require_tls=False),
        "127.0.0.1", args.smtp, ssl=context)
    imap = await asyncio.start_server(imap_server(logins), "127.0.0.1", args.imap, ssl=context)
    print(f"smtp {args.smtp} imap {args.imap} ready", flush=True)
    async with smtp, imap:
        await asyncio.gather(smtp.serve_forever(), imap.serve_forever())


if __name__ == "__main__":
    asyncio.run(main())
