-- Tables of the office database that SCAN uses, and a few item_master rows to try.
CREATE TABLE item_master (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    back_no TEXT,
    zalmerel_pn TEXT,
    pridetix_pn TEXT,
    cust_code TEXT,
    cust_pn TEXT,
    parts_name TEXT,
    packing_size INT DEFAULT 1,
    package_type TEXT,
    package_dimension TEXT,
    img_path TEXT
);
CREATE TABLE display_main (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    zalmerel_part_code TEXT,
    zalmerel_part_number TEXT,
    pridetix_part_number TEXT,
    cust_code TEXT,
    cust_part_number TEXT,
    status INT DEFAULT 0
);
CREATE TABLE display_control (
    mode INT DEFAULT 0,
    ng_flg INT DEFAULT 0,
    ng_title TEXT DEFAULT '',
    ng_desc TEXT DEFAULT ''
);
INSERT INTO display_control (mode, ng_flg) VALUES (0, 0);
CREATE TABLE display_matching (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    job_name TEXT,
    check_code TEXT,
    zalmerel_part_no TEXT,
    pridetix_part_no TEXT,
    cust_part_no TEXT,
    cust_code TEXT,
    delivery_date TEXT,
    plan_qty TEXT,
    package_type TEXT,
    package_dimension TEXT,
    img_path TEXT,
    qr_barcode1 TEXT,
    qr_barcode2 TEXT,
    qr_barcode3 TEXT,
    kanban_remain_qty INT,
    cust_label_remain_qty INT,
    kanban_status TEXT,
    check_sheet_status TEXT,
    cust_label_status TEXT,
    status INT DEFAULT 0
);
CREATE TABLE slip_serial (
    serial_no INTEGER PRIMARY KEY AUTOINCREMENT,
    cust_no TEXT,
    delivery_date TEXT,
    create_user_id TEXT,
    status INT DEFAULT 0
);
INSERT INTO item_master (back_no, zalmerel_pn, pridetix_pn, cust_code, cust_pn, parts_name, packing_size, package_type, package_dimension, img_path)
VALUES ('B01', 'ZM-1001', '12345-678', 'C001', 'CUST-1', 'BRACKET', 10, 'Carton', '40x30x20', ''),
       ('B02', 'ZM-1002', '23456-789', 'C001', 'CUST-2', 'COVER', 5, 'Carton', '30x20x10', ''),
       ('B03', 'ZM-1003', '34567-890', 'C002', 'CUST-3', 'PLATE', 20, 'Box', '20x20x10', '');
