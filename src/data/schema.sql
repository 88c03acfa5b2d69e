-- 端末のデータベース (HT_ZALMEREL.db / HT_ZALMEREL.DB)
CREATE TABLE IF NOT EXISTS Schedule (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    shipping_date TEXT DEFAULT '',
    customer TEXT DEFAULT '',
    seq_no TEXT DEFAULT '',
    ctn_no TEXT DEFAULT '',
    zalmerel_no TEXT DEFAULT '',
    pridetix_no TEXT DEFAULT '',
    cust_no TEXT DEFAULT '',
    cust_code TEXT DEFAULT '',
    pallet_no TEXT DEFAULT '',
    back_no TEXT DEFAULT '',
    qty INTEGER DEFAULT 0,
    parts_read_qty INTEGER DEFAULT 0,
    label_read_qty INTEGER DEFAULT 0,
    filename TEXT DEFAULT '',
    create_date TEXT DEFAULT '',
    create_time TEXT DEFAULT '',
    create_by TEXT DEFAULT '',
    update_date TEXT DEFAULT '',
    update_time TEXT DEFAULT '',
    update_by TEXT DEFAULT '',
    status TEXT DEFAULT '',
    status1 TEXT DEFAULT '',
    status2 TEXT DEFAULT '',
    match_count INTEGER DEFAULT 0,
    export INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS TransactionLog (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    screen_no TEXT DEFAULT '',
    shipping_date TEXT DEFAULT '',
    zalmerel_no TEXT DEFAULT '',
    pridetix_no TEXT DEFAULT '',
    customer TEXT DEFAULT '',
    cust_code TEXT DEFAULT '',
    scan_result TEXT DEFAULT '',
    scan_step TEXT DEFAULT '',
    level TEXT DEFAULT '',
    status TEXT DEFAULT '',
    remark TEXT DEFAULT '',
    resolve TEXT DEFAULT '',
    create_date TEXT DEFAULT '',
    create_time TEXT DEFAULT '',
    create_by TEXT DEFAULT '',
    export INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS UnidentifySerialNo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    serial_no TEXT DEFAULT '',
    create_date TEXT DEFAULT '',
    create_time TEXT DEFAULT '',
    create_by TEXT DEFAULT ''
);
-- 判定NG時の管理者認証記録 (NGSCAN)
CREATE TABLE IF NOT EXISTS Record_KB (
    date TEXT,
    time TEXT,
    user_id TEXT,
    dev_no TEXT,
    pds TEXT,
    scan_kanban TEXT,
    scan_qty TEXT,
    check_kanban TEXT,
    check_qty TEXT,
    result_kanban TEXT,
    result_qty TEXT,
    ok_user TEXT
);
