#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, which can't be had on this machine: not the real server.

Speaks just enough TDS 7.4 for System.Data.SqlClient and keeps each database in a SQLite file
(DATADIR/NAME.sqlite; a new one gets db/QCHAT2010.sql). It serves what the library sends:
  - SQL batches, run on SQLite, with T-SQL's "select top N ..." turned into "... limit N";
  - stored-procedure calls (RPC). The real procedures are the database's and are not here, so each
    call is kept as a row of a table named after the procedure (one column per input parameter);
    each Int output parameter is answered with that row's number, and a call with no output
    parameter is answered with the rows kept for that procedure.
Usage: python3 stubs/sqlserver.py PORT DATADIR   (listens on 127.0.0.1 only)
"""
import datetime, os, re, socketserver, sqlite3, struct, sys, threading

SCHEMA = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'db', 'QCHAT2010.sql')
COLLATION = bytes([0x04, 0x08, 0xD0, 0x00, 0x00])  # LCID 0x0804: code page 936
CODEPAGE = 'gbk'
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10
schema_lock = threading.Lock()


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def us_varchar(text):
    return struct.pack('<H', len(text)) + text.encode('utf-16-le')


def env_change(kind, new, old):
    body = bytes([kind]) + new + old
    return b'\xe3' + struct.pack('<H', len(body)) + body


def done(token, status, count=0):
    return bytes([token]) + struct.pack('<HHQ', status, 0, count)


def error(message):
    body = struct.pack('<iBB', 50000, 1, 16) + us_varchar(message) + b_varchar('sqlserver.py') + b_varchar('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body


def column_type(values):
    """TYPE_INFO and a value encoder for a result column, chosen from its values."""
    kinds = set(type(v) for v in values if v is not None)
    if kinds and kinds <= {int}:
        size = 4 if all(-2 ** 31 <= v < 2 ** 31 for v in values if v is not None) else 8
        return bytes([0x26, size]), lambda v: b'\x00' if v is None else bytes([size]) + v.to_bytes(size, 'little', signed=True)
    if kinds and kinds <= {int, float}:
        return b'\x6d\x08', lambda v: b'\x00' if v is None else b'\x08' + struct.pack('<d', v)
    def text(v):
        if v is None:
            return b'\xff\xff'
        data = (v.decode(CODEPAGE) if isinstance(v, bytes) else str(v)).encode('utf-16-le')
        return struct.pack('<H', len(data)) + data
    return b'\xe7' + struct.pack('<H', 8000) + COLLATION, text


def result_set(names, rows, done_token, status):
    """COLMETADATA, ROW tokens and a DONE token for rows from SQLite."""
    columns = [column_type([row[i] for row in rows]) for i in range(len(names))]
    out = b'\x81' + struct.pack('<H', len(names))
    for name, (type_info, _) in zip(names, columns):
        out += struct.pack('<IH', 0, 1) + type_info + b_varchar(name)
    for row in rows:
        out += b'\xd1' + b''.join(encode(value) for (_, encode), value in zip(columns, row))
    return out + done(done_token, status | DONE_COUNT, len(rows))


def read_param_value(data, pos):
    """One RPC parameter: TYPE_INFO and value as SqlClient sends VarChar, Int, Float and DateTime."""
    kind = data[pos]
    if kind in (0x26, 0x6d, 0x6f):  # INTN, FLTN, DATETIMN
        size = data[pos + 2]
        raw, pos = data[pos + 3:pos + 3 + size], pos + 3 + size
        if size == 0:
            return kind, None, pos
        if kind == 0x26:
            return kind, int.from_bytes(raw, 'little', signed=True), pos
        if kind == 0x6d:
            return kind, struct.unpack('<d', raw)[0], pos
        days, ticks = struct.unpack('<iI', raw)
        moment = datetime.datetime(1900, 1, 1) + datetime.timedelta(days=days, milliseconds=ticks * 10 / 3)
        return kind, moment.strftime('%Y-%m-%d %H:%M:%S'), pos
    if kind == 0xa7:  # BIGVARCHAR: maxlen, collation, then a 2-byte length
        size = struct.unpack_from('<H', data, pos + 8)[0]
        if size == 0xffff:
            return kind, None, pos + 10
        return kind, data[pos + 10:pos + 10 + size].decode(CODEPAGE), pos + 10 + size
    raise ValueError('parameter type 0x%02x is not served' % kind)


class Connection(socketserver.BaseRequestHandler):

    def receive(self):
        """One whole message: its packet type and the payload of all its packets."""
        kind, payload = None, b''
        while True:
            header = self.read(8)
            if not header:
                return None, None
            kind, status, length = header[0], header[1], struct.unpack('>H', header[2:4])[0]
            payload += self.read(length - 8)
            if status & 0x01:
                return kind, payload

    def read(self, count):
        data = b''
        while len(data) < count:
            chunk = self.request.recv(count - len(data))
            if not chunk:
                return b''
            data += chunk
        return data

    def send(self, payload):
        size = self.packet_size - 8
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for number, chunk in enumerate(chunks):
            last = number == len(chunks) - 1
            self.request.sendall(struct.pack('>BBHHBB', 0x04, 1 if last else 0, len(chunk) + 8, 0, (number + 1) % 256, 0) + chunk)

    def handle(self):
        self.packet_size, self.db = 4096, None
        while True:
            kind, data = self.receive()
            if kind is None:
                break
            if kind == 0x12:
                self.send(self.prelogin())
            elif kind == 0x10:
                self.send(self.login(data))
            elif kind in (0x01, 0x03):
                data = data[struct.unpack_from('<I', data, 0)[0]:]  # ALL_HEADERS
                try:
                    self.send(self.batch(data.decode('utf-16-le')) if kind == 0x01 else self.rpc(data))
                except Exception as e:
                    self.send(error(str(e)) + done(0xfd, DONE_ERROR))
        if self.db:
            self.db.close()

    def prelogin(self):
        options = [(0x00, bytes([15, 0, 0x07, 0xd0, 0, 0])), (0x01, b'\x02'), (0x02, b'\x00'), (0x03, b''), (0x04, b'\x00')]
        offset, head, body = 5 * len(options) + 1, b'', b''
        for token, value in options:
            head += struct.pack('>BHH', token, offset + len(body), len(value))
            body += value
        return head + b'\xff' + body

    def login(self, data):
        self.packet_size = struct.unpack_from('<I', data, 8)[0] or 4096
        offset, length = struct.unpack_from('<HH', data, 68)
        name = data[offset:offset + 2 * length].decode('utf-16-le') or 'QCHAT2010'
        path = os.path.join(self.server.datadir, name + '.sqlite')
        with schema_lock:
            new = not os.path.exists(path)
            self.db = sqlite3.connect(path, isolation_level=None, check_same_thread=False, timeout=30)
            if new:
                with open(SCHEMA, encoding='utf-8') as schema:
                    self.db.executescript(schema.read())
        size = str(self.packet_size)
        ack = struct.pack('<B', 1) + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar('sqlserver.py') + bytes([15, 0, 0, 0])
        return (env_change(1, b_varchar(name), b_varchar('master'))
                + env_change(7, bytes([5]) + COLLATION, b'\x00')
                + env_change(4, b_varchar(size), b_varchar(size))
                + b'\xad' + struct.pack('<H', len(ack)) + ack + done(0xfd, 0))

    def batch(self, sql):
        sql = re.sub(r'^\s*select\s+top\s+(\d+)\s+(.*)$', r'select \2 limit \1', sql, flags=re.I | re.S)
        cursor = self.db.execute(sql)
        if cursor.description is None:
            return done(0xfd, DONE_COUNT, max(cursor.rowcount, 0))
        return result_set([d[0] for d in cursor.description], cursor.fetchall(), 0xfd, 0)

    def rpc(self, data):
        length = struct.unpack_from('<H', data, 0)[0]
        proc = data[2:2 + 2 * length].decode('utf-16-le').split('.')[-1].strip('[]')
        pos, inputs, outputs = 2 + 2 * length + 2, [], []
        while pos < len(data):
            name = data[pos + 1:pos + 1 + 2 * data[pos]].decode('utf-16-le')
            status, pos = data[pos + 1 + 2 * data[pos]], pos + 2 + 2 * data[pos]
            _, value, pos = read_param_value(data, pos)
            (outputs if status & 0x01 else inputs).append((len(inputs) + len(outputs), name, value))
        columns = [name.lstrip('@') for _, name, _ in inputs]
        self.db.execute('create table if not exists "%s" (%s)' % (proc, ', '.join('"%s"' % c for c in columns) or 'call'))
        known = [row[1] for row in self.db.execute('pragma table_info("%s")' % proc)]
        for column in columns:
            if column not in known:
                self.db.execute('alter table "%s" add column "%s"' % (proc, column))
        if columns:
            number = self.db.execute('insert into "%s" (%s) values (%s)' % (proc, ', '.join('"%s"' % c for c in columns), ', '.join('?' * len(columns))),
                                     [value for _, _, value in inputs]).lastrowid
        else:
            number = self.db.execute('insert into "%s" default values' % proc).lastrowid
        out = b''
        if not outputs:
            cursor = self.db.execute('select * from "%s"' % proc)
            out += result_set([d[0] for d in cursor.description], cursor.fetchall(), 0xff, DONE_MORE)
        for ordinal, name, _ in outputs:
            out += b'\xac' + struct.pack('<H', ordinal) + b_varchar(name) + b'\x01' + struct.pack('<IH', 0, 1)
            out += b'\x26\x04\x04' + struct.pack('<i', number)
        return out + b'\x79' + struct.pack('<i', 0) + done(0xfe, 0)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    port, datadir = int(sys.argv[1]), sys.argv[2]
    os.makedirs(datadir, exist_ok=True)
    server = Server(('127.0.0.1', port), Connection)
    server.datadir = datadir
    print('sqlserver.py listening on 127.0.0.1:%d, data in %s' % (port, datadir), flush=True)
    server.serve_forever()
