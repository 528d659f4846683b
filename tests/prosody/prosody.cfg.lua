-- Prosody's configuration for the XmppClient tests (tests/backend.Tests/prosodyFixture.cs starts
-- `prosody -F --config` on it and stops it by its process id).
-- The test run sets PROSODY_DIR (data, pid, log, test certificate), PROSODY_C2S and PROSODY_TLS (ports).
run_as_root = true -- the CI runs as root, which prosody refuses without this
data_path = ENV_PROSODY_DIR
pidfile = ENV_PROSODY_DIR .. "/prosody.pid"
log = { info = ENV_PROSODY_DIR .. "/prosody.log" }
interfaces = { "127.0.0.1" }
c2s_ports = { tonumber(ENV_PROSODY_C2S) }
c2s_direct_tls_ports = { tonumber(ENV_PROSODY_TLS) }
-- the client signs in (SASL PLAIN or jabber:iq:auth) on the plain port as well
c2s_require_encryption = false
allow_unencrypted_plain_auth = true
authentication = "internal_hashed"
modules_enabled = { "roster", "saslauth", "tls", "legacyauth", "disco" }
modules_disabled = { "s2s" }
certificates = ENV_PROSODY_DIR

VirtualHost "localhost"
