#!/usr/bin/env python3
"""Game-server stand-in: an echo server speaking NetManaInterface's framing.

Each message is a uint32 length (little-endian) followed by that many bytes; every message
received is sent back unchanged to the same connection. Listens on 127.0.0.1 only.

    python3 stubs/server/echo_server.py PORT     (PORT 0 picks a free port)

Prints "echo server listening on 127.0.0.1:<port>" once it accepts connections.
"""
import socket
import struct
import sys
import threading


def read_full(conn, n):
    buf = b""
    while len(buf) < n:
        chunk = conn.recv(n - len(buf))
        if not chunk:
            return None
        buf += chunk
    return buf


def serve(conn):
    with conn:
        while True:
            head = read_full(conn, 4)
            if head is None:
                return
            (length,) = struct.unpack("<I", head)
            body = read_full(conn, length)
            if body is None:
                return
            conn.sendall(head + body)


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 0
    srv = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind(("127.0.0.1", port))
    srv.listen(16)
    print("echo server listening on 127.0.0.1:%d" % srv.getsockname()[1], flush=True)
    try:
        while True:
            conn, _ = srv.accept()
            threading.Thread(target=serve, args=(conn,), daemon=True).start()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
