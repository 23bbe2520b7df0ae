# The local SMTP server of .ci/smtp: aiosmtpd (Debian's python3-aiosmtpd) with STARTTLS required, AUTH
# that takes EMail's own credentials only, and each mail added to the maildir DIR/mail.
# Usage: /usr/bin/python3 .ci/smtp.py DIR PORT   (DIR holds cert.pem and key.pem)
import ssl
import sys
import threading

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

directory, port = sys.argv[1], int(sys.argv[2])
context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
context.load_cert_chain(directory + "/cert.pem", directory + "/key.pem")


class Maildir(Mailbox):
    async def auth_login(self, server, args):
        """.NET's SmtpClient sends "AUTH login"; aiosmtpd takes mechanism names only as they are written."""
        return await server.auth_LOGIN(None, args)


def authenticate(server, session, envelope, mechanism, data):
    return AuthResult(success=data.login == b"app-mail@mailer.example" and data.password == b"SMTP_PASSWORD",
                      handled=False)


Controller(Maildir(directory + "/mail"), hostname="127.0.0.1", port=port, tls_context=context,
           require_starttls=True, auth_required=True, authenticator=authenticate).start()
threading.Event().wait()
